/*
 * Main menu entry: loads saved data, writing defaults if loading fails, sets up sound and HUD, and
 * routes the single-player and Skillz buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour {
	
	public HudBestScore BestScore;
	public HudSoundButton SoundButton;
	public AudioClip EnterGingle;
	
	// Use this for initialization
	void Start () {
	
		// Must run before SoundManager.Setup, which copies the sound flag from Save.
		if( !Save.s_SaveData.LoadData() )
			Save.s_SaveData.SaveData();
		
		SoundManager.s_soundManager.Setup();
		SoundManager.s_soundManager.PlaySound( EnterGingle );
		BestScore.Setup();
		SoundButton.Setup();
	}
	
	public void OnSPButtonPressed()
	{
		PlayButtonSound();
		
		SceneManager.LoadSceneAsync( 1 );	
	}
	
	public void OnMPButtonPressed()
	{
		PlayButtonSound();
		
		// Set before launching so Utils random calls use the Skillz generator.
		Utils.s_bIsSkillZGame = true;
		
		SceneManager.UnloadScene(0);
		Skillz.Launch();
	}
	
	private void PlayButtonSound()
	{
		SoundManager.s_soundManager.PlayDefaultSound();
	}
}
