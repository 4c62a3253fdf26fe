/*
 * Non-persistent scene controller whose Initialize clears saved game progress, then marks itself
 * initialized.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SoldeNix;

public class SplashViewController : Singleton<SplashViewController>, ISceneViewController
{
    public bool Initialized { get; private set; }

    public override void Awake()
    {
        IsPersistent = false;
        base.Awake();
    }

    public void Initialize(object loadData)
    {
        GameState.ResetProgress();
        Initialized = true;
    }    
}
