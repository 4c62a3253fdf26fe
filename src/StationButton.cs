/*
 * A selectable station tool that toggles between in use and idle. Picking it up tints it
 * translucent, switches the station cursor to this item's type, texture and use sound, plays the
 * pickup sound and raises OnButtonOn. Putting it down reverses each step, with the drop sound and
 * OnButtonOff. Hover and unhover events are forwarded to the station controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Parameterless serializable event so the on and off hooks can be wired in the Inspector.
/// </summary>
[System.Serializable]
public class ButtonToggleEvent : UnityEvent { }

public class StationButton : Selectable
{
    public StationCursor.StationButtonType  ItemType;
    public Texture2D CursorTexture;
    public Vector2 CursorOffset;
    public bool UseSoundLoops = true;

    [FMODUnity.EventRef]
    public string PickUpEventPath;
    [FMODUnity.EventRef]
    public string UseSoundEventPath;
    [FMODUnity.EventRef]
    public string DropSoundEventPath;

    Image m_iconImage;
    SpriteRenderer m_spriteRenderer;
    bool isCanvas = true;
    /// <summary>
    /// Tint used while in use: white at 0.2 alpha.
    /// </summary>
    Color m_colour = new Color(1f, 1f, 1f, 0.2f);

    public ButtonToggleEvent OnButtonOn = new ButtonToggleEvent();
    public ButtonToggleEvent OnButtonOff = new ButtonToggleEvent();

    protected bool InUse { get; set; }

    private void Start()
    {
        base.Start();

        m_iconImage = GetComponent<Image>();
        m_spriteRenderer = GetComponent<SpriteRenderer>();
        // The tint goes to the UI Image when one exists, otherwise to the SpriteRenderer.
        isCanvas = m_iconImage != null ? true : false;
    }

    /// <summary>
    /// Puts the item down if it is held; does nothing when idle.
    /// </summary>
    public void DeselectButton()
    {
        if (InUse)
        {
            OnButtonClick();
        }
    }

    protected virtual void OnButtonClick()
    {
        if (InUse)
        {
            InUse = false;
            SetButtonColour(Color.white);
            SoldeNix.Singleton<StationController>.Instance.StationCursor.ChangeCursorType(StationCursor.StationButtonType.None, null, Vector2.zero, null, false);
            if (!string.IsNullOrEmpty(DropSoundEventPath))
            {
                FMODUnity.RuntimeManager.PlayOneShot(DropSoundEventPath);
            }
            OnButtonOff.Invoke();
        }
        else
        {
            InUse = true;
            SetButtonColour(m_colour);
            SoldeNix.Singleton<StationController>.Instance.StationCursor.ChangeCursorType(ItemType, CursorTexture, CursorOffset, UseSoundEventPath, UseSoundLoops);
            if (!string.IsNullOrEmpty(PickUpEventPath))
            {
                FMODUnity.RuntimeManager.PlayOneShot(PickUpEventPath);
            }
            OnButtonOn.Invoke();
        }
    }

    /// <summary>
    /// Losing selection clears the in-use state and fires OnButtonOff, but it neither resets the
    /// cursor nor plays the drop sound.
    /// </summary>
    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData data)
    {
        InUse = false;
        SetButtonColour(Color.white);
        OnButtonOff.Invoke();
    }

    /// <summary>
    /// Selects first only when picking up; the click then toggles InUse, so a press on a held item
    /// puts it down.
    /// </summary>
    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!InUse)
        {
            Select();
        }
        OnButtonClick();
    }

    public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        SoldeNix.Singleton<StationController>.Instance.OnButtonHover(eventData);
    }

    public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        SoldeNix.Singleton<StationController>.Instance.OnButtonUnhover(eventData);
    }

    private void SetButtonColour(Color colour)
    {
        if (isCanvas)
        {
            m_iconImage.color = colour;
        }
        else
        {
            m_spriteRenderer.color = colour;
        }
    }
}
