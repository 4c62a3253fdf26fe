/*
 * Plays a bounce animation and an email notification sound over and over. BounceFrequency works as
 * an interval in seconds: Start waits that long, then AlertLoop alerts at once and again after
 * each interval.
 */
using System.Collections;
using FMODUnity;
using UnityEngine;

public class EmailAlert : MonoBehaviour
{
    public float BounceFrequency = 10f;
    private WaitForSeconds m_wait;
    private Animator m_animator;

    private void OnEnable()
    {
        // One WaitForSeconds is built per enable and reused on every loop pass, so a later change
        // to BounceFrequency does not affect the running loop.
        m_wait = new WaitForSeconds(BounceFrequency);
    }

    private IEnumerator Start()
    {
        m_animator = GetComponentInChildren<Animator>();
        yield return new WaitForSeconds(BounceFrequency);
        StartCoroutine(AlertLoop());
    }

    private IEnumerator AlertLoop()
    {
        while (true)
        {
            Alert();
            yield return m_wait;
        }
    }

    private void Alert()
    {
        m_animator.SetTrigger("Bounce");
        RuntimeManager.PlayOneShot(FMODConstants.Events.UI.EmailNotificationGuid, transform.position);
    }
}
