/*
 * On arrival, activates ExitObject and fades its first child renderer's _Alpha from 0 to 1 over
 * FadeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class InteractiveRevealExit : InteractiveDestination
{

    public GameObject ExitObject;
    public float FadeTime = 1.0f;

    public override void OnPlayerArrival()
    {
        StartCoroutine(EnableAndFadeIn(ExitObject));
    }

    private IEnumerator EnableAndFadeIn(GameObject exitObject)
    {
        // The true argument includes inactive children, which lets the alpha be zeroed before
        // SetActive, so the exit never shows at full opacity.
        Renderer renderer = exitObject.GetComponentInChildren<Renderer>(true);
        renderer.material.SetFloat("_Alpha", 0.0f);

        exitObject.SetActive(true);
        float timer = 0.0f;
        while (timer <= FadeTime)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, FadeTime);
            renderer.material.SetFloat("_Alpha", timer / FadeTime);
            yield return null;
        }
    }
}
