/*
 * Controls the loading screen scene. Other scenes build a LoadingScreenData through
 * CreateLoadingData and load this scene with it, and Initialize hands that data to the overlay's
 * fade coroutine.
 */
using SoldeNix;
using UnityEngine;

public class LoadingViewController : Singleton< LoadingViewController >, ISceneViewController
{
	public bool Initialized { get; private set; }

	public override void Awake()
	{
		IsPersistent = false;
		
		base.Awake();
	}

	public void Initialize(object loadData)
	{
		// The as-cast gives null for any other kind of load data.
		StartCoroutine(ManagerLocator.Overlay.FadeToOpaque(loadData as OverlayManager.LoadingScreenData));
		
		Initialized = true;
	}
	
	/// <summary>
	/// nextSceneData is passed on unchanged, for example a room's outfit data.
	/// </summary>
	public static OverlayManager.LoadingScreenData CreateLoadingData(string sceneName, string displayText, Color fadeColour, Color textColour, object nextSceneData)
	{
		return new OverlayManager.LoadingScreenData
		{
			NextSceneName = sceneName,
			TextToDisplay = displayText,
			FadeColour = fadeColour,
			TextColour = textColour,
			NextSceneData = nextSceneData
		};
	}
}
