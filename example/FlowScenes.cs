using UnityEngine;

/// <summary>
/// Makes the Credits and ThankYou scenes.
/// </summary>
public static class FlowScenes
{
	public static void Register()
	{
	}
}
