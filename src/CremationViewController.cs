/*
 * Station that plays the day's cremation-prep sequence and then returns to the prep room through
 * the Loading scene. Initialize picks the sequence scene by day and hands EndCremation to
 * LoadSequenceScene as its completion callback.
 */
using UnityEngine;
using SoldeNix;

public class CremationViewController : StationController
{
	public override void Awake()
	{
		// Set before base.Awake runs, so the value is already in place during it.
		IsPersistent = false;
		
		base.Awake();
	}
	
	public override void Initialize( object LoadData )
	{
		base.Initialize( LoadData );
		
		// Day 3 gives the scene name "CremationPrep_3".
		LoadSequenceScene( Scenes.GetSceneNameFromEnum( Scenes.Scene.Cremation ) + "_" + GameState.Day, EndCremation );
	}
	
	public void EndCremation()
	{
    	ManagerLocator.SceneManager.LoadSceneAdditiveAsync( Scenes.GetSceneNameFromEnum( Scenes.Scene.Loading ), LoadingViewController.CreateLoadingData( Scenes.GetSceneNameFromEnum( Scenes.Scene.Preproom ), null, Color.white, Color.white, null ) );
	}

	private void ResizeCamera(DeviceRotation rotation)
	{
		switch (rotation)
		{
			case DeviceRotation.PortraitUpsideUp:
			case DeviceRotation.PortraitUpsideDown:
			case DeviceRotation.Portrait:
				// Portrait uses a larger orthographic size (7 against 5 in landscape), which shows
				// more world height on the taller screen.
				Camera.orthographicSize = 7;
				break;
			case DeviceRotation.LandscapeLeft:
			case DeviceRotation.LandscapeRight:
			case DeviceRotation.Landscape:
				Camera.orthographicSize = 5;
				break;
		}
	}
}
