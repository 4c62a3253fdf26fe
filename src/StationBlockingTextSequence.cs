/*
 * Shows the station overlay and pages through text prompts, picking the mobile or desktop list by
 * platform. Each prompt blocks input for one second. A later left click, while the overlay cursor
 * is enabled, shows the next prompt. A click after the last prompt hides the overlay and completes
 * the step, and with an empty list the first click does this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using SoldeNix;

public class StationBlockingTextSequence : SequenceableAction
{
    [FormerlySerializedAs("TextPrompts")]
    public List<string> TextPromptsDesktop = new List<string>();
    public List<string> TextPromptsMobile = new List<string>();

    /// <summary>
    /// This index is not reset when the step starts again, so prompts already shown stay consumed.
    /// </summary>
    private int m_textIndex = 0;
    private bool m_canContinue = false;

    public override void OnStartAction()
    {
        Singleton<StationController>.Instance.ShowOverlay();
        if(HasNextPrompt())
        {
            ShowNextPrompt();
        }
        else
        {
            m_canContinue = true;
        }
    }

    private void Update()
    {
        if (m_canContinue && ManagerLocator.Overlay.Cursor.enabled && Input.GetMouseButtonDown(0))
        {
            if (HasNextPrompt())
            {
                ShowNextPrompt();
            }
            else
            {
                Singleton<StationController>.Instance.HideOverlay();
                ActionComplete();
            }
        }
    }

    private bool HasNextPrompt()
    {
        return m_textIndex < (RuntimePlatformHelper.IsMobile ? TextPromptsMobile.Count : TextPromptsDesktop.Count);
    }

    private void ShowNextPrompt()
    {
        // Post-increment reads the current prompt and then advances, so HasNextPrompt next checks
        // the following one.
        Singleton<StationController>.Instance.SetDefaultText(RuntimePlatformHelper.IsMobile ? TextPromptsMobile[m_textIndex++] : TextPromptsDesktop[m_textIndex++]);
        StartCoroutine(WaitForTextPrompt(1f));
    }

    private IEnumerator WaitForTextPrompt(float time)
    {
        m_canContinue = false;
        float timer = 0;

        while(timer < time)
        {
            // Clamping caps timer at time, so the loop ends on the frame the delay runs out,
            // yielding once per frame until then.
            timer = Mathf.Clamp(timer + Time.deltaTime, 0, time);
            yield return null;
        }

        m_canContinue = true;
    }
}
