/*
 * Station that plays the day's cremulator sequence. When it ends, it loads the prep room through
 * the Loading scene and passes the current day's funeral outfit as the room's data.
 */
using UnityEngine;
using SoldeNix;

public class CremulatorViewController : StationController
{
	public override void Awake()
	{
		IsPersistent = false;
		
		base.Awake();
	}
	
	public override void Initialize( object LoadData )
	{
		base.Initialize( LoadData );
		
		// Day 2 gives "Cremulator_2". EndCremation is the callback handed to LoadSequenceScene.
		LoadSequenceScene( Scenes.GetSceneNameFromEnum( Scenes.Scene.Cremulator ) + "_" + GameState.Day, EndCremation );
	}
	
	public void EndCremation()
	{
    	ManagerLocator.SceneManager.LoadSceneAdditiveAsync( Scenes.GetSceneNameFromEnum( Scenes.Scene.Loading ), LoadingViewController.CreateLoadingData( Scenes.GetSceneNameFromEnum( Scenes.Scene.Preproom ), null, Color.white, Color.white, new RoomController.RoomControllerData() { Outfit = GameState.GetFuneralOutfitForDay() } ) );
	}

	private void ResizeCamera(DeviceRotation rotation)
	{
		switch (rotation)
		{
			case DeviceRotation.PortraitUpsideUp:
			case DeviceRotation.PortraitUpsideDown:
			case DeviceRotation.Portrait:
				// Portrait uses orthographic size 9 against 5 in landscape, so a tall screen shows
				// more world height; the gap is wider than the cremation station's 7.
				Camera.orthographicSize = 9;
				break;
			case DeviceRotation.LandscapeLeft:
			case DeviceRotation.LandscapeRight:
			case DeviceRotation.Landscape:
				Camera.orthographicSize = 5;
				break;
		}
	}
}
