/*
 * The tests call GameState and Scenes directly, without a boot. They pin the part and day steps,
 * the saved position, the suicide day and cadaver, the day 9 funeral outfit, and the mapping
 * between scene names and enums in both directions.
 */
using System;
using Xunit;

/// <summary>The day, part and room rules that every scene change rests on.</summary>
public class GameStateTests
{
	[Fact]
	public void DaysAndPartsMoveTheStateAndThePlayerPosition()
	{
		GameState.ResetProgress();
		Assert.Equal("1-1", GameState.GetStateIdentifier());
		Assert.Equal(PlayerManager.PlayerOutfit.None, PlayerManager.LastOutfit);

		// Raising the part keeps a saved position and raising the day clears it. SetDayAndPart
		// keeps it with false as the last argument and clears it with true.
		GameState.IncrementPart();
		Assert.Equal("1-2", GameState.GetStateIdentifier());
		Assert.True(GameState.HasSavedPosition);

		GameState.IncrementDay();
		Assert.Equal("2-1", GameState.GetStateIdentifier());
		Assert.False(GameState.HasSavedPosition);

		GameState.SetDayAndPart(5, 3, false);
		Assert.True(GameState.HasSavedPosition);
		Assert.True(GameState.IsSuicideDay());
		Assert.False(GameState.IsSuicideCadaver());
		// The cadaver counts as the suicide case only with the choice set on day 5; after moving
		// to day 6 it no longer does.
		GameState.SetSuicide(true);
		Assert.True(GameState.IsSuicideCadaver());

		GameState.SetDayAndPart(6, 1, true);
		Assert.False(GameState.HasSavedPosition);
		Assert.False(GameState.IsSuicideCadaver());
		GameState.ResetProgress();
		Assert.False(GameState.SuicideSelected);
	}

	/// <summary>Each day's room and outfit are met on the way through the days (MenuTests, FlowTests,
	/// RoomTests, StationTests); day 9's funeral outfit is not.</summary>
	[Fact]
	public void DayNineKeepsTheGreenOutfitForFunerals()
	{
		// ResetProgress puts the static state back to 1-1 so it does not carry over into other
		// tests.
		GameState.SetDayAndPart(9, 1, true);
		Assert.Equal(PlayerManager.PlayerOutfit.Green, GameState.GetFuneralOutfitForDay());
		GameState.ResetProgress();
	}

	[Fact]
	public void SceneNamesAndEnumsMapBothWays()
	{
		foreach (Scenes.Scene scene in Enum.GetValues(typeof(Scenes.Scene)))
		{
			// None maps to an empty name, so it is left out of the round trip. A state scene name
			// such as PrepRoom_1-1 maps back to None, and Cremation maps to CremationPrep.
			if (scene == Scenes.Scene.None) continue;
			Assert.Equal(scene, Scenes.GetEnumFromSceneName(Scenes.GetSceneNameFromEnum(scene)));
		}
		Assert.Equal("CremationPrep", Scenes.GetSceneNameFromEnum(Scenes.Scene.Cremation));
		Assert.Equal(Scenes.Scene.None, Scenes.GetEnumFromSceneName("PrepRoom_1-1"));
		Assert.Equal(string.Empty, Scenes.GetSceneNameFromEnum(Scenes.Scene.None));
	}
}
