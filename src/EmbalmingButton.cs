/*
 * Embalming station button that flips between on and off with each click. A click plays the drop
 * or pick-up sound if one is set, hides or shows ButtonOn, updates InUse, resets the station
 * cursor and raises OnButtonOff or OnButtonOn. The looping FMOD machine sound is handled
 * separately by StartMachine and StopMachine.
 */
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using FMOD.Studio;

public class EmbalmingButton : StationButton
{
    public Image ButtonOn;
    public RectTransform Liquid;
    public Image MachineOnSprite;

    [EventRef]
    public string FmodAudioEventPath;

    private EventInstance m_eventInstance;

    protected override void OnButtonClick()
    {
        if(InUse == true)
        {
            if(string.IsNullOrEmpty(DropSoundEventPath) == false)
            {
                RuntimeManager.PlayOneShot(DropSoundEventPath, Vector3.zero);
            }

            ButtonOn.gameObject.SetActive(false);
            InUse = false;
            Singleton<StationController>.Instance.StationCursor.ChangeCursorType(StationCursor.StationButtonType.None, null, Vector2.zero, null, false);
            OnButtonOff.Invoke();
        }
        else
        {
            if(string.IsNullOrEmpty(PickUpEventPath) == false)
            {
                RuntimeManager.PlayOneShot(PickUpEventPath, Vector3.zero);
            }

            ButtonOn.gameObject.SetActive(true);
            InUse = true;
            Singleton<StationController>.Instance.StationCursor.ChangeCursorType(StationCursor.StationButtonType.None, null, Vector2.zero, null, false);
            OnButtonOn.Invoke();
        }
    }

    public void StartMachine()
    {
        m_eventInstance = RuntimeManager.CreateInstance(FmodAudioEventPath);
        m_eventInstance.start();
    }

    public void StopMachine()
    {
        // Setting EmbalmingMachineOff to 1 lets the event play its stop part. Release then frees
        // the instance, so StartMachine must run again before another stop.
        m_eventInstance.setParameterValue("EmbalmingMachineOff", 1);
        m_eventInstance.release();
    }
}
