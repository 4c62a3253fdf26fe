using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using SoldeNix;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif

public class ThankYouViewController : Singleton<ThankYouViewController>, ISceneViewController
{
    public bool Initialized { get; private set; }

    public float TimeToAutoContinue = 10.0f;

    public override void Awake()
    {
        IsPersistent = false;
        base.Awake();
    }

    public void Initialize(object loadData)
    {
        GameState.ResetProgress();
        StartCoroutine(AutoContinue());        
        Initialized = true;
    }

    public void Update()
    {
        if (Input.anyKeyDown)
        {
            StopAllCoroutines();
            enabled = false;
            ManagerLocator.SceneManager.LoadSceneAdditiveAsync(
                Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(
                Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash), null, Color.white, Color.white, null), null);
        }
    }

    private IEnumerator AutoContinue()
    {
        float timer = 0.0f;
        while(timer < TimeToAutoContinue)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, TimeToAutoContinue);

            yield return null;
        }

        enabled = false;
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(
                Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(
                Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash), null, Color.white, Color.white, null), null);
    }
}
