/*
 * Lists supported resolutions in a child dropdown and applies the chosen one. The list is rebuilt
 * on enable and whenever displays update, and the entry matching the current screen size is
 * selected. SetResolution indexes the same cached array, keeping indices aligned with the options
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeNix;

public class ResolutionDropdown : MonoBehaviour
{
    private GameOptions.Vector2I[] m_cachedResolutions;
    private Dropdown m_dropdown;

    public void OnEnable()
    {
        m_dropdown = GetComponentInChildren<Dropdown>();
        SetupDropdown();
        Display.onDisplaysUpdated += SetupDropdown;
    }

    public void OnDisable()
    {
        Display.onDisplaysUpdated -= SetupDropdown;
    }

    public void SetResolution(int index)
    {
        GameOptions.SetResolution(m_cachedResolutions[index]);
    }

    private void SetupDropdown()
    {
        m_cachedResolutions = GameOptions.GetSupportedResolutions();
        ResolutionOption[] options = new ResolutionOption[m_cachedResolutions.Length];

        // If the current size is not in the list, such as an unsupported aspect ratio, entry 0 is
        // shown. An empty list leaves the dropdown empty.
        int currentResIndex = 0;

        for (int i = 0; i < options.Length; i++)
        {
            if (m_cachedResolutions[i].x == Screen.width && m_cachedResolutions[i].y == Screen.height)
            {
                currentResIndex = i;
            }

            options[i] = new ResolutionOption(m_cachedResolutions[i]);
        }

        m_dropdown.ClearOptions();
        m_dropdown.options.AddRange(options);
        m_dropdown.value = currentResIndex;
        m_dropdown.RefreshShownValue();
    }

    /// <summary>
    /// The option label reads like "1920 x 1080".
    /// </summary>
    public class ResolutionOption : Dropdown.OptionData
    {
        public GameOptions.Vector2I Resolution { get; private set; }

        public ResolutionOption(GameOptions.Vector2I resolution)
        {
            Resolution = resolution;
            text = string.Format("{0} x {1}", resolution.x, resolution.y);
        }
    }
}
