/*
 * Binds one toggle to one highlight colour index. On enable it tints the pressed state with the
 * currently saved colour and, if ColourIndex is the saved one, clears the group and turns itself
 * on. Disabling turns it off, and switching it on saves ColourIndex.
 */
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

public class HighlightColourToggle : MonoBehaviour
{
    [Range(0, 2)]
    public int ColourIndex;

    private void OnEnable()
    {
        Toggle toggle = GetComponent<Toggle>();
        ColorBlock cb = toggle.colors;
        cb.pressedColor = GameOptions.GetHighlightColour();
        toggle.colors = cb;

        if (GameOptions.GetHighlightColourIndex() == ColourIndex)
        {
            GetComponentInParent<ToggleGroup>().SetAllTogglesOff();
            this.GetComponent<Toggle>().isOn = true;
        }
    }

    private void OnDisable()
    {
        GetComponent<Toggle>().isOn = false;
    }

    public void SetHighlightColour(bool isOn)
    {
        if(isOn)
        {
            GameOptions.SetHighlightColourIndex(ColourIndex);
        }
    }
}
