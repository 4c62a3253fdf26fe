/*
 * Shows the saved music volume on the child slider when enabled and passes slider changes to
 * GameOptions.SetMusicVolume.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicSlider : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponentInChildren<Slider>().value = GameOptions.GetMusicVolume();
    }

    public void SetMusicLevel(float volume)
    {
        GameOptions.SetMusicVolume(volume);
    }
}
