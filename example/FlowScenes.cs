using UnityEngine;

/// <summary>
/// Makes the Credits and ThankYou scenes: each holds its controller.
/// </summary>
public static class FlowScenes
{
	public static void Register()
	{
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Credits), () => new GameObject("CreditsViewController").AddComponent<CreditsViewController>());
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.ThankYou), () => new GameObject("ThankYouViewController").AddComponent<ThankYouViewController>());
	}
}
