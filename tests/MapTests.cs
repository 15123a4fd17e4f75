/*
 * Checks the level select map: moving the cursor by arrow keys, hovering, clicking and dragging,
 * entering a level through the wipe with the right music, and locked levels. It also covers the
 * animations and number sprites of level buttons. Each test begins with Start, the map by default,
 * and reads state through the Play helpers Selected, CameraX, Scene and Playing.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MapTests {
	[Fact]
	public void ArrowKeysMoveCursorCameraAndPlayCursorSound() {
		Start();
		Key(KeyCode.RightArrow);
		Assert.Equal(1, Selected);
		Assert.Equal(new Vector3(4, 0, 0), GameObject.Find("Cursor(Clone)").transform.position);
		Assert.NotNull(Playing("CursorMoved"));
		Seconds(2);
		// Level 1 lies at (4, 0) and the camera reaches x 4 within two seconds.
		Assert.Equal(4, CameraX);
		Key(KeyCode.UpArrow);
		Assert.Equal(55, Selected);
	}

	[Fact]
	public void ArrowKeysDoNothingOffGridWithKeysInactiveOrMenuOpen() {
		Start();
		Key(KeyCode.LeftArrow);
		Key(KeyCode.DownArrow);
		Assert.Equal(0, Selected);
		// From level 0, left and down lead off the grid, so nothing moves and no cursor sound
		// plays.
		Assert.Null(Playing("CursorMoved"));
		GameController.keysActive = false;
		Key(KeyCode.RightArrow);
		Assert.Equal(0, Selected);
		GameController.keysActive = true;
		HUD.hudMode = HUD.HUDMode.Pause;
		Key(KeyCode.RightArrow);
		// Keys are ignored while keysActive is false and while the HUD is paused, and work again
		// once both are reset.
		Assert.Equal(0, Selected);
		HUD.hudMode = HUD.HUDMode.Hidden;
		Key(KeyCode.RightArrow);
		Assert.Equal(1, Selected);
	}

	[Fact]
	public void SpaceEntersLevelThroughTheWipe() {
		Start();
		Key(KeyCode.RightArrow);
		Key(KeyCode.Space);
		Assert.True(AnimatorIn(Button(1).gameObject, "UnlockedEnter"));
		Assert.Equal(1, PlayerData.currentLevel);
		Assert.False(GameController.keysActive);
		Seconds(0.3f);
		Assert.Equal("LevelSelect", Scene);
		Seconds(0.5f);
		Assert.Equal("Level", Scene);
		Assert.Null(Playing("map"));
		Assert.NotNull(Playing("level_summer"));
		// Timeline: the map still shows at 0.3 s, the level and its summer track by 0.8 s, and
		// keys return only by 1.3 s, once no navigation is in process.
		Assert.False(GameController.keysActive);
		Seconds(0.5f);
		Assert.True(GameController.keysActive);
		Assert.False(NavigationController.inProcess);
	}

	[Fact]
	public void LastLevelOfSummerPlaysSpringMusic() {
		Start();
		Key(KeyCode.RightArrow);
		Key(KeyCode.UpArrow);
		Key(KeyCode.Space);
		Seconds(2);
		Assert.Equal("Level", Scene);
		// Right then up selects level 55, as the first test shows, and it must play level_spring
		// rather than level_summer.
		Assert.NotNull(Playing("level_spring"));
	}

	[Fact]
	public void LockedLevelStaysUnlessDeveloperAccess() {
		Start();
		Key(KeyCode.RightArrow);
		Key(KeyCode.RightArrow);
		Key(KeyCode.Space);
		Seconds(2);
		Assert.Equal("LevelSelect", Scene);
		Assert.True(GameController.keysActive);
		Cursor.developerAccess = true;
		Key(KeyCode.Space);
		Seconds(2);
		Assert.Equal("Level", Scene);
		// A second step right reaches level 22, which is locked: Space changes nothing and keys
		// stay active until developerAccess opens it.
		Assert.Equal(22, PlayerData.currentLevel);
		Assert.NotNull(Playing("level_winter"));
	}

	[Fact]
	public void ClickOnUnlockedButtonEntersLevelAndHoverSelects() {
		Start();
		MouseTo(new Vector3(8, 0));
		Mouse(true);
		Mouse(false);
		Seconds(1);
		// (8, 0) is the locked level 22, so clicking it keeps the map; (4, 0) is level 1.
		Assert.Equal("LevelSelect", Scene);
		MouseTo(new Vector3(4, 0));
		Assert.Equal(1, Selected);
		Mouse(true);
		Mouse(false);
		Seconds(1);
		Assert.Equal("Level", Scene);
		Assert.Equal(1, PlayerData.currentLevel);
	}

	[Fact]
	public void HoverOnlyOnDesktopAndNotOverUi() {
		Start();
		UnityEngine.EventSystems.EventSystem.pointerOverGameObject = true;
		MouseTo(new Vector3(4, 0));
		Assert.Equal(0, Selected);
		Start(device: "tablet");
		MouseTo(new Vector3(4, 0));
		Assert.Equal(0, Selected);
		Mouse(true);
		Assert.Equal(1, Selected);
		// Hover is ignored over UI and on tablet; there only the press selects, and at that moment
		// the camera is still at 0.
		Assert.Equal(0, CameraX);
	}

	[Fact]
	public void DragPansWithinEdgesSlidesOnAndIsNoClick() {
		Start(device: "phone");
		MouseTo(Vector3.zero);
		Mouse(true);
		for (int i = 0; i < 3; i++) {
			Input.mousePosition -= new Vector3(100, 0);
			Engine.Step();
		}
		float dragged = CameraX;
		// Three 100-pixel drags to the left move the camera between 2.5 and 3.5 units.
		Assert.InRange(dragged, 2.5f, 3.5f);
		Mouse(false);
		Seconds(0.2f);
		Assert.True(CameraX > dragged);
		Seconds(5);
		Assert.Equal(12, CameraX);
		// After release the camera keeps sliding and within five seconds rests at x 12, the right
		// edge, with no level entered.
		Assert.Equal("LevelSelect", Scene);
	}

	[Fact]
	public void PoppingAnimationFollowsClearStateAndSparesTransitions() {
		Start();
		LevelButton button = Button(0);
		button.PlayPoppingAnimation();
		Assert.True(AnimatorIn(button.gameObject, "UnlockedEnter"));
		FieldsData.playerData.SetLevelAsClear(0);
		button.PlayPoppingAnimation();
		Assert.True(AnimatorIn(button.gameObject, "ClearEnter"));
		button.GetComponent<Animator>().Play("Unlocked_Clear");
		button.PlayPoppingAnimation();
		// Popping plays UnlockedEnter before the level is clear and ClearEnter after, but leaves a
		// button in the Unlocked_Clear transition alone.
		Assert.True(AnimatorIn(button.gameObject, "Unlocked_Clear"));
	}

	[Fact]
	public void DuckStartsIdleOnWaterOnEachEnable() {
		Start("Level");
		GameObject duck = GameObject.Find("Duck");
		Assert.True(AnimatorIn(duck, "IdleWater"));
		duck.GetComponent<Animator>().Play("Walk");
		duck.SetActive(false);
		duck.SetActive(true);
		// Re-enabling resets the duck to IdleWater after another state was played.
		Assert.True(AnimatorIn(duck, "IdleWater"));
	}

	[Fact]
	public void ButtonNumbersShowLevelPlusOne() {
		Start();
		LevelButton button = Button(22);
		button.UpdateNumbers();
		Assert.Equal(2, button.transform.childCount);
		Transform ones = button.transform.Find("ones"), tens = button.transform.Find("tens");
		Assert.Equal("3", ones.GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal("2", tens.GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal(new Vector3(8.2f, 0, 0), ones.position);
		// Button 22 shows 23 with two digit children, ones 0.2 right and tens 0.2 left of x 8;
		// button 0 shows 1 with a single child.
		Assert.Equal(new Vector3(7.8f, 0, 0), tens.position);
		Button(0).UpdateNumbers();
		Assert.Equal(1, Button(0).transform.childCount);
	}
}
