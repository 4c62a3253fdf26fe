/*
 * Hashes two configured animator names once, and lets callers play the starting state or fire the
 * transition trigger on any animator they pass in.
 */
using UnityEngine;

public class PlayIntroSequenceOnRoomLoad : MonoBehaviour {

    public string StartingAnimation;
    private int m_startingAnimationHash;

    public string TransitionName;
    private int m_transitionNameHash;

    // How long until we should start looping the player
    public float LoopTimeFromFadeIn = 1.0f;

    public float DelayBeforeControl = 1.0f;

    /// <summary>
    /// Both methods use these cached hashes, so they need Awake to have run. Names changed
    /// afterwards are not rehashed.
    /// </summary>
    private void Awake()
    {
        m_startingAnimationHash = Animator.StringToHash(StartingAnimation);
        m_transitionNameHash = Animator.StringToHash(TransitionName);
    }

    public void StartAnimation(Animator animator)
    {
        animator.Play(m_startingAnimationHash);
    }

    public void TriggerAnimationComplete(Animator animator)
    {
        animator.SetTrigger(m_transitionNameHash);

    }
}
