/*
 * Sets the station's default text to the prompt for the current platform and completes
 * immediately, leaving the text shown.
 */
using UnityEngine.Serialization;
using SoldeNix;

public class StationTextPrompt : SequenceableAction
{
    [FormerlySerializedAs("PromptText")]
    public string PromptTextDesktop;
    public string PromptTextMobile;

    public override void OnStartAction()
    {
        Singleton<StationController>.Instance.SetDefaultText(RuntimePlatformHelper.IsMobile ? PromptTextMobile : PromptTextDesktop);
        ActionComplete();
    }
}
