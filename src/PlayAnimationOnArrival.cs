/*
 * On arrival, fires a trigger on the player's animator and blocks player movement for
 * AnimationTime seconds. It then restores movement and invokes OnAnimationComplete.
 */
using UnityEngine;
using System.Collections;
using SoldeNix;
using UnityEngine.Events;

public class PlayAnimationOnArrival : InteractiveDestination {

    //Animation that should play when the player arrives
    public string AnimationTriggerName;
    public float AnimationTime;
    public UnityEvent OnAnimationComplete = new UnityEvent();
    private int m_triggerAnimatorHash;

    private Animator m_animator;


    /// <summary>
    /// OnPlayerArrival relies on Start having already cached the trigger hash and the player's
    /// animator, which is looked up once here.
    /// </summary>
    public void Start()
    {
        m_triggerAnimatorHash = Animator.StringToHash(AnimationTriggerName);
        m_animator = Singleton<RoomController>.Instance.Player.GetComponentInChildren<Animator>();
    }

    public override void OnPlayerArrival()
    {
        m_animator.SetTrigger(m_triggerAnimatorHash);
        // The movement controller is fetched from the player object itself, while the animator
        // comes from its children.
        Singleton<RoomController>.Instance.Player.GetComponent<NavMeshAgentStrafeSetController>().CanControl = false;

        StartCoroutine(WaitDelay());
    }

    private IEnumerator WaitDelay()
    {
        float timer = 0.0f;
        // Counts frame time until AnimationTime has passed. A value of zero or less resumes
        // control on the first step.
        while(timer < AnimationTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        Singleton<RoomController>.Instance.Player.GetComponent<NavMeshAgentStrafeSetController>().CanControl = true;

        OnAnimationComplete.Invoke();
    }
}
