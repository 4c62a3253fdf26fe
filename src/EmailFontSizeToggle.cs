/*
 * Binds one toggle in a group to one email font size. On enable, the toggle matching the saved
 * size clears the group and turns itself on; disabling turns it off, and switching it on saves
 * Size.
 */
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

public class EmailFontSizeToggle : MonoBehaviour
{
    public GameOptions.FontSize Size;

    private void OnEnable()
    {
        if (GameOptions.GetEmailFontSize() == Size)
        {
            GetComponentInParent<ToggleGroup>().SetAllTogglesOff();
            this.GetComponent<Toggle>().isOn = true;
        }
    }

    private void OnDisable()
    {
        GetComponent<Toggle>().isOn = false;
    }

    public void SetEmailFontSize(bool isOn)
    {
        if (isOn)
        {
            GameOptions.SetEmailFontSize(this.Size);
        }
    }
}
