/*
 * Builds the build-mode toolbar at startup: one button per TileType in a horizontal row and one
 * per Character.CharacterType in a vertical column, each under its own copy of Canvas_Buttons. A
 * click calls the matching BuildController setter. BuildController's cbBuildModeChanged callback
 * repaints the buttons so the active choice is tinted PressedButtonColor. The two dictionaries map
 * each enum value to its button for that repaint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	public GameObject uiButtonObject;
	public GameObject Canvas_Buttons;

	public Dictionary<TileType, GameObject> tileTypeGameObjectMap;
	public Dictionary<Character.CharacterType, GameObject> characterTypeGameObjectMap;
	BuildController buildController;

	public Color PressedButtonColor = Color.red;
	
	void Start () {
		buildController = FindObjectOfType<BuildController>();
		buildController.cbBuildModeChanged += UpdatePressedButton;
		// CreateButtons must come before the first UpdatePressedButton, which reads both
		// dictionaries.
		CreateButtons();
		UpdatePressedButton();
	}

	private void OnDestroy() {
		buildController.cbBuildModeChanged -= UpdatePressedButton;
	}

	private void UpdatePressedButton() {
		foreach (TileType t in tileTypeGameObjectMap.Keys) {
			// A tile button is tinted only when its type is selected and the mode is ground, so in
			// character mode every tile button is white; the same rule applies in reverse to
			// character buttons.
			if (t == buildController.tileType && buildController.buildMode == BuildController.BuildMode.ground) {
				tileTypeGameObjectMap[t].GetComponent<Image>().color = PressedButtonColor;
			}
			else {
				tileTypeGameObjectMap[t].GetComponent<Image>().color = Color.white;
			}
		}

		foreach (Character.CharacterType c in characterTypeGameObjectMap.Keys) {
			if (c == buildController.characterType && buildController.buildMode == BuildController.BuildMode.character) {
				characterTypeGameObjectMap[c].GetComponent<Image>().color = PressedButtonColor;
			}
			else {
				characterTypeGameObjectMap[c].GetComponent<Image>().color = Color.white;
			}
		}
	}

	void CreateButtons () {
		tileTypeGameObjectMap = new Dictionary<TileType, GameObject>();

		#region BUILD MODE(TILE)
		GameObject TileButtonsCanvas;
		Array tilesArray;

		TileButtonsCanvas = Instantiate(Canvas_Buttons, gameObject.transform);
		TileButtonsCanvas.name = "Tile_Buttons_Canvas";

		tilesArray = Enum.GetValues(typeof(TileType));

		var hlg = TileButtonsCanvas.AddComponent<HorizontalLayoutGroup>();
		hlg.spacing = 4f;
		hlg.childAlignment = TextAnchor.LowerCenter;
		hlg.padding = new RectOffset(10, 10, 10, 10);
		hlg.childForceExpandHeight = false;
		hlg.childForceExpandWidth = false;
		// With child control and force-expand off, buttons keep the prefab's own size; the row
		// sits at the bottom centre.
		hlg.childControlWidth = false;
		hlg.childControlHeight = false;

		foreach (TileType t in tilesArray) {
			GameObject button = Instantiate(uiButtonObject, TileButtonsCanvas.transform);
			button.name = t.ToString();

			button.GetComponent<Image>().sprite = FindObjectOfType<ImagesHandler>().GetTileImageByType(t);
		
			// Each loop pass has its own t, so every listener keeps the tile type of its own
			// button.
			button.GetComponent<Button>().onClick.AddListener(() => { buildController.SetMode_BuildGround(t); });
			tileTypeGameObjectMap.Add(t, button);
		}
		#endregion

		#region BUILD MODE(CHARACTER)
		characterTypeGameObjectMap	= new Dictionary<Character.CharacterType, GameObject>();
		GameObject CharacterButtonsCanvas = Instantiate(Canvas_Buttons, gameObject.transform);
		CharacterButtonsCanvas.name = "Animal_Buttons_Canvas";

		Array charactersArray = Enum.GetValues(typeof(Character.CharacterType));

		var vlg = CharacterButtonsCanvas.AddComponent<VerticalLayoutGroup>();
		// Character buttons stack along the middle of the right edge.
		vlg.childAlignment = TextAnchor.MiddleRight;
		vlg.padding = new RectOffset(10, 10, 10, 10);
		vlg.childForceExpandHeight = false;
		vlg.childForceExpandWidth = false;
		vlg.childControlWidth = false;
		vlg.childControlHeight = false;

		foreach (Character.CharacterType t in charactersArray) {
			GameObject button = Instantiate(uiButtonObject, CharacterButtonsCanvas.transform);
			button.name = t.ToString();

			button.GetComponent<Image>().sprite = FindObjectOfType<ImagesHandler>().GetCharacterImageByType(t);
		
			button.GetComponent<Button>().onClick.AddListener(() => { buildController.SetMode_BuildCharacter(t); });
			characterTypeGameObjectMap.Add(t, button);
		}
		#endregion
	}
		
}
