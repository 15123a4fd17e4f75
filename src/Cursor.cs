/*
 * Keeps one selected level button on a grid built from the scene's button positions and shows a
 * cursor object on it. On PC, direction events move the selection and the space event enters its
 * level. Each selection change stores the level number in player data, can ask CameraMovement to
 * glide there, and fires cbCursorMoved. Start must run CreateGrid before placing the cursor,
 * because CreateGrid chooses selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cursor : MonoBehaviour {

	public GameObject cursorPrefab;
	GameObject cursor;
	LevelButton selected;

	Vector3 lastMousePos;
	public static bool mouseMoved;
	public static bool developerAccess = false;

	LevelButton[,] buttonsGrid;
	CameraMovement cameraMovement;

	private void Start() {
		if (DeviceChange.device == Device.PC) {
			EventsHandler.cbMoveToDirectionRequested += MoveCursor;
			EventsHandler.cbSpacePressed += EnterLevel;
		}

		cameraMovement = FindObjectOfType<CameraMovement>();

		buttonsGrid = CreateGrid();

		cursor = CreateCursor();

		Vector3 pos = selected.gameObject.transform.position;

		if (DeviceChange.device != Device.PC) {
			cursor.SetActive(false);
		}

		Transform t = Camera.main.transform;

		// The camera jumps straight to the selected button's x at y 0 so the map opens on it, and
		// keeps its own z.
		pos.y = 0;
		pos.z = t.position.z;
		t.position = pos;

		MoveCursorObject(true);
	}

	private void OnDestroy() {
		if (DeviceChange.device == Device.PC) {
			EventsHandler.cbMoveToDirectionRequested -= MoveCursor;
			EventsHandler.cbSpacePressed -= EnterLevel;
		}
	}

	private void Update() {
		// mouseMoved is true only in frames where the pointer changed position, so hover selection
		// ignores buttons sliding under a still pointer.
		if (Input.mousePosition != lastMousePos) {
			mouseMoved = true;
		}
		else {
			mouseMoved = false;
		}
		lastMousePos = Input.mousePosition;
	}

	GameObject CreateCursor() {

		return Instantiate(cursorPrefab);
	}

	/// <summary>
	/// Each distinct rounded x and y becomes a column or row, indexed by its sorted rank; e.g.
	/// buttons at x 0, 3, 7 and y -2, 0 give a 3 by 2 grid, and the button at (3, -2) lands in cell
	/// (1, 0). Cells with no button stay null. At least one button must exist.
	/// </summary>
	LevelButton[,] CreateGrid() { 

		LevelButton[] buttons = FindObjectsOfType<LevelButton>();

		List<int> xs = new List<int>();
		List<int> ys = new List<int>();

		foreach(var button in buttons) {
			int x = Mathf.RoundToInt(button.gameObject.transform.position.x);
			int y = Mathf.RoundToInt(button.gameObject.transform.position.y);

			if (!xs.Contains(x)) {
				xs.Add(x);
			}
			if (!ys.Contains(y)) {
				ys.Add(y);
			}
		}

		xs.Sort();
		ys.Sort();

		LevelButton[,] grid = new LevelButton[xs.Count, ys.Count];

		foreach(var button in buttons) {
			int x = Mathf.RoundToInt(button.gameObject.transform.position.x);
			int y = Mathf.RoundToInt(button.gameObject.transform.position.y);

			button.grid_x = xs.IndexOf(x);
			button.grid_y = ys.IndexOf(y);
			grid[button.grid_x, button.grid_y] = button;

			if (FieldsData.playerData != null && button.levelNumber == FieldsData.playerData.lastButtonNumber) {
				selected = button;
			}
		}

		if (selected == null)
			selected = buttons[0];

		return grid;
	}
	
	public void MoveCursor(Direction dir) {
		if ((GameController.keysActive == false || ((HUD.hudMode != HUD.HUDMode.Hidden) && (HUD.hudMode != HUD.HUDMode.Default))))
			return;

		int x_dif = 0;
		int y_dif = 0;

		switch (dir) {
			case Direction.left:
				x_dif = -1;
				break;
			case Direction.right:
				x_dif = 1;
				break;
			case Direction.down:
				y_dif = -1;
				break;
			case Direction.up:
				y_dif = 1;
				break;
		}

		int to_x = selected.grid_x + x_dif;
		int to_y = selected.grid_y + y_dif;

		// A step off the grid is dropped. A step into an empty cell passes null, which
		// SetSelectedButton ignores.
		if (to_x >= buttonsGrid.GetLength(0) || to_x < 0 || to_y >= buttonsGrid.GetLength(1) || to_y < 0)
			return;

		SetSelectedButton(buttonsGrid[to_x, to_y]);
	}

	public void SetSelectedButton(LevelButton button, bool moveCamera = true) {
		if (button == null || selected == button)
			return;

		selected = button;
		MoveCursorObject(moveCamera);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCursorMoved);
	}

	void MoveCursorObject(bool moveCamera = true) {
		FieldsData.playerData.lastButtonNumber = selected.levelNumber;

		Vector3 newPos = selected.gameObject.transform.position;
		cursor.transform.position = newPos;

		if (moveCamera)
			cameraMovement.MoveCamera(newPos);
	}

	public void EnterLevel(HUD.HUDMode hudMode) {
		if ((GameController.keysActive == false || ((hudMode != HUD.HUDMode.Hidden) && (hudMode != HUD.HUDMode.Default))))
			return;

		if (!FieldsData.instance.IsLevelUnlocked(selected.levelNumber) && !developerAccess)
			return;

		selected.PlayPoppingAnimation();

		EventsHandler.Invoke_cbLevelButtonClicked(selected);
	}
}
