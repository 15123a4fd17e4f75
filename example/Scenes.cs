/*
 * Builds each scene in code in place of a scene file. Start resets the engine, sizes the screen
 * for the device, rebuilds the prefabs, registers one builder per scene name and asks for the
 * scene load. Each builder creates its objects through Make, which sets components up while the
 * object is inactive and then activates it, so Awake and OnEnable see configured fields. Builders
 * call Managers before anything that reads FieldsData.instance, because FieldsData's Awake sets
 * that instance. The 56 level fields are generated once and kept across later Start calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: the device the game runs on, its prefabs, and a builder per scene standing for
/// the scene files, which are not in the source.
/// </summary>
public static class Scenes {

	/// <summary>
	/// These are rebuilt on every Start because Engine.Reset destroys prefabs too.
	/// </summary>
	static GameObject fadeCanvas, cursorMarker, uiButton, buttonsCanvas;
	static GameObject[] digits;
	static List<Field> fields;

	// Map buttons: level, position, levels required.
	static readonly (int level, float x, float y, int[] required)[] buttons = {
		(0, 0, 0, new int[0]), (1, 4, 0, new int[0]), (22, 8, 0, new[] { 0, 1 }),
		(39, 12, 0, new[] { 22 }), (55, 4, 4, new int[0])
	};

	/// <summary>
	/// Empties the engine, sets the device (pc, phone or tablet) and loads the scene.
	/// </summary>
	public static void Start(string scene, string device) {
		Engine.Reset();
		// Any device name other than pc counts as mobile. DeviceChange then compares the long side
		// over the short side with 1.7: phone gives 2340/1080 ≈ 2.17, so Phone; tablet gives
		// 2048/1536 ≈ 1.33, so Tablet. An unknown name gets 1280x720, which is 1.78, so Phone.
		Application.isMobilePlatform = device != "pc";
		Screen.width = device == "phone" ? 1080 : device == "tablet" ? 1536 : 1280;
		Screen.height = device == "phone" ? 2340 : device == "tablet" ? 2048 : 720;

		fadeCanvas = Engine.Prefab("FadeCanvas");
		fadeCanvas.AddComponent<RectTransform>().rect = new Rect { width = 1080 };
		GameObject square = new GameObject("BlackSquare");
		// The square is parented so that it is copied along with the fade canvas when the canvas
		// is instantiated.
		square.transform.parent = fadeCanvas.transform;
		square.AddComponent<Image>();
		square.AddComponent<RectTransform>();
		cursorMarker = Engine.Prefab("Cursor");
		uiButton = Engine.Prefab("UIButton");
		uiButton.AddComponent<Image>();
		uiButton.AddComponent<Button>();
		buttonsCanvas = Engine.Prefab("ButtonsCanvas");
		// Each index equals its digit value, which LevelsLoader.AttachDigit relies on when it
		// indexes digitPrefabs by digit.
		digits = Enumerable.Range(0, 10).Select(d => Engine.Prefab("digit" + d)).ToArray();
		for (int d = 0; d < 10; d++)
			digits[d].AddComponent<Image>().sprite = new Sprite { name = d.ToString() };
		// One field per level from 0 to 55, where 55 is the highest map button level.
		fields = fields ?? Enumerable.Range(0, 56).Select(MakeField).ToList();

		Engine.Scene("LevelSelect", LevelSelect);
		Engine.Scene("Level", Level);
		Engine.Scene("main", Editor);
		SceneManager.LoadSceneAsync(scene);
	}

	// Levels 0 to 21 and 55 are summer, 22 to 38 winter, 39 to 54 autumn.
	static Field MakeField(int level) {
		// Width cycles from 5 to 8; for example, level 22 gives 22 % 4 = 2, so the grid is 7 by 4.
		// Tile (1,1) is water in every level.
		Grid grid = new Grid(5 + level % 4, 4);
		grid.GetTileAt(1, 1).tileType = TileType.water;
		StringWriter xml = new StringWriter();
		// XmlSerializer calls Grid.WriteXml because Grid implements IXmlSerializable;
		// GridController reads the same text back with Deserialize.
		new XmlSerializer(typeof(Grid)).Serialize(xml, grid);
		Season season = level < 22 || level == 55 ? Season.Summer : level < 39 ? Season.Winter : Season.Autumn;
		return new Field { season = season, gridXml = xml.ToString() };
	}

	/// <summary>
	/// Makes an object with its components set up before they wake, as a scene file does.
	/// </summary>
	static GameObject Make(string name, Vector3 position, Action<GameObject> setup) {
		GameObject go = new GameObject(name);
		// While inactive the object is not live, so AddComponent wakes nothing. SetActive(true)
		// then runs Awake and OnEnable for each component in the order added, after setup has set
		// their fields.
		go.SetActive(false);
		go.transform.position = position;
		setup(go);
		go.SetActive(true);
		return go;
	}

	static T Add<T>(GameObject go, Action<T> setup = null) where T : Component {
		T component = go.AddComponent<T>();
		setup?.Invoke(component);
		return component;
	}

	// The persistent managers are in every scene; the copies made by a later load remove themselves.
	static void Managers() {
		Make("DeviceChange", Vector3.zero, go => Add<DeviceChange>(go));
		Make("FieldsData", Vector3.zero, go => Add<FieldsData>(go, f => f.fieldList = fields));
		Make("Localization", Vector3.zero, go => Add<Localization>(go));
		Make("NavigationController", Vector3.zero, go => Add<NavigationController>(go, n => n.fadeOutCanvasPrefab = fadeCanvas));
		Make("SoundController", Vector3.zero, go => Add<SoundController>(go, s => {
			s.mapClip = new AudioClip("map");
			s.menuClip = new AudioClip("menu");
			s.endingClip = new AudioClip("ending");
			s.levelClipSummer = new AudioClip("level_summer");
			s.levelClipWinter = new AudioClip("level_winter");
			s.levelClipAutumn = new AudioClip("level_autumn");
			s.levelClipSpring = new AudioClip("level_spring");
			// One NamedSound per SFX_Type, each holding five clips named after the type with 1 to
			// 5 appended.
			s.soundEffects = Enum.GetValues<SoundController.SFX_Type>().Select(t => new SoundController.NamedSound {
				type = t, sounds = Enumerable.Range(1, 5).Select(i => new AudioClip(t.ToString() + i)).ToArray()
			}).ToArray();
		}));
		Make("GPGSManager", Vector3.zero, go => Add<GPGSManager>(go));
		Make("GPGSAchievements", Vector3.zero, go => Add<GPGSAchievements>(go));
	}

	static void MainCamera(bool map) {
		Make("Main Camera", new Vector3(0, 0, -10), go => {
			Add<Camera>(go);
			Add<CameraSizer>(go);
			if (map) {
				Add<CameraMovement>(go, m => {
					m.maxSpeed = 20; m.minSpeed = 2; m.acceleration = 5; m.deceleration = 3;
					m.snapDistance = 0.05f; m.edge_x_left = 0; m.edge_x_right = 12;
				});
			}
		});
	}

	static void LevelSelect() {
		MainCamera(true);
		Managers();
		Make("GameController", Vector3.zero, go => Add<GameController>(go));
		Make("EventSystem", Vector3.zero, go => Add<EventSystem>(go));
		Make("LevelsLoader", Vector3.zero, go => Add<LevelsLoader>(go, l => l.digitPrefabs = digits));
		foreach (var b in buttons) {
			GameObject button = Make("Level " + b.level, new Vector3(b.x, b.y, 0), go => {
				Add<Animator>(go);
				Add<LevelButton>(go, l => {
					l.levelNumber = b.level;
					l.levelsRequired = b.required;
					// This reads the FieldsData instance set when Managers woke it, so Managers
					// must run before the buttons are made. For example, level 22 gets Winter.
					l.season = FieldsData.instance.fieldList[b.level].season;
					l.onesOffset = new Vector2(0.2f, 0);
					l.tensOffset = new Vector2(-0.2f, 0);
				});
			});
			button.GetComponent<LevelButton>().UpdateNumbers();
		}
		Make("Cursor", Vector3.zero, go => Add<Cursor>(go, c => c.cursorPrefab = cursorMarker));
	}

	static void Level() {
		MainCamera(false);
		Managers();
		// GridController's Awake indexes fieldList by PlayerData.currentLevel, which LevelsLoader
		// sets before it loads this scene.
		Make("GridController", Vector3.zero, go => Add<GridController>(go));
		Make("Duck", new Vector3(1, 1, Constants.char_z), go => {
			Add<Animator>(go);
			Add<DuckFlipper>(go);
		});
	}

	static void Editor() {
		MainCamera(false);
		Managers();
		// Width and height are set before Awake builds the editor grid, so the grid is 8 by 6
		// instead of 10 by 10.
		Make("WorldController", Vector3.zero, go => Add<WorldController>(go, w => { w.width = 8; w.height = 6; }));
		Make("BuildController", Vector3.zero, go => Add<BuildController>(go));
		Make("ImagesHandler", Vector3.zero, go => Add<ImagesHandler>(go, h => {
			// Sprites follow enum order, because ImagesHandler's lookups index the arrays by the
			// enum value.
			h.tileSprites = Enum.GetNames<TileType>().Select(n => new Sprite { name = n }).ToArray();
			h.characterSprites = Enum.GetNames<Character.CharacterType>().Select(n => new Sprite { name = n }).ToArray();
		}));
		Make("UIController", Vector3.zero, go => Add<UIController>(go, u => {
			u.uiButtonObject = uiButton;
			u.Canvas_Buttons = buttonsCanvas;
		}));
	}
}
