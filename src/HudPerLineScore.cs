using UnityEngine;

/// <summary>
/// The panel behind the per-line scores of a valid hand.
/// </summary>
public class HudPerLineScore : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
