/*
 * Fills a child dropdown with Windowed and Fullscreen entries and selects the one matching the
 * live screen state each time it is enabled. SetFullscreen maps a chosen index to its
 * FullscreenSettings value and passes it to GameOptions.SetFullscreen.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeNix;

public class FullscreenDropdown : MonoBehaviour
{
    /// <summary>
    /// These are dropdown indices that must match the order in which SetupDropdown adds entries.
    /// </summary>
    private const int Windowed = 0;
    private const int Fullscreen = 1;
    private const int FullscreenBorderless = 2;

    private FullscreenOption[] m_fullscreenOptions;
    private Dropdown m_dropdown;

	public void OnEnable()
	{
        m_dropdown = GetComponentInChildren<Dropdown>();
        SetupDropdown();
    }

    public void SetFullscreen(int index)
    {
        GameOptions.SetFullscreen(m_fullscreenOptions[index].Setting);
    }

    private void SetupDropdown()
    {
        m_fullscreenOptions = new FullscreenOption[2];
        m_fullscreenOptions[0] = new FullscreenOption("Windowed", GameOptions.FullscreenSettings.Windowed);
        m_fullscreenOptions[1] = new FullscreenOption("Fullscreen", GameOptions.FullscreenSettings.Fullscreen);

        m_dropdown.ClearOptions();
        m_dropdown.options.AddRange(m_fullscreenOptions);

        // The selection follows Screen.fullScreen rather than the saved FullscreenSettings, so a
        // saved borderless setting shows as Fullscreen.
        if(GameOptions.GetFullscreen())
        {
            m_dropdown.value = Fullscreen;
        }
        else
        {
            m_dropdown.value = Windowed;
        }

        m_dropdown.RefreshShownValue();
    }

    /// <summary>
    /// Each option carries the FullscreenSettings value that SetFullscreen reads back by index.
    /// </summary>
    public class FullscreenOption : Dropdown.OptionData
    {
        public GameOptions.FullscreenSettings Setting { get; private set; }

        public FullscreenOption(string name, GameOptions.FullscreenSettings setting)
        {
            Setting = setting;
            text = name;
        }
    }
}
