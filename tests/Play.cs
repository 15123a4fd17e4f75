/*
 * Resets the game's static state, starts a scene and drives it with key presses, mouse moves,
 * clicks and elapsed time, each followed by engine steps so the game reacts. Properties read state
 * back for assertions. Tests in this assembly run one at a time because they share this static
 * state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes from an emptied engine and plays input into them.
/// </summary>
static class Play {
	public static void Start(string scene = "LevelSelect", string device = "pc", bool keepSave = false, bool signIn = true) {
		// Clears every static delegate field on EventsHandler, so handlers subscribed by an
		// earlier test's scene do not fire in the next one.
		foreach (FieldInfo f in typeof(EventsHandler).GetFields())
			if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				f.SetValue(null, null);
		HUD.hudMode = HUD.HUDMode.Default;
		GameController.keysActive = true;
		Cursor.developerAccess = false;
		CameraMovement.isDragging = false;
		PlayerData.currentLevel = 0;
		PlayGamesPlatform.signInSucceeds = signIn;
		EventSystem.pointerOverGameObject = false;
		// A fresh temporary directory means no earlier save is read; keepSave reuses the previous
		// path so the last run's save loads.
		if (!keepSave)
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Scenes.Start(scene, device);
		Engine.Step();
	}

	public static void Key(KeyCode key) {
		Input.PressKey(key);
		Engine.Step();
	}

	/// <summary>
	/// Converts seconds to frames and adds one step to cover a partial frame; for example, 1 second
	/// at a deltaTime of 0.25 gives 4 + 1 = 5 steps.
	/// </summary>
	public static void Seconds(float seconds) => Engine.Step((int)(seconds / Time.deltaTime) + 1);

	public static void MouseTo(Vector3 world) {
		Camera cam = Camera.main;
		// An orthographic camera shows 2 * orthographicSize world units over the screen height, so
		// this is world units per pixel. The world point's offset from the camera centre is then
		// divided by it and added to the screen centre.
		float unit = 2 * cam.orthographicSize / Screen.height;
		Input.mousePosition = new Vector3(Screen.width / 2f + (world.x - cam.transform.position.x) / unit,
			Screen.height / 2f + (world.y - cam.transform.position.y) / unit);
		Engine.Step(2);
	}

	public static void Mouse(bool pressed) {
		Input.SetMouseButton(pressed);
		Engine.Step();
	}

	/// <summary>
	/// First throws if no LevelButton has that level number.
	/// </summary>
	public static LevelButton Button(int level) => UnityEngine.Object.FindObjectsOfType<LevelButton>().First(b => b.levelNumber == level);
	public static int Selected => FieldsData.playerData.lastButtonNumber;
	public static float CameraX => Camera.main.transform.position.x;
	public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	public static AudioSource[] Sources => SoundController.instance.gameObject.GetComponents<AudioSource>();

	/// <summary>The playing source whose clip's name starts with the given name, or null.</summary>
	public static AudioSource Playing(string clip) => Sources.FirstOrDefault(a => a.isPlaying && a.clip != null && a.clip.name.StartsWith(clip));

	public static bool AnimatorIn(GameObject go, string state) => go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}
