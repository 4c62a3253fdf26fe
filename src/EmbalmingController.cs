/*
 * Station that plays the day's embalming sequence, with a variant for the suicide case, then loads
 * the prep room through the Loading scene with the day's funeral outfit.
 */
using UnityEngine;
using SoldeNix;

public class EmbalmingController : StationController
{
	public override void Awake()
	{
		IsPersistent = false;
		
		base.Awake();
	}
	
	public override void Initialize( object LoadData )
	{
		base.Initialize( LoadData );

		var sceneName = Scenes.GetSceneNameFromEnum( Scenes.Scene.Embalming ) + "_" + GameState.Day;
		// Day 4 gives "Embalming_4", or "Embalming_4b" when IsSuicideCadaver is true.
		if (GameState.IsSuicideCadaver())
			sceneName += "b";
		
		LoadSequenceScene( sceneName, EndEmbalming );
	}
	
	public void EndEmbalming()
	{
    	// Uses LoadSceneAsync rather than the additive load the other stations use.
    	ManagerLocator.SceneManager.LoadSceneAsync( Scenes.GetSceneNameFromEnum( Scenes.Scene.Loading ), LoadingViewController.CreateLoadingData( Scenes.GetSceneNameFromEnum( Scenes.Scene.Preproom ), null, Color.white, Color.white, new RoomController.RoomControllerData() { Outfit = GameState.GetFuneralOutfitForDay() } ), null );
	}
}
