/*
 * Fills a child Dropdown with six shadow settings, selects the entry matching the saved
 * GameOptions shadow level, and applies the chosen level whenever the selection changes. The
 * options array and the dropdown list are built in the same order, so a dropdown index is also an
 * index into m_shadowOptions. Setup runs after the listener is added on every enable, so setting
 * the value there can fire SetShadows, which then reapplies the saved level; the array is filled
 * before that happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowQualityDropdown : MonoBehaviour
{
    /// <summary>
    /// Dropdown option that also carries its shadow level, so SetShadows reads the level straight
    /// from the selected entry.
    /// </summary>
    public class ShadowLevelDropdown : Dropdown.OptionData
    {
        public ShadowLevelDropdown(string name, GameOptions.ShadowLevel level)
        {
            Level = level;
            text = name;
        }

        public GameOptions.ShadowLevel Level { get; private set; }
    }

    private ShadowLevelDropdown[] m_shadowOptions;
    private Dropdown m_dropdown;

    private void OnEnable()
    {
        m_dropdown = GetComponentInChildren<Dropdown>();
        m_dropdown.onValueChanged.AddListener(SetShadows);
        SetupDropdown();
    }

    private void OnDisable()
    {
        m_dropdown.onValueChanged.RemoveListener(SetShadows);
    }

    /// <summary>
    /// index comes from the dropdown and must be 0 to 5, matching the array built in SetupDropdown.
    /// </summary>
    public void SetShadows(int index)
    {
        GameOptions.SetShadows(m_shadowOptions[index].Level);
    }

    private void SetupDropdown()
    {
        m_shadowOptions = new ShadowLevelDropdown[6];
        m_shadowOptions[0] = new ShadowLevelDropdown("Off", GameOptions.ShadowLevel.Off);
        m_shadowOptions[1] = new ShadowLevelDropdown("Low, Hard", GameOptions.ShadowLevel.Low);
        m_shadowOptions[2] = new ShadowLevelDropdown("Medium, Hard", GameOptions.ShadowLevel.MediumHard);
        m_shadowOptions[3] = new ShadowLevelDropdown("Medium, Soft", GameOptions.ShadowLevel.MediumSoft);
        m_shadowOptions[4] = new ShadowLevelDropdown("High, Soft", GameOptions.ShadowLevel.High);
        m_shadowOptions[5] = new ShadowLevelDropdown("Very High, Soft", GameOptions.ShadowLevel.VeryHigh);

        m_dropdown.ClearOptions();
        m_dropdown.options.AddRange(m_shadowOptions);

        // Starts at 0, the Off entry, which is also what any level not listed below maps to.
        int level = 0;
        switch (GameOptions.GetShadows())
        {
            case GameOptions.ShadowLevel.Low:
                level = 1;
                break;
            case GameOptions.ShadowLevel.MediumHard:
                level = 2;
                break;
            case GameOptions.ShadowLevel.MediumSoft:
                level = 3;
                break;
            case GameOptions.ShadowLevel.High:
                level = 4;
                break;
            case GameOptions.ShadowLevel.VeryHigh:
                level = 5;
                break;
        }

        m_dropdown.value = level;
        m_dropdown.RefreshShownValue();
    }
}
