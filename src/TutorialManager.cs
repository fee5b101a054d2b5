/*
 * Runs a step-by-step tutorial in the first game, advancing an ordered state through popup closes
 * and game events. Each step has a showing state and a Finished state one value above it; closing
 * the popup adds one, and some Finished states immediately queue the next popup. The Can methods
 * gate game progress by comparing enum order, so entries must stay in order. Skipping or closing
 * the last step marks the tutorial finished in Save and writes the file.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {
	
	public HudTutorial TutorialWindow;
	
	public HudSetButton SetButton;
	
	/// <summary>
	/// Defaults to 0, eTutorial01Active, until Setup assigns it.
	/// </summary>
	TutorialManager.eTutorialState m_eTutorialState;
	
	/// <summary>
	/// Numeric order matters: the +1 step and the &gt; comparisons below rely on it.
	/// </summary>
	private enum eTutorialState : byte {

		eTutorial01Active = 0,
		eTutorial01Finished,
		
		eTutorial02,
		eTutorial02Finished,

		eTutorial03,
		eTutorial03Finished,
		
		eTutorial04,
		eTutorial04Finished,
		
		eTutorial05,
		eTutorial05Finished,
		
		eTutorial06,
		
		eTutorialFinished,
	};
	
	public bool Setup()
	{
			
		if( Save.s_SaveData.IsTutorialFinished() )
		{
			m_eTutorialState = TutorialManager.eTutorialState.eTutorialFinished;
			return false;
		}
		
		// Must precede the first ShowTutorial so the window margin is known.
		TutorialWindow.Setup();
		m_eTutorialState = TutorialManager.eTutorialState.eTutorial01Active;
		
		OnFirstNewGame();
		
		return true;
	}
	
	public void OnCloseTutWindowSkip()
	{
		SoundManager.s_soundManager.PlayDefaultSound();
		
		TutorialWindow.HideTutorial();
		m_eTutorialState = TutorialManager.eTutorialState.eTutorialFinished;
		 
		Save.s_SaveData.TutorialFinished();
		Save.s_SaveData.SaveData();
	}
	
	public void OnCloseTutWindowCont()
	{
		SoundManager.s_soundManager.PlayDefaultSound();
		
		// eTutorial06 is the last step; closing it completes the tutorial instead of stepping on.
		if( m_eTutorialState == TutorialManager.eTutorialState.eTutorial06 )
		{
			m_eTutorialState = TutorialManager.eTutorialState.eTutorialFinished;
		
			Save.s_SaveData.TutorialFinished();
			Save.s_SaveData.SaveData();
		}
		
		else
			m_eTutorialState = (TutorialManager.eTutorialState)( (byte)m_eTutorialState+1 );
			
		bool bHideOverlay = true;
		
		switch( m_eTutorialState )
		{
			// The first two steps chain directly: the next popup follows after 0.7 seconds and the
			// overlay stays active.
			case TutorialManager.eTutorialState.eTutorial01Finished:
				m_eTutorialState = TutorialManager.eTutorialState.eTutorial02;
				StartCoroutine( ShowNextTutorial( 0.7f, Utils.s_tutorial02 ) );
				bHideOverlay = false;
			break;
			
			case TutorialManager.eTutorialState.eTutorial02Finished:
				m_eTutorialState = TutorialManager.eTutorialState.eTutorial03;
				StartCoroutine( ShowNextTutorial( 0.7f, Utils.s_tutorial03 ) );
				bHideOverlay = false;
			break;
			
			// Step 4 waits for the player to press SET, handled in OnSetPressed.
			case TutorialManager.eTutorialState.eTutorial04Finished:
				SetButton.StartFlash( true );
			break;
		}
	
		// Runs on every close; a queued popup retries in ShowNextTutorial until this 0.5 second
		// hide clears.
		TutorialWindow.HideTutorial( bHideOverlay );
	}

	IEnumerator ShowNextTutorial( float fTime, string str, bool bHideSkip = false )
	{
		yield return new WaitForSeconds(fTime);
		
		// Retries once per frame while the window is still hiding.
		while( !TutorialWindow.ShowTutorial( str, bHideSkip ) )
			yield return null;
	}
	
	void OnFirstNewGame()
	{
		TutorialWindow.ShowTutorial( Utils.s_tutorial01 );
		
		m_eTutorialState = TutorialManager.eTutorialState.eTutorial01Active;
	}
	
	public void OnFirstHandReadyToSet()
	{
		if( m_eTutorialState == TutorialManager.eTutorialState.eTutorial03Finished )
		{
			StartCoroutine( ShowNextTutorial( 0.2f, Utils.s_tutorial04 ) );
			m_eTutorialState = TutorialManager.eTutorialState.eTutorial04;
		}
	}
	
	public void OnSetPressed( bool isLastHand )
	{
		if( m_eTutorialState == TutorialManager.eTutorialState.eTutorialFinished )
			return;
				
		// Only after step 4 is closed does pressing SET stop the flash and show step 5.
		if( m_eTutorialState == TutorialManager.eTutorialState.eTutorial04Finished )
		{
			SetButton.StartFlash( false );
			StartCoroutine( ShowNextTutorial( 0.2f, Utils.s_tutorial05 ) );
			m_eTutorialState = TutorialManager.eTutorialState.eTutorial05;
		}
		
		// On the last hand the final step is shown with Skip hidden, replacing whatever state was
		// set above.
		if( isLastHand )
		{
			StartCoroutine( ShowNextTutorial( 0.2f, Utils.s_tutorial06, true ) );
			m_eTutorialState = TutorialManager.eTutorialState.eTutorial06;
		}
	}
	
	public bool CanStartGame()
	{
		// True from eTutorial03Finished onward, that is, once the third popup has been closed.
		return m_eTutorialState > TutorialManager.eTutorialState.eTutorial03;
	}
	
	public bool CanGoOnAfterFirstHand()
	{
		// True from eTutorial05Finished onward, once step 5 has been closed.
		return m_eTutorialState > TutorialManager.eTutorialState.eTutorial05;
	}
	
	public bool CanGoOnAferFinish()
	{
		return m_eTutorialState == TutorialManager.eTutorialState.eTutorialFinished;
	}
}
