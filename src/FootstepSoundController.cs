/*
 * Plays a footstep through the parent PlayerManager each time the Walk state on animator layer 0
 * passes frame 12 or 24 of its loop. Every frame it checks whether a footstep frame lies between
 * the last and current normalized time, then stores the current time.
 */
using UnityEngine;

public class FootstepSoundController : MonoBehaviour
{
    private PlayerManager m_player;
    private Animator m_animator;
    private float m_lastAnimationPosition;

    private int[] m_footstepFrames = new[] { 12, 24 };

    private int m_stateHash = Animator.StringToHash("Walk");

    private void Start()
    {
        m_player = GetComponentInParent<PlayerManager>();
        m_animator = GetComponent<Animator>();
    }

    private void Update()
    {
        var state = m_animator.GetCurrentAnimatorStateInfo(0);

        if (state.shortNameHash == m_stateHash)
        {
            if (IsFrameInBounds(m_lastAnimationPosition, state.normalizedTime))
            {
                OnFootstep();
            }

            m_lastAnimationPosition = state.normalizedTime;
        }
    }

    private bool IsFrameInBounds(float previousTime, float currentTime)
    {
        // Keeping only the fractional part compares positions within the current loop; e.g. 3.45
        // becomes 0.45.
        previousTime %= 1f;
        currentTime %= 1f;

        foreach (int frame in m_footstepFrames)
        {
            // Dividing by 25 puts frames 12 and 24 at 0.48 and 0.96; a step from 0.45 to 0.50
            // crosses 0.48 and returns true.
            float normalizedFrame = frame / 25f;
            if (previousTime < normalizedFrame && normalizedFrame <= currentTime)
            {
                return true;
            }
        }

        return false;
    }

    private void OnFootstep()
    {
        m_player.PlayFootstepSound();
    }
}
