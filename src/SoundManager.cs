/*
 * Single persistent sound player that plays a clip only while its cached sound-on flag is set.
 * Setup must run after Save has loaded, since it copies that flag from there. Toggling writes the
 * new state into Save and saves the file immediately.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager s_soundManager;
	 
	public AudioSource SourceAudio;
	public AudioClip DefaultClip;
	public AudioClip PickCardAudio;
	public AudioClip DropCardAudio;
	public AudioClip FlipCardAudio;
	
	bool m_bIsSoundOn;
	
	void Awake()
	{
		// A duplicate instance destroys itself so s_soundManager keeps the first.
		if( s_soundManager ) 
			Destroy( gameObject );
		else
		{
			DontDestroyOnLoad( gameObject );
			s_soundManager = this;	
		}
	}
	
	public void Setup()
	{
		m_bIsSoundOn = Save.s_SaveData.IsSoundOn();	
	}
	
	public void PlaySound( AudioClip clip )
	{
		// When the flag is off, every Play method does nothing.
		if( m_bIsSoundOn )
		{
			 SourceAudio.PlayOneShot( clip );
			 SourceAudio.Play ();
		}
	}
	
	public void PlayPickCard()
	{
		PlaySound( PickCardAudio );
	}
	
	public void PlayCardDrop()
	{
		PlaySound (DropCardAudio);
	}
	
	public void PlayFlipCard()
	{
		PlaySound (FlipCardAudio);
	}
	
	public void PlayDefaultSound()
	{
		PlaySound (DefaultClip);	
	}
	
	public void OnSoundButtonPressed()
	{
		// Toggle is persisted at once, so the next Setup reads the same state.
		m_bIsSoundOn = !m_bIsSoundOn;
		
		Save.s_SaveData.SetSoundOn( m_bIsSoundOn );
		Save.s_SaveData.SaveData();
	}
}
