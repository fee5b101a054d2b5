/*
 * Shows and hides the exit confirmation popup that the HUD opens during Skillz matches. Show opens
 * the background and window unless a hide is still running. The hide plays the animation,
 * deactivates both after 0.5 s and clears the running-coroutine marker. Exit hides the popup and
 * aborts any match in progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudExitPopUp : MonoBehaviour
{
    public Text                     ExitText;
    public Image                    Bkg;
    public Animator                 Animator;
    private IEnumerator             m_activeCoroutine;

    public void Setup()
    {
        ExitText.text = Utils.s_exitText;
    }

    public void Show()
    {
        if(m_activeCoroutine != null)
        {
            // Already active
            return;
        }

        Bkg.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void OnExitPressed()
    {
        OnCancelPressed();
        if(Skillz.IsMatchInProgress() == true)
        {
            Skillz.AbortMatch();
        }
    }

    IEnumerator Hide()
    {
        Animator.SetBool(Utils.s_hide, true);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        Bkg.gameObject.SetActive(false);
        m_activeCoroutine = null;
    }

    public void OnCancelPressed()
    {
        m_activeCoroutine = Hide();
        StartCoroutine(m_activeCoroutine);
    }
}
