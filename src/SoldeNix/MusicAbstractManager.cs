/*
 * Base for music managers that own two looping AudioSources routed to one mixer group, so a new
 * clip can fade in on one source while the other fades out. Initialize must run before anything
 * else: it creates both sources, selects source A, calls the subclass hook OnInitialize, then the
 * completion callback. PlaySong replaces the clip on the current source at once. CrossFadeMusic
 * switches to the other source and starts a coroutine that trades the two volumes frame by frame,
 * then stops the old source.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace SoldeNix
{
    public abstract class MusicAbstractManager : MonoBehaviour, IManager
    {
        public bool IsInitialized { get; private set; }

        public AudioMixerGroup MusicGroup;
        public abstract void OnInitialize();
        public abstract void PostMusicEvent(string musicEvent);

        private const int SourceA = 0;
        private const int SourceB = 1;

        /// <summary>
        /// Index 0 and 1 are the two sources; m_currentSource always points at the one playing the
        /// newest clip.
        /// </summary>
        private AudioSource[] m_sources = new AudioSource[2];
        private int m_currentSource;
        private Coroutine m_crossFade;

        public void Initialize(System.Action onComplete)
        {
            // Hook up our sources and settings
            // Note: we are using two sources to make crossfading easier.
            m_sources[SourceA] = gameObject.AddComponent<AudioSource>();
            m_sources[SourceB] = gameObject.AddComponent<AudioSource>();

            m_sources[SourceA].loop = true;
            m_sources[SourceA].playOnAwake = false;
            m_sources[SourceA].outputAudioMixerGroup = MusicGroup;

            m_sources[SourceB].loop = true;
            m_sources[SourceB].playOnAwake = false;
            m_sources[SourceB].outputAudioMixerGroup = MusicGroup;

            // Setup our initial source.
            m_currentSource = SourceA;

            OnInitialize();
            onComplete.Invoke();
        }

        protected void CrossFadeMusic(AudioClip newMusic, float time)
        {
            // Change our current source to our new music.
            // Note: we swap sources to allow for crossfading.
            m_currentSource = (m_currentSource + 1) % 2;
            m_sources[m_currentSource].clip = newMusic;
            m_sources[m_currentSource].Play();

            if (null != m_crossFade)
            {
                StopCoroutine(m_crossFade);
            }
            m_crossFade = StartCoroutine(CrossFadeCoroutine(time));
        }

        /// <summary>
        /// Stays on the current source and sets no volume, so the new clip plays at whatever volume
        /// the last crossfade left.
        /// </summary>
        protected void PlaySong(AudioClip newMusic)
        {
            // Change our current source to our new music.
            m_sources[m_currentSource].Stop();
            m_sources[m_currentSource].clip = newMusic;
            m_sources[m_currentSource].Play();
        }

        /// <summary>
        /// With time zero or less the loop is skipped, so the old source stops at once and the new
        /// one keeps whatever volume it already had.
        /// </summary>
        private System.Collections.IEnumerator CrossFadeCoroutine(float time)
        {
            float timer = 0;
            while (timer < time)
            {
                timer = Mathf.Clamp(timer + Time.deltaTime, 0, time);
                // At the halfway point both sources sit at 0.5; the new source reaches 1 and the
                // old one 0 on the final frame.
                m_sources[m_currentSource].volume = timer / time;
                m_sources[(m_currentSource + 1) % 2].volume = 1 - timer / time;
                yield return null;
            }

            // The other index is the previous source. It is stopped only after its volume has
            // reached zero.
            m_sources[(m_currentSource + 1) % 2].Stop();
        }
    }
}
