/*
 * Moves a projector to a clicked point, keeping the height it had at Start, and fades the
 * material's _CutoffStart from 1 down to 0 over PulseTime seconds. Calling Pulse again stops the
 * running fade and restarts it from 1.
 */
using System.Collections;
using UnityEngine;

public class ClickToMoveEffectController : MonoBehaviour
{
    public float PulseTime = 1f;

    private float m_height;
    private Material m_material;

    private void Start()
    {
        m_height = transform.position.y;
        m_material = GetComponent<Projector>().material;
    }

    public void Pulse(Vector3 position)
    {
        // Stopping first keeps two fades from writing the same property at once when clicks
        // overlap.
        StopAllCoroutines();

        position.y = m_height;
        transform.position = position;

        m_material.SetFloat("_CutoffStart", 1f);
        StartCoroutine(MoveCutoff(PulseTime));
    }

    private IEnumerator MoveCutoff(float time)
    {
        float timer = 0f;

        while (timer < time)
        {
            // Clamping caps timer at time, so the loop ends; e.g. with time 1, timer 0.98 plus a
            // 0.05 s frame gives 1, not 1.03.
            timer = Mathf.Clamp(timer + Time.deltaTime, 0f, time);

            m_material.SetFloat("_CutoffStart", 1f - timer / time);

            yield return null;
        }

        m_material.SetFloat("_CutoffStart", 0f);
    }
}
