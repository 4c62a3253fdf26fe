/*
 * Runs an arrival cutscene. It takes away the player's movement, fires delayed animation triggers
 * and one-shot sounds, then starts OutroSequence. The outro waits DelayBeforeCameraPull,
 * optionally starts the vocals and unlocks an achievement, and starts the camera pull. It then
 * waits DelayBeforeFade, fades the overlay to FadeColour and optionally advances the game part.
 * Last, it additively loads the loading scene, carrying the next scene's name. Movement control is
 * not given back anywhere in this component.
 */
using UnityEngine;
using System.Collections;
using FMODUnity;
using SoldeNix;

public class InteractivePlayAnimations : InteractiveDestination
{
    /// <summary>
    /// One trigger, fired Delay seconds after arrival. A null AnimationController targets the
    /// player's animator.
    /// </summary>
    [System.Serializable]
    public struct AnimationCommand
    {
        public Animator AnimationController;
        public string AnimationTrigger;
        public float Delay;
    }

    /// <summary>
    /// One FMOD one-shot. With a null AudioPosition it plays without a position; otherwise it plays
    /// at that transform's current position.
    /// </summary>
    [System.Serializable]
    public struct SoundCommand
    {
        [EventRef]
        public string AudioPath;
        public Transform AudioPosition;
    }

    // Animations we should play
    public AnimationCommand[] Animations;
    public SoundCommand[] Sounds;

    // Information to move into the scene after the animation
    public Scenes.Scene NextScene;

    // Playing the final lullaby
    public bool IncrementPart;
    /// <summary>
    /// When set, the outro sets the music's Vocals parameter to 1 and unlocks the achievement,
    /// right after the camera-pull delay.
    /// </summary>
    public bool StartVocals;

    // To give a smooth blackout transition
    public float DelayBeforeCameraPull = 1.0f;
    public float DelayBeforeFade = 1.0f;
    public float FadeTime = 5.0f;
    /// <summary>
    /// Per-second factor used by PullCameras: each frame multiplies the ortho size by 1 +
    /// (ShrinkRate - 1) * deltaTime. For example, 1.03 at 60 fps gives 1.0005 per frame, so values
    /// above 1 enlarge the size and values below 1 reduce it.
    /// </summary>
    public float ShrinkRate = 1.03f;
    public Color FadeColour = Color.white;


    // Player arrives
    public override void OnPlayerArrival()
    {
        // Movement is disabled before anything plays, and this component never re-enables it.
        Singleton<RoomController>.Instance.Player.GetComponentInChildren<NavMeshAgentStrafeSetController>().CanControl = false;

        if (Animations != null)
        {
            for (int i = 0; i < Animations.Length; ++i)
            {
                AnimationCommand animationCommand = Animations[i];

                if (null != animationCommand.AnimationController)
                {
                    StartCoroutine(DelayAnimation(animationCommand.AnimationController, animationCommand.AnimationTrigger, animationCommand.Delay));
                }
                else
                {
                    StartCoroutine(DelayAnimation(Singleton<RoomController>.Instance.Player.GetComponentInChildren<Animator>()
                        , animationCommand.AnimationTrigger, animationCommand.Delay)
                    );
                }
            }
        }

        if (Sounds != null)
        {
            for (int i = 0; i < Sounds.Length; ++i)
            {
                SoundCommand soundCommand = Sounds[i];

                
                if (null == soundCommand.AudioPosition)
                {
                    RuntimeManager.PlayOneShot(soundCommand.AudioPath);
                }
                else
                {
                    RuntimeManager.PlayOneShot(soundCommand.AudioPath, soundCommand.AudioPosition.position);
                }
            }
        }

        // The outro runs alongside the delayed animations; its timing does not wait for them to
        // finish.
        StartCoroutine(OutroSequence());
    }

    private IEnumerator OutroSequence()
    {
        float timer = 0.0f;
        while (timer < DelayBeforeCameraPull)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // Reset the timer
        timer = 0.0f;

        if (StartVocals)
        {
            ManagerLocator.Music.ApplyParameter("Vocals", 1);
            ManagerLocator.Platform.UnlockAchievement("Rest in Peace");
        }

        // Started without yielding, so the pull runs during both the fade delay and the fade. It
        // lasts their combined time: 1 + 5 = 6 seconds with the defaults.
        StartCoroutine(PullCameras(FadeTime + DelayBeforeFade));

        while (timer < DelayBeforeFade)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // Yielding on the nested coroutine holds the sequence here until the overlay fade has
        // finished.
        yield return StartCoroutine(ManagerLocator.Overlay.FadeToColour(FadeColour, FadeTime));

        if (IncrementPart)
        {
            GameState.IncrementPart();
        }

        // Both colours given to the loading data are FadeColour, so the loading view matches the
        // colour just faded to.
        OverlayManager.LoadingScreenData loadingData =
            LoadingViewController.CreateLoadingData(
                Scenes.GetSceneNameFromEnum(NextScene), 
                string.Empty, 
                FadeColour, 
                FadeColour,
                null);

        loadingData.FadeOutTime = 0;

        // The scene loaded here is the loading scene; NextScene travels inside loadingData.
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(
            Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), 
            loadingData
            );
    }


    /// <summary>
    /// Rescales the active room camera's ortho size every frame for pullTime seconds. The per-frame
    /// factor compounds, so the change grows with frame count rather than adding up linearly.
    /// </summary>
    private IEnumerator PullCameras(float pullTime)
    {
        float timer = 0.0f;
        while (timer < pullTime)
        {
            timer += Time.deltaTime;
            Singleton<RoomController>.Instance.SetCameraOrthoSize(
                Singleton<RoomController>.Instance.GetCameraOrthoSize() * (1.0f - (1.0f - ShrinkRate) * Time.deltaTime)
                );
            yield return null;
        }
    }

    /// <summary>
    /// Same delay rule as the animation delay elsewhere: a delay of zero or less fires the trigger
    /// immediately.
    /// </summary>
    private IEnumerator DelayAnimation(Animator animator, string trigger, float delay)
    {
        float timer = 0.0f;
        while(timer < delay)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        animator.SetTrigger(trigger);
    }
}
