/*
 * Adds a 3D FMOD sound at this object's position to the spoken-dialog arrival, creating a new
 * instance only when none exists or the previous one has stopped playing.
 */
using FMODUnity;

public class InteractiveDialogWithSound : InteractiveSpokenDialog
{
    [EventRef]
    public string SoundPath;

    private FMOD.Studio.EventInstance m_audioInstance;

    public override void OnPlayerArrival()
    {
        base.OnPlayerArrival();

        if (m_audioInstance != null)
        {
            FMOD.Studio.PLAYBACK_STATE state;
            m_audioInstance.getPlaybackState(out state);

            // Arriving again while the sound still plays leaves it running rather than restarting
            // it.
            if (state != FMOD.Studio.PLAYBACK_STATE.PLAYING)
            {
                StartPlayingAudio();
            }
        }
        else
        {
            StartPlayingAudio();
        }
    }

    private void StartPlayingAudio()
    {
        if (m_audioInstance != null)
        {
            // Release lets FMOD free the old instance once it stops, before the field is replaced.
            m_audioInstance.release();
        }
        m_audioInstance = RuntimeManager.CreateInstance(SoundPath);
        // Only position is set; the other fields of the new struct stay zero.
        FMOD.ATTRIBUTES_3D attributes = new FMOD.ATTRIBUTES_3D();
        attributes.position = RuntimeUtils.ToFMODVector(transform.position);
        m_audioInstance.set3DAttributes(attributes);
        m_audioInstance.start();
    }
}
