/*
 * Shows the saved SFX volume on the child slider when enabled and saves new volumes through
 * SetSoundLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSlider : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponentInChildren<Slider>().value = GameOptions.GetSFXVolume();
    }

    public void SetSoundLevel(float volume)
    {
        GameOptions.SetSFXVolume(volume);
    }
}
