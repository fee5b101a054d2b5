/*
 * Controls whether the set button can be pressed, and an optional flashing effect. Flashing swaps
 * the image between the off and on sprites every 0.3 s. Stopping restores the on sprite and stops
 * the stored coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudSetButton : MonoBehaviour
{
    public Button               SetButton;
    public Image                SetImage;

    public Sprite               OnSprite;
    public Sprite               OffSprite;

    IEnumerator                 m_activeCoroutine;

    IEnumerator FlashSetButton()
    {
        bool bOn = true;
        while (true)
        { 
            yield return new WaitForSeconds(0.3f);
            // Because bOn starts true, the first swap at 0.3 s shows the off sprite.
            SetImage.sprite = bOn == true ? OffSprite : OnSprite;
            bOn = !bOn;
        }
    }

    public void Enable(bool bEnable)
    {
        SetButton.interactable = bEnable;
    }


    public void StartFlash(bool bStart)
    {
        if (bStart)
        {
            m_activeCoroutine = FlashSetButton();
            StartCoroutine(m_activeCoroutine);
        }
        else
        {
            SetImage.sprite = OnSprite;
            StopCoroutine(m_activeCoroutine);
            m_activeCoroutine = null;
           
        }
    }
}
