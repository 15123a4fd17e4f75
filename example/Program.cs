/*
 * Runs the game from the console. The arguments pick the starting scene and the device, a save
 * folder is set beside the binary, and one frame is stepped before the first status line. Each
 * input line becomes a key press, a pointer change, a button click, a screen rotation or a frame
 * wait. The engine then steps that many frames, and Status prints the scene, level, cursor,
 * camera, music, key flag and editor build mode.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts the game as its host would: dotnet run --project example -- [scene] [pc|phone|tablet],
// then reads commands, one per line, and prints the state after each.
string scene = args.Length > 0 ? args[0] : "LevelSelect";
string device = args.Length > 1 ? args[1] : "pc";
Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
Directory.CreateDirectory(Application.persistentDataPath);
Scenes.Start(scene, device);
Engine.Step();
Status();

string line;
while ((line = Console.ReadLine()) != null) {
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Blank lines step no frame and print nothing.
	if (word.Length == 0)
		continue;
	int frames = 1;
	switch (word[0]) {
		case "left": Input.PressKey(KeyCode.LeftArrow); break;
		case "right": Input.PressKey(KeyCode.RightArrow); break;
		case "up": Input.PressKey(KeyCode.UpArrow); break;
		case "down": Input.PressKey(KeyCode.DownArrow); break;
		case "space": Input.PressKey(KeyCode.Space); break;
		// Hover is seen on the frame after the move, as in the engine.
		case "mouse": Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2])); frames = 2; break;
		case "press": Input.SetMouseButton(true); break;
		case "release": Input.SetMouseButton(false); break;
		case "click":
			// GameObject.Find matches only live objects, so an inactive object or a prefab with
			// this name is never clicked. onClick is invoked directly, with no pointer routing.
			GameObject target = word.Length > 1 ? GameObject.Find(word[1]) : null;
			if (target == null || target.GetComponent<Button>() == null) {
				Console.WriteLine("no button named " + (word.Length > 1 ? word[1] : "(none)"));
				continue;
			}
			target.GetComponent<Button>().onClick.Invoke();
			break;
		// On phone or tablet, DeviceChange sees the swapped size on the next frame and raises
		// cbOrientationChanged; for example, 1080x2340 portrait becomes 2340x1080 landscape. On pc
		// nothing fires.
		case "rotate": (Screen.width, Screen.height) = (Screen.height, Screen.width); break;
		case "wait": frames = int.Parse(word[1]); break;
		case "quit": return;
		default:
			Console.WriteLine("commands: left right up down space, mouse X Y, press, release, click NAME, rotate, wait N, quit");
			continue;
	}
	Engine.Step(frames);
	Status();
}

static void Status() {
	Camera cam = Camera.main;
	// Instantiate appends (Clone) to copies, so this matches the marker made from the Cursor
	// prefab, not the object named Cursor.
	GameObject cursor = GameObject.Find("Cursor(Clone)");
	string music = "none";
	SoundController sc = SoundController.instance;
	if (sc != null) {
		AudioClip[] musicClips = { sc.mapClip, sc.menuClip, sc.endingClip, sc.levelClipSummer, sc.levelClipWinter, sc.levelClipAutumn, sc.levelClipSpring };
		// Only the seven music clips count, so a sound effect that is playing is not reported as
		// music.
		AudioSource playing = sc.gameObject.GetComponents<AudioSource>().FirstOrDefault(a => a.isPlaying && musicClips.Contains(a.clip));
		if (playing != null)
			music = playing.clip.name + " " + playing.volume.ToString("0.00");
	}
	string status = "scene=" + SceneManager.GetActiveScene().name
		+ " level=" + (FieldsData.playerData == null ? "-" : FieldsData.playerData.lastButtonNumber.ToString())
		+ " cursor=" + (cursor == null ? "-" : cursor.transform.position.ToString())
		+ " camera=" + (cam == null ? "-" : cam.transform.position + " size " + cam.orthographicSize.ToString("0.##"))
		+ " music=" + music
		+ " keys=" + (GameController.keysActive ? "on" : "off");
	BuildController build = UnityEngine.Object.FindObjectOfType<BuildController>();
	if (build != null)
		status += " build=" + build.buildMode + " " + (build.buildMode == BuildController.BuildMode.ground ? build.tileType.ToString() : build.characterType.ToString());
	Console.WriteLine(status);
}
