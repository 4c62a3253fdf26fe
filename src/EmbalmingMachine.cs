/*
 * Creates and starts an FMOD event instance for the machine sound, and stops it by setting the
 * EmbalmingMachineOff parameter to 1 and releasing the instance.
 */
using FMODUnity;
using UnityEngine;

public class EmbalmingMachine : MonoBehaviour
{
    [EventRef]
    public string FmodAudioEventPath;

    private FMOD.Studio.EventInstance m_eventInstance;

    public void StartMachine()
    {
        m_eventInstance = RuntimeManager.CreateInstance(FmodAudioEventPath);
        m_eventInstance.start();
    }

    public void StopMachine()
    {
        m_eventInstance.setParameterValue("EmbalmingMachineOff", 1);
        m_eventInstance.release();
    }
}
