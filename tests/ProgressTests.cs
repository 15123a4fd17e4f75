/*
 * Checks that finishing a level reports each season's share of cleared levels to the Play Games
 * stub, and that nothing is reported when sign-in fails. It also checks that PlayerData ignores
 * repeated changes, that progress and the selected button survive a restart on the same save path,
 * and that a level unlocks once its required levels are cleared.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Play;

public class ProgressTests {
	[Fact]
	public void LevelEndReportsEachSeasonsShareOfClearedLevels() {
		Start();
		Assert.True(GPGSManager.initialized);
		// Levels 0 to 10 plus level 55 make 12 cleared levels. The asserts below expect these to
		// give half of summer and all of the ending.
		for (int i = 0; i < 11; i++)
			FieldsData.playerData.SetLevelAsClear(i);
		FieldsData.playerData.SetLevelAsClear(55);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbLevelFinished);
		// Progress reaches the platform only after the engine steps, not inside the callback
		// itself.
		Assert.Empty(PlayGamesPlatform.Instance.progress);
		Engine.Step(2);
		var progress = PlayGamesPlatform.Instance.progress;
		Assert.Equal(50, progress["ACHIEVEMENT_SUMMER_ID"]);
		Assert.Equal(0, progress["ACHIEVEMENT_WINTER_ID"]);
		Assert.Equal(0, progress["ACHIEVEMENT_AUTUMN_ID"]);
		// 12 of 56 levels gives about 21.43 percent.
		Assert.Equal(12 * 100d / 56, progress["ACHIEVEMENT_ALL_SEASONS_ID"]);
		Assert.Equal(100, progress["ACHIEVEMENT_ENDING_ID"]);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCharactersCollided);
		Assert.Equal(100, progress["ACHIEVEMENT_ANIMALS_ID"]);
	}

	[Fact]
	public void NothingIsReportedWhenSignInFailed() {
		Start(signIn: false);
		Assert.False(GPGSManager.initialized);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbLevelFinished);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCharactersCollided);
		Engine.Step(3);
		Assert.Empty(PlayGamesPlatform.Instance.progress);
	}

	[Fact]
	public void PlayerDataKeepsNoRepeatsAndTellsOnlyOfChanges() {
		PlayerData data = new PlayerData();
		int updates = 0;
		// Only the first call of each pair changes the data, so three notifications are expected.
		EventsHandler.cbPlayerDataUpdated = d => updates++;
		data.SetLevelAsClear(1);
		data.SetLevelAsClear(1);
		data.PopLevelOpen(2);
		data.PopLevelOpen(2);
		data.PopLevelClear(3);
		data.PopLevelClear(3);
		Assert.Equal(3, updates);
		Assert.Single(data.levels_Popped_Open);
		Assert.Single(data.levels_Popped_Clear);
		// Level 1000 must not count, so only levels 1 and 2 make up the total.
		data.SetLevelAsClear(1000);
		data.SetLevelAsClear(2);
		Assert.Equal(2, data.LevelClearedCount);
	}

	[Fact]
	public void ProgressIsSavedAndLoadedInANewRun() {
		Start();
		FieldsData.playerData.SetLevelAsClear(7);
		// Moving right selects button 1, and that selection is saved.
		Key(KeyCode.RightArrow);
		FieldsData.playerData.PopLevelOpen(1);
		// keepSave keeps the persistent data path, so this run loads the save written above.
		Start(keepSave: true);
		Assert.True(FieldsData.playerData.IsLevelCleared(7));
		Assert.Equal(1, Selected);
		Assert.Equal(new Vector3(4, 0, 0), GameObject.Find("Cursor(Clone)").transform.position);
	}

	[Fact]
	public void LevelUnlocksWhenAllRequiredLevelsAreCleared() {
		Start();
		Assert.True(FieldsData.instance.IsLevelUnlocked(0));
		Assert.False(FieldsData.instance.IsLevelUnlocked(22));
		FieldsData.playerData.SetLevelAsClear(0);
		Assert.False(FieldsData.instance.IsLevelUnlocked(22));
		FieldsData.playerData.SetLevelAsClear(1);
		// Level 22 is expected to need both level 0 and level 1 cleared.
		Assert.True(FieldsData.instance.IsLevelUnlocked(22));
	}
}
