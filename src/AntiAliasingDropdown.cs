/*
 * Fills a child UI dropdown with four anti-aliasing choices and keeps it in step with the saved
 * option. On enable it finds the dropdown, subscribes the change handler, rebuilds the list and
 * selects the entry matching GameOptions.GetAALevel(). Picking an entry passes that entry's sample
 * count to GameOptions.SetAntiAliasing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AntiAliasingDropdown : MonoBehaviour
{
    /// <summary>
    /// Rebuilt on every enable, with array index equal to dropdown option index, so a selection
    /// maps straight to a level.
    /// </summary>
    private AntiAliasingOption[] m_antiAliasingOptions;
    private Dropdown m_dropdown;

    private void OnEnable()
    {
        m_dropdown = GetComponentInChildren<Dropdown>();
        // The listener is attached before SetupDropdown, so assigning the dropdown value there can
        // fire SetAntiAliasing and reapply the saved level.
        m_dropdown.onValueChanged.AddListener(SetAntiAliasing);
        SetupDropdown();
    }

    private void OnDisable()
    {
        m_dropdown.onValueChanged.RemoveListener(SetAntiAliasing);
    }

    public void SetAntiAliasing(int index)
    {
        GameOptions.SetAntiAliasing(m_antiAliasingOptions[index].Level);
    }

    private void SetupDropdown()
    {
        m_antiAliasingOptions = new AntiAliasingOption[4];
        m_antiAliasingOptions[0] = new AntiAliasingOption("Off", 0);
        m_antiAliasingOptions[1] = new AntiAliasingOption("MSAA 2x", 2);
        m_antiAliasingOptions[2] = new AntiAliasingOption("MSAA 4x", 4);
        m_antiAliasingOptions[3] = new AntiAliasingOption("MSAA 8x", 8);

        m_dropdown.ClearOptions();
        m_dropdown.options.AddRange(m_antiAliasingOptions);

        int levelIndex = 0;

        // Any saved level other than 2, 4 or 8 leaves index 0 ("Off"); for example, a saved 4
        // selects index 2, "MSAA 4x".
        switch (GameOptions.GetAALevel())
        {
            case 2:
                {
                    levelIndex = 1;
                }
                break;
            case 4:
                {
                    levelIndex = 2;
                }
                break;
            case 8:
                {
                    levelIndex = 3;
                }
                break;
        }

        m_dropdown.value = levelIndex;

        m_dropdown.RefreshShownValue();
    }


    /// <summary>
    /// The dropdown shows text while SetAntiAliasing reads Level.
    /// </summary>
    public class AntiAliasingOption : Dropdown.OptionData
    {
        public int Level { get; private set; }

        public AntiAliasingOption(string name, int level)
        {
            Level = level;
            text = name;
        }
    }
}
