/*
 * Runs a callback once per frame for a set duration through a coroutine started on the given
 * behaviour, passing progress that rises toward 1 and ends at exactly 1.
 */
using System.Collections;
using UnityEngine;

namespace SoldeNix
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Calls Action onUpdate during the specified time. Values will be from 0 -> 1.
        /// </summary>
        public static void ExecuteOverTime(this MonoBehaviour behaviour, float time, System.Action<float> onUpdate)
        {
            behaviour.StartCoroutine(ExecuteOverCoroutine(time, onUpdate));
        }

        private static IEnumerator ExecuteOverCoroutine(float time, System.Action<float> onUpdate)
        {
            float timer = 0;
            while (timer < time)
            {
                // Clamping makes the last call pass exactly 1 even when deltaTime overshoots. A
                // time of zero or less fails the loop test at once, so onUpdate is never called.
                timer = Mathf.Clamp(timer + Time.deltaTime, 0, time);

                onUpdate.Invoke(timer / time);

                yield return null;
            }
        }
    }
}
