/*
 * Maps between the scene enum and the scene name strings in both directions. The name list must
 * keep the same order as the enum, because the reverse lookup turns a list index into the enum
 * value at that position.
 */
using UnityEngine;

public static class Scenes 
{
	private const string INITIALIZATION = "InitializationScene";
	private const string SPLASH = "Splash";
	private const string PREPROOM = "PrepRoom";
	private const string NEWOFFICE = "NewOffice";
	private const string DESKTOP = "Desktop";
	private const string EMBALMING = "Embalming";
	private const string CREMATION = "CremationPrep";
	private const string CREMULATOR = "Cremulator";
	private const string VIEWINGROOM = "ViewingRoom";
	private const string LOADING = "Loading";
	private const string THANKYOU = "ThankYou";
	private const string CREDITS = "Credits";
	private const string REVIEW = "Review";

	public enum Scene
	{
		Initialization,
		Splash,
		Preproom,
		NewOffice,
		Desktop,
		Embalming,
		Cremation,
		Cremulator,
		ViewingRoom,
		Loading,
		ThankYou,
		Credits,
		Review,
		None
	}

	public static string GetSceneNameFromEnum( Scene sceneEnum )
	{
		switch (sceneEnum)
		{
		case Scene.Initialization:
			return INITIALIZATION;
		case Scene.Splash:
			return SPLASH;
		case Scene.NewOffice:
			return NEWOFFICE;
		case Scene.Preproom:
			return PREPROOM;
		case Scene.Desktop:
			return DESKTOP;
		case Scene.Embalming:
			return EMBALMING;
		case Scene.Cremation:
			return CREMATION;
		case Scene.Cremulator:
			return CREMULATOR;
		case Scene.ViewingRoom:
			return VIEWINGROOM;
		case Scene.Loading:
			return LOADING;
		case Scene.ThankYou:
			return THANKYOU;
		case Scene.Credits:
			return CREDITS;
		case Scene.Review:
			return REVIEW;
		}

		// Scene.None, and any value without a case, returns an empty string.
		return string.Empty;
	}

	private static readonly string[] SCENE_NAME_LIST = new string[]{
		INITIALIZATION,
		SPLASH,
		PREPROOM,
		NEWOFFICE,
		DESKTOP,
		EMBALMING,
		CREMATION,
		CREMULATOR,
		VIEWINGROOM,
		LOADING,
		THANKYOU,
		CREDITS,
		REVIEW
	};

	public static Scene GetEnumFromSceneName( string name )
	{
		// Stays None when no name matches, including for null.
		Scene returnValue = Scene.None;
		for (int i = 0; i < SCENE_NAME_LIST.Length; i++)
		{
			if (SCENE_NAME_LIST[i] == name)
				returnValue = (Scene)System.Enum.GetValues(typeof(Scene)).GetValue(i);
		}
		return returnValue;
	}
}
