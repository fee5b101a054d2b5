/*
 * Fills MoveFeedback with Utils.s_place2 on Awake, and Show switches this object's visibility on
 * or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudMoveFeeback : MonoBehaviour
{
    public Text MoveFeedback;

    private void Awake()
    {
        MoveFeedback.text = Utils.s_place2;
    }

    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

}
