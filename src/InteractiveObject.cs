/*
 * Plays a configurable set of delayed animator triggers and FMOD sounds when this object is
 * interacted with. OnObjectInteracted starts one DelayAnimation coroutine per animation command;
 * when no animator is assigned, it uses the player's child Animator. It then fires each sound at
 * this object's position. A sound is a plain one-shot, or an event instance when a parameter has
 * to be set before it starts.
 */
using System.Collections;
using FMOD;
using FMODUnity;
using UnityEngine;

/// <summary>
/// Entirely Abstract way of Animating and Sounding an indiscriminate Object
/// that might not need the functionality of a more complex system
/// </summary>

public class InteractiveObject : MonoBehaviour, SoldeNix.IInteractable
{
    /// <summary>
    /// One animator trigger, fired Delay seconds after the interaction. A null AnimationController
    /// means the player's animator is used.
    /// </summary>
    [System.Serializable]
    public struct AnimationCommand
    {
        public Animator AnimationController;
        public string AnimationTrigger;
        public float Delay;
    }

    /// <summary>
    /// One FMOD event. When ParameterName is non-empty, the event is created as an instance so the
    /// parameter can be set before it starts.
    /// </summary>
    [System.Serializable]
    public struct SoundCommand
    {
        [EventRef]
        public string AudioPath;

        public string ParameterName;
        public float ParameterValue;
    }

    public AnimationCommand[] Animations;
    public SoundCommand[] Sounds;
    private bool m_onCooldown;
    public float CooldownTime = 1.0f;


    public void OnObjectInteracted()
    {
        if (Animations != null)
        {
            for (int i = 0; i < Animations.Length; ++i)
            {
                AnimationCommand animationCommand = Animations[i];

                if (null != animationCommand.AnimationController)
                {
                    StartCoroutine(DelayAnimation(animationCommand.AnimationController, animationCommand.AnimationTrigger,
                        animationCommand.Delay));
                }
                else
                {
                    // The player's animator is looked up again on every interaction rather than
                    // cached.
                    StartCoroutine(DelayAnimation(SoldeNix.Singleton<RoomController>.Instance.Player.GetComponentInChildren<Animator>()
                        , animationCommand.AnimationTrigger, animationCommand.Delay));
                }
            }
        }

        // A null Sounds array ends the method here, after the animations have already been
        // started.
        if (Sounds == null) return;
        for (int j = 0; j < Sounds.Length; ++j)
        {
            SoundCommand soundCommand = Sounds[j];

            if (string.IsNullOrEmpty(soundCommand.ParameterName))
            {
                RuntimeManager.PlayOneShot(soundCommand.AudioPath, transform.position);
            }
            else
            {
                FMOD.Studio.EventInstance instance = RuntimeManager.CreateInstance(soundCommand.AudioPath);
                instance.setParameterValue(soundCommand.ParameterName, soundCommand.ParameterValue);
                instance.set3DAttributes(new FMOD.ATTRIBUTES_3D {position = transform.position.ToFMODVector()});
                instance.start();
                // Releasing right after start lets FMOD free the instance once the event finishes,
                // so no handle has to be kept.
                instance.release();
            }
        }
    }

    /// <summary>
    /// Waits until at least delay seconds of frame time have passed, then fires the trigger. A
    /// delay of zero or less fires it on the first step, before any yield.
    /// </summary>
    private IEnumerator DelayAnimation(Animator animator, string trigger, float delay)
    {
        float timer = 0.0f;
        while (timer < delay)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        animator.SetTrigger(trigger);
    }

    /// <summary>
    /// Keeps m_onCooldown true for CooldownTime seconds, then clears it.
    /// </summary>
    private IEnumerator Cooldown()
    {
        float timer = 0.0f;
        m_onCooldown = true;
        while (timer < CooldownTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        m_onCooldown = false;


    }
}
