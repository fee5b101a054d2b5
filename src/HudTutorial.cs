/*
 * Shows a tutorial popup whose window height is resized to fit the given text, and hides it
 * through an animator flag and a delayed coroutine. Setup must run once before the first
 * ShowTutorial so the fixed margin around the text is known. While a hide is still pending,
 * ShowTutorial refuses and returns false, so callers retry until it succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HudTutorial : MonoBehaviour {
	
	public RectTransform TutorialWindowPos;
	public RectTransform TextTutorialRect;
	public Text TutorialText;
	public Button Skip;
	public Button Next;
	public Animator Animator;
	public Image Bkg;
	IEnumerator m_activeCoroutine;
	/// <summary>
	/// Window height not taken by the text rect, recorded in Setup and added back on every resize.
	/// </summary>
	float m_fYDiffTextButt;
	
	public void Setup()
	{
		m_fYDiffTextButt = TutorialWindowPos.rect.height - TextTutorialRect.rect.height;
	}
	
	public bool ShowTutorial( string Text, bool bHideSkip = false )
	{
		// A hide coroutine is still pending; showing now would let its delayed deactivation close
		// the new text.
		if (m_activeCoroutine != null) {
			return false;	
		}
		
		Bkg.gameObject.SetActive( true );	
		
		gameObject.SetActive( true );
		
		
		TutorialText.text = Text;
		TextGenerationSettings settings = TutorialText.GetGenerationSettings( TextTutorialRect.rect.size );
		float textHeight = TutorialText.cachedTextGenerator.GetPreferredHeight(TutorialText.text, settings);
		
		// Worked example: with a 100 margin and text measuring 57, the window height becomes 100 +
		// 57 + 43 = 200.
		textHeight = textHeight + 43;
		
		var size = TutorialWindowPos.sizeDelta;
		size.y = m_fYDiffTextButt + textHeight;
		TutorialWindowPos.sizeDelta = size;
		// Skip is only ever hidden here; Hide turns it back on.
		if( bHideSkip )
			Skip.gameObject.SetActive( false );
		
		return true;
	}
	
	public void HideTutorial( bool bHideOverlay = true )
	{
		// Storing the enumerator before starting it marks the window busy for ShowTutorial.
		m_activeCoroutine = Hide(bHideOverlay);      
        StartCoroutine( m_activeCoroutine );
	}
	
	IEnumerator Hide( bool bHideOverlay )
	{
		Animator.SetBool( Utils.s_hide, true );	
		
		yield return new WaitForSeconds(0.5f);
		
		if( bHideOverlay )
			gameObject.SetActive( false );
		Bkg.gameObject.SetActive( false );
		Skip.gameObject.SetActive( true );
		
		// Clearing this is what lets the next ShowTutorial succeed.
		m_activeCoroutine = null;
	}
}
