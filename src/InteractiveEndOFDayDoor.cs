/*
 * Ends the day when the player arrives at this destination, and can be revealed by activating its
 * parent object and fading its renderer's _Alpha up from 0.
 */
using UnityEngine;
using System.Collections;
using SoldeNix;

public class InteractiveEndOFDayDoor : InteractiveDestination
{
    public Color HighlightColourOverride = Color.black;

    public override void OnPlayerArrival()
    {
       Singleton<RoomController>.Instance.EndDay();

    }

    public void RevealExit()
    {
        transform.parent.gameObject.SetActive(true);
        StartCoroutine(EnableAndFadeIn());
    }

    private IEnumerator EnableAndFadeIn()
    {
        float FadeTime = 1.0f;
        // The renderer is searched for on this object and then its parents. Its _Alpha is zeroed
        // before the first frame so the exit starts invisible.
        Renderer renderer = GetComponentInParent<Renderer>();
        renderer.material.SetFloat("_Alpha", 0.0f);

        float timer = 0.0f;
        while(timer <= FadeTime)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, FadeTime);
            renderer.material.SetFloat("_Alpha", timer / FadeTime);
            yield return null;
        }
    }
}
