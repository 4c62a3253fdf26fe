/*
 * Serialized asset that maps each text type to a desktop and a mobile font size, picked on every
 * call by RuntimePlatformHelper.IsMobile. TextScaler asks GetFontSizeForText for a base size, then
 * asks ShouldApplyFontScaling whether to multiply that size by the player's font-size setting.
 * Types with no fields, such as None, fall back to the caller's current size, so those texts keep
 * whatever size they were authored with.
 */
using UnityEngine;

/// <summary>
/// Holds the font sizes for each text type on desktop and mobile.
/// </summary>
[CreateAssetMenu()]
public class TextScalerSettings : ScriptableObject
{
    /// <summary>
    /// Unity stores enum fields by their integer value, so inserting entries anywhere but the end
    /// shifts the TextType saved on existing components.
    /// </summary>
    public enum TextType
    {
        /// <summary>
        /// None has no size fields and hits the default branch, which returns the fallback with a
        /// warning.
        /// </summary>
        None,
        MainMenu,
        LoadingScreen,
        EmailPreview,
        EmailTitle,
        EmailToFrom,
        EmailBody,
        EmailButtons,
        EmailTabs,
        NPCDialogue,
        StationText,
        FontSizeButtonRegular,
        FontSizeButtonLarger,
        FontSizeButtonLargest,
        OptionsHighlightButton,
        DialogHeader,
        DialogBody,
        DialogFooter,
        CreditsHeader,
        CreditsName,
        CreditsRole,
        EmailDate
    }

    // These are the font sizes for the entire game.
    // Some text types are not affected by changing the font size at a runtime.

    [Header("Main Menu Items")]
    [Label("Desktop")]
    public int MainMenuDesktop;
    /// <summary>
    /// MainMenu is not in ShouldApplyFontScaling, so both main menu sizes are used as set, whatever
    /// the player's multiplier.
    /// </summary>
    [Label("Mobile")]
    public int MainMenuMobile;

    /// <summary>
    /// FontSizeButtonRegular, Larger and Largest are all unscaled, so these buttons keep their size
    /// when the multiplier changes.
    /// </summary>
    [Header("Font Size Button Regular")]
    [Label("Desktop")]
    public int FontSizeButtonRegularDesktop;
    [Label("Mobile")]
    public int FontSizeButtonRegularMobile;

    [Header("Font Size Button Large")]
    [Label("Desktop)")]
    public int FontSizeButtonLargerDesktop;
    [Label("Mobile")]
    public int FontSizeButtonLargerMobile;

    [Header("Font Size Button Largest")]
    [Label("Desktop")]
    public int FontSizeButtonLargestDesktop;
    [Label("Mobile")]
    public int FontSizeButtonLargestMobile;

    /// <summary>
    /// OptionsHighlightButton sizes are also never multiplied.
    /// </summary>
    [Header("Options Highlight Button")]
    [Label("Desktop")]
    public int OptionsHighlightButtonDesktop;
    [Label("Mobile")]
    public int OptionsHighlightButtonMobile;

    /// <summary>
    /// The three dialog types below are unscaled as well.
    /// </summary>
    [Header("Dialog Header")]
    [Label("Desktop")]
    public int DialogHeaderDesktop;
    [Label("Mobile")]
    public int DialogHeaderMobile;

    [Header("Dialog Body")]
    [Label("Desktop")]
    public int DialogBodyDesktop;
    [Label("Mobile")]
    public int DialogBodyMobile;

    [Header("Dialog Footer")]
    [Label("Desktop")]
    public int DialogFooterDesktop;
    [Label("Mobile")]
    public int DialogFooterMobile;

    /// <summary>
    /// LoadingScreen is scaled: its base size is multiplied by the player's setting.
    /// </summary>
    [Header("Loading Screen Day Text")]
    [Label("Desktop")]
    public int LoadingScreenDesktop;
    [Label("Mobile")]
    public int LoadingScreenMobile;

    /// <summary>
    /// Every email type except EmailTabs and EmailDate is scaled, including preview, title,
    /// to/from, buttons and body.
    /// </summary>
    [Header("Email Preview")]
    [Label("Desktop")]
    public int EmailPreviewDesktop;
    [Label("Mobile")]
    public int EmailPreviewMobile;

    [Header("Email Title")]
    [Label("Desktop")]
    public int EmailTitleDesktop;
    [Label("Mobile")]
    public int EmailTitleMobile;

    [Header("Email To/From")]
    [Label("Desktop")]
    public int EmailToFromDesktop;
    [Label("Mobile")]
    public int EmailToFromMobile;

    /// <summary>
    /// These fields serve TextType.EmailDate; the names differ, and the link exists only in
    /// GetFontSizeForText.
    /// </summary>
    [Header("Email Preview Date")]
    [Label("Desktop")]
    public int EmailPreviewDateDesktop;
    [Label("Mobile")]
    public int EmailPreviewDateMobile;

    [Header("Email Buttons")]
    [Label("Desktop")]
    public int EmailButtonsDesktop;
    [Label("Mobile")]
    public int EmailButtonsMobile;

    [Header("Email Body")]
    [Label("Desktop")]
    public int EmailBodyDesktop;
    [Label("Mobile")]
    public int EmailBodyMobile;

    /// <summary>
    /// EmailTabs sizes are never multiplied.
    /// </summary>
    [Header("Email Tabs")]
    [Label("Desktop")]
    public int EmailTabsDesktop;
    [Label("Mobile")]
    public int EmailTabsMobile;

    /// <summary>
    /// NPCDialogue and StationText are both scaled.
    /// </summary>
    [Header("NPC Dialogue")]
    [Label("Desktop")]
    public int NPCDialogueDesktop;
    [Label("Mobile")]
    public int NPCDialogueMobile;

    [Header("Station Text")]
    [Label("Desktop")]
    public int StationTextDesktop;
    [Label("Mobile")]
    public int StationTextMobile;

    /// <summary>
    /// All three credits types are scaled, unlike the dialog types.
    /// </summary>
    [Header("Credits Header")]
    [Label("Desktop")]
    public int CreditsHeaderDesktop;
    [Label("Mobile")]
    public int CreditsHeaderMobile;

    [Header("Credits Name")]
    [Label("Desktop")]
    public int CreditsNameDesktop;
    [Label("Mobile")]
    public int CreditsNameMobile;

    [Header("Credits Role")]
    [Label("Desktop")]
    public int CreditsRoleDesktop;
    [Label("Mobile")]
    public int CreditsRoleMobile;

    /// <summary>
    /// Gets the correct font size for the text type based on the target platform
    /// </summary>
    /// <returns>Returns the fallback if the text type has not been defined</returns>
    public int GetFontSizeForText(TextType textType, int fallback)
    {
        // The platform is checked on each call, so one asset serves both builds: the mobile sizes
        // on mobile, the desktop sizes on every other platform.
        if (RuntimePlatformHelper.IsMobile)
        {
            // Each case returns its field directly, so a field left at 0 in the asset yields size
            // 0, not the fallback.
            switch (textType)
            {
                case TextType.MainMenu:
                    // Values are integer sizes for UnityEngine.UI.Text.fontSize, taken before any
                    // multiplier is applied.
                    return MainMenuMobile;
                case TextType.LoadingScreen:
                    return LoadingScreenMobile;
                case TextType.EmailPreview:
                    return EmailPreviewMobile;
                case TextType.EmailTitle:
                    return EmailTitleMobile;
                case TextType.EmailToFrom:
                    return EmailToFromMobile;
                case TextType.EmailBody:
                    return EmailBodyMobile;
                case TextType.EmailButtons:
                    return EmailButtonsMobile;
                case TextType.EmailTabs:
                    return EmailTabsMobile;
                case TextType.NPCDialogue:
                    return NPCDialogueMobile;
                case TextType.StationText:
                    return StationTextMobile;
                case TextType.FontSizeButtonRegular:
                    return FontSizeButtonRegularMobile;
                case TextType.FontSizeButtonLarger:
                    return FontSizeButtonLargerMobile;
                case TextType.FontSizeButtonLargest:
                    return FontSizeButtonLargestMobile;
                case TextType.OptionsHighlightButton:
                    return OptionsHighlightButtonMobile;
                case TextType.DialogBody:
                    return DialogBodyMobile;
                case TextType.DialogHeader:
                    return DialogHeaderMobile;
                case TextType.DialogFooter:
                    return DialogFooterMobile;
                case TextType.CreditsHeader:
                    return CreditsHeaderMobile;
                case TextType.CreditsName:
                    return CreditsNameMobile;
                case TextType.CreditsRole:
                    return CreditsRoleMobile;
                case TextType.EmailDate:
                    return EmailPreviewDateMobile;
                // Reached for None or any type without a case; e.g. None with fallback 18 logs a
                // warning and returns 18.
                default:
                    Debug.LogWarning("Text size being requested does not have a default size.");
                    return fallback; // There is no default font size for the requested text, keep the current size.
            }
        }
        else
        {
            // The desktop switch mirrors the mobile one case for case, so a new TextType needs an
            // entry in both.
            switch (textType)
            {
                case TextType.MainMenu:
                    // e.g. on desktop, MainMenu returns MainMenuDesktop and ignores the fallback.
                    return MainMenuDesktop;
                case TextType.LoadingScreen:
                    return LoadingScreenDesktop;
                case TextType.EmailPreview:
                    return EmailPreviewDesktop;
                case TextType.EmailTitle:
                    return EmailTitleDesktop;
                case TextType.EmailToFrom:
                    return EmailToFromDesktop;
                case TextType.EmailBody:
                    return EmailBodyDesktop;
                case TextType.EmailButtons:
                    return EmailButtonsDesktop;
                case TextType.EmailTabs:
                    return EmailTabsDesktop;
                case TextType.NPCDialogue:
                    return NPCDialogueDesktop;
                case TextType.StationText:
                    return StationTextDesktop;
                case TextType.FontSizeButtonRegular:
                    return FontSizeButtonRegularDesktop;
                case TextType.FontSizeButtonLarger:
                    return FontSizeButtonLargerDesktop;
                case TextType.FontSizeButtonLargest:
                    return FontSizeButtonLargestDesktop;
                case TextType.OptionsHighlightButton:
                    return OptionsHighlightButtonDesktop;
                case TextType.DialogBody:
                    return DialogBodyDesktop;
                case TextType.DialogHeader:
                    return DialogHeaderDesktop;
                case TextType.DialogFooter:
                    return DialogFooterDesktop;
                case TextType.CreditsHeader:
                    return CreditsHeaderDesktop;
                case TextType.CreditsName:
                    return CreditsNameDesktop;
                case TextType.CreditsRole:
                    return CreditsRoleDesktop;
                case TextType.EmailDate:
                    return EmailPreviewDateDesktop;
                default:
                    Debug.LogWarning("Text size being requested does not have a default size.");
                    return fallback; // There is no default font size for the requested text, keep the current size.
            }
        }
    }

    /// <summary>
    /// Lists the types whose base size TextScaler multiplies by the player's font-size multiplier;
    /// all other types keep their base size.
    /// </summary>
    public static bool ShouldApplyFontScaling(TextType textType)
    {
        switch (textType)
        {
            // e.g. EmailBody at 24 with multiplier 1.5 becomes 36 after TextScaler rounds, while
            // MainMenu at 24 stays 24.
            case TextType.LoadingScreen:
            case TextType.EmailPreview:
            case TextType.EmailTitle:
            case TextType.EmailToFrom:
            case TextType.EmailBody:
            case TextType.EmailButtons:
            case TextType.NPCDialogue:
            case TextType.StationText:
            case TextType.CreditsHeader:
            case TextType.CreditsName:
            case TextType.CreditsRole:
                return true;
            // None lands here too, so text marked None is never resized by the multiplier either.
            default:
                return false;
        }
    }
}
