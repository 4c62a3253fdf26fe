/*
 * Sets a Text component's font size from a shared TextScalerSettings copy and multiplies it by the
 * player's font-size multiplier for text types that allow scaling. Every enabled instance
 * subscribes to a static event, so RefreshAllTextScalers reloads the settings asset and resizes
 * all of them at once.
 */
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

public class TextScaler : MonoBehaviour
{
    public TextScalerSettings.TextType TextType;
    private Text Text { get { return GetComponent<Text>(); } }
    private static TextScalerSettings sm_scalerSettings;

    void OnEnable()
    {
        if (sm_scalerSettings == null)
        {
            ReinstantiateTextSettings();
        }

        sm_refreshTextFontSizeEvent += refreshSize;
        refreshSize();
    }

    void OnDisable()
    {
        sm_refreshTextFontSizeEvent -= refreshSize;
    }

    private void refreshSize()
    {
       // The base size comes from the settings, or stays the current size if the type has no
       // entry; scaled types are then multiplied, e.g. 20 × 1.25 = 25 after rounding.
       Text.fontSize = Mathf.RoundToInt(
            sm_scalerSettings.GetFontSizeForText(TextType, Text.fontSize)
            * (TextScalerSettings.ShouldApplyFontScaling(TextType) ? GameOptions.GetFontSizeMultiplier() : 1));
    }

    static private void ReinstantiateTextSettings()
    {
        if (sm_scalerSettings != null)
        {
            Destroy(sm_scalerSettings);
        }
        sm_scalerSettings = Instantiate(Resources.Load<TextScalerSettings>("TextSettings"));
    }

    static private event System.Action sm_refreshTextFontSizeEvent;
    static public void RefreshAllTextScalers()
    {
        ReinstantiateTextSettings();
        if (sm_refreshTextFontSizeEvent != null)
        {
            sm_refreshTextFontSizeEvent();
        }
    }
}
