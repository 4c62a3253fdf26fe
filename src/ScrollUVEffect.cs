/*
 * Scrolls the renderer's main texture vertically: percent 1 gives a y offset of 0.78 and percent
 * 0.5 gives 0.39.
 */
using UnityEngine;

public class ScrollUVEffect : MonoBehaviour
{
    public void SetScrollPercent(float percent)
    {
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, percent * 0.78f);
    }
}
