/*
 * Keeps the sound button icon in line with the saved sound setting. A press toggles sound through
 * the sound manager, then rereads the saved setting to pick the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudSoundButton : MonoBehaviour
{
    public Image            SoundButton;
    public Sprite           SoundOn;
    public Sprite           SoundOff;

    public void Setup()
    {
        SetSoundSprite();
    }

    public void OnSoundPressed()
    {
        SoundManager.s_soundManager.OnSoundButtonPressed();
        SetSoundSprite();
    }

    void SetSoundSprite()
    {
        if (Save.s_SaveData.IsSoundOn())
        {
            SoundButton.sprite = SoundOn;
        }
        else
        {
            SoundButton.sprite = SoundOff;
        }
    }
}
