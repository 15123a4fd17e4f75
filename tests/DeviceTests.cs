/*
 * Checks how the game adapts to device and screen, plus some shared utilities. The covered cases
 * are settings applied per device, device and orientation detection with the camera size that
 * follows it, and canvas scaling by aspect ratio. The rest cover depth-first component gathering,
 * the die roll, and the marker and indent of a selected menu option. Device cases begin with
 * Start, optionally naming a device, and a screen change takes effect after one Engine.Step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class DeviceTests {
	[Fact]
	public void SettingsDefaultFromScreenAndApplyPerDevice() {
		Start();
		SettingsConfiguration settings = new SettingsConfiguration();
		// A new settings object takes the current screen's size, here 1280 by 720.
		Assert.Equal(1280, settings.resolution_width);
		Assert.Equal(720, settings.resolution_height);
		settings.language = "polish";
		settings.musicVolume = 0.4f;
		settings.soundOn = false;
		settings.resolution_width = 1920;
		settings.resolution_height = 1080;
		settings.orientation = ScreenOrientation.Portrait;
		settings.InvokeSettings();
		Assert.Equal("polish", Localization.currentLanguage);
		Assert.Equal(0.4f, SoundController.instance.Volume_music);
		Assert.Equal(1920, Screen.width);
		Assert.True(SoundController.instance.sound_on);
		// On PC the language, music volume and resolution apply, but sound stays on and the
		// orientation stays automatic.
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);

		Start(device: "phone");
		settings.musicOn = false;
		settings.InvokeSettings();
		Assert.False(SoundController.instance.sound_on);
		Assert.False(SoundController.instance.music_on);
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		// On phone the same object, now with music off too, turns both switches off and locks
		// portrait, yet music volume stays 1 and width is 1080, not 1920.
		Assert.Equal(1, SoundController.instance.Volume_music);
		Assert.Equal(1080, Screen.width);
		// Screen.orientation is static, so it is put back to keep portrait from leaking into later
		// tests.
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	[Fact]
	public void DeviceAndOrientationFollowTheScreen() {
		Start(device: "phone");
		Assert.Equal(Device.Phone, DeviceChange.device);
		Assert.Equal(Orientation.Portrait, DeviceChange.currentOrientation);
		Assert.Equal(12, Camera.main.orthographicSize);
		(Screen.width, Screen.height) = (Screen.height, Screen.width);
		Engine.Step();
		Assert.Equal(Orientation.Landscape, DeviceChange.currentOrientation);
		// A portrait phone uses camera size 12; swapping width and height and stepping once gives
		// landscape at 9.4.
		Assert.Equal(9.4f, Camera.main.orthographicSize);

		Start(device: "tablet");
		Assert.Equal(Device.Tablet, DeviceChange.device);

		Start();
		Assert.Equal(Device.PC, DeviceChange.device);
		(Screen.width, Screen.height) = (Screen.height, Screen.width);
		Engine.Step();
		Assert.Equal(Orientation.Landscape, DeviceChange.currentOrientation);
		// On PC a tall screen still counts as landscape and the camera keeps size 5.
		Assert.Equal(5, Camera.main.orthographicSize);
	}

	[Fact]
	public void CanvasScalesByAspectClassOnMobileOnly() {
		Start(device: "phone");
		GameObject canvas = new GameObject("Canvas");
		CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
		float Scale(int width, int height, Orientation orientation) {
			(Screen.width, Screen.height) = (width, height);
			// Six candidate values are passed and one is picked by orientation and aspect ratio.
			Utilities.ScaleCanvasAccordingToResolution(orientation, canvas, 1, 2, 3, 4, 5, 6);
			return scaler.matchWidthOrHeight;
		}
		// 2340/1080 ≈ 2.17 portrait gives the sixth value; 2160/1080 = 2 landscape the third;
		// 1920/1080 ≈ 1.78 portrait the fourth; 1024/768 ≈ 1.33 landscape the first.
		Assert.Equal(6, Scale(1080, 2340, Orientation.Portrait));
		Assert.Equal(3, Scale(2160, 1080, Orientation.Landscape));
		Assert.Equal(4, Scale(1080, 1920, Orientation.Portrait));
		Assert.Equal(1, Scale(1024, 768, Orientation.Landscape));
		DeviceChange.device = Device.PC;
		// On PC the first value is used even for a 2340 by 1080 screen.
		Assert.Equal(1, Scale(2340, 1080, Orientation.Landscape));
	}

	[Fact]
	public void ComponentsAreGatheredDepthFirstIncludingInactive() {
		Start();
		GameObject root = new GameObject("root"), a = new GameObject("a"), a1 = new GameObject("a1"), b = new GameObject("b");
		a.transform.parent = root.transform;
		a1.transform.parent = a.transform;
		b.transform.parent = root.transform;
		a.SetActive(false);
		foreach (GameObject go in new[] { root, a1, b })
			go.AddComponent<BoxCollider>();
		// The leading null shows results are appended to the list, not replacing it.
		List<BoxCollider> found = new List<BoxCollider> { null };
		Utilities.GetAllComponentsInObject(root, found);
		// Depth-first order root, a1, b, and a1 is found although its parent a is inactive.
		Assert.Equal(new[] { null, root, a1, b }, found.ConvertAll(c => c == null ? null : c.gameObject));
	}

	[Fact]
	public void RollDieAlwaysAtOneNeverBelowZero() {
		for (int i = 0; i < 200; i++) {
			// A chance of 1 must succeed and one just below 0 must fail, 200 times each.
			Assert.True(Utilities.RollDie(1));
			Assert.False(Utilities.RollDie(-0.01f));
		}
	}

	[Fact]
	public void SelectedTextShowsOneMarkerAndIndentsItsText() {
		Start();
		var map = new Dictionary<GameObject, GameObject>();
		RectTransform[] texts = new RectTransform[3];
		for (int i = 0; i < 3; i++) {
			// The third option's marker is named Arrow, the others Marker.
			GameObject option = new GameObject("OptionText"), text = new GameObject("Text"), marker = new GameObject(i == 2 ? "Arrow" : "Marker");
			text.transform.parent = marker.transform.parent = option.transform;
			texts[i] = text.AddComponent<RectTransform>();
			texts[i].offsetMin = new Vector2(70, 0);
			map[option] = marker;
		}
		GameObject[] options = new List<GameObject>(map.Keys).ToArray();
		Utilities.SetSelectedText(map, options[1], true);
		// Only the selected option's marker is active.
		Assert.Equal(new[] { false, true, false }, new[] { map[options[0]].activeSelf, map[options[1]].activeSelf, map[options[2]].activeSelf });
		Assert.Equal(new Vector2(0, 0), texts[0].offsetMin);
		Assert.Equal(new Vector2(70, 0), texts[1].offsetMin);
		// The selected text keeps its 70-pixel indent and the first drops to 0, but the Arrow
		// option's text keeps 70 even while unselected.
		Assert.Equal(new Vector2(70, 0), texts[2].offsetMin);
		Utilities.SetSelectedText(map, options[2], true);
		Assert.True(map[options[2]].activeSelf);
		Assert.Equal(new Vector2(0, 0), texts[1].offsetMin);
		Assert.Equal(new Vector2(70, 0), texts[2].offsetMin);
	}
}
