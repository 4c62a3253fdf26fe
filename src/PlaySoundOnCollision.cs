/*
 * Plays the CollisionAudio FMOD one-shot at the other body's position whenever a 2D collision
 * begins.
 */
using UnityEngine;
using UnityEngine.Assertions;
using FMODUnity;
using FMOD.Studio;

public class PlaySoundOnCollision : MonoBehaviour
{
    [EventRef]
    public string CollisionAudio;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        RuntimeManager.PlayOneShot(CollisionAudio, collision.transform.position);
    }
}
