/*
 * Coroutine that feeds an exponential ease-out from start to end to a callback on each frame.
 */
using System.Collections;
using UnityEngine;

public static class EasingCoroutines
{
    public static IEnumerator ExpoEaseOutCoroutine(float start, float duration, float end, System.Action<float> onUpdate)
    {
        float timer = 0;
        // A duration of zero or less skips the loop, so onUpdate is never called.
        while (timer < duration)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0, duration);
            onUpdate(EaseOut(timer, start, end - start, duration));
            yield return null;
        }
    }

    private static float EaseOut(float time, float start, float delta, float duration)
    {
        // At the end the formula alone gives only 1 − 2^-10 of delta, so it returns start + delta
        // exactly; for start 0, end 100 at half duration: 100 × (1 − 2^-5) = 96.875.
        return (time == duration) ? start + delta : delta * (-Mathf.Pow(2, -10 * time / duration) + 1) + start;
    }
}
