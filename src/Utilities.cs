/*
 * Static helpers for fitting the main camera to a grid, collecting components through a hierarchy,
 * a random roll, toggling selection markers in menus, and choosing a CanvasScaler match value by
 * screen shape.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Utilities{

	public static void AdjustOrthographicCamera(Grid grid){
		if (grid == null)
			return;

		// Orthographic size is half the view height, so the code takes the larger of the grid
		// height and the height needed to show the full width, then adds half a tile; e.g. a 10 by
		// 10 grid at aspect 1.6 gives 10, so size 5.5. Width / 2 - 0.5 is the midpoint of
		// positions 0 through Width - 1.
		float height = grid.Width / Camera.main.aspect > grid.Height ? grid.Width / Camera.main.aspect : grid.Height;

		Camera.main.orthographicSize = height / 2 + 0.5f;
		Camera.main.transform.position = new Vector3(grid.Width / 2f - 0.5f, grid.Height / 2f - 0.5f, -10);
	}
	public static void AdjustOrthographicCameraForEditor(Grid grid){
		if (grid == null)
			return;

		float width = grid.Width > grid.Height ? grid.Width : grid.Height;
		
		Camera.main.orthographicSize = width / 2 + 2f;
		Camera.main.transform.position = new Vector3(grid.Width / 2f - 0.5f, grid.Height / 2f - 0.5f, -10);
	}

	/// <summary>
	/// Searches depth-first, parent before children, and appends to the caller's list without
	/// clearing it.
	/// </summary>
	public static void GetAllComponentsInObject<T>(GameObject obj, List<T> componentList) {
		T component = obj.GetComponent<T>();
		if (component != null)
			componentList.Add(component);

		for (int i = 0; i < obj.transform.childCount; i++) {
			GetAllComponentsInObject<T>(obj.transform.GetChild(i).gameObject, componentList);
		}
	}

	public static bool RollDie(float chance) {
        float roll = UnityEngine.Random.Range(0f, 1f);

        // Random.Range with floats includes both ends, so a chance of 1 always succeeds and a
        // negative chance never does.
        if (roll <= chance) {
            return true;
        }
        else {
            return false;
        }
	}

	public static void SetSelectedText(Dictionary<GameObject, GameObject> map, GameObject obj, bool isSelected) {
		foreach (var v in map.Values) {
			v.SetActive(false);
			if (v.transform.parent.name.Contains("Text") == true && !v.name.Contains("Arrow")) {
				v.transform.parent.Find("Text").GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
			}
		}

		if (map.ContainsKey(obj)) {
			map[obj].SetActive(isSelected);
			if (map[obj].transform.parent.name.Contains("Text") == true && !map[obj].name.Contains("Arrow")) {
				map[obj].transform.parent.Find("Text").GetComponent<RectTransform>().offsetMin = new Vector2(70f, 0f);
			}
		}
	}

	public static void ScaleCanvasAccordingToResolution (Orientation orientation,
		GameObject canvas,
		float lowLandscape,
		float lowPortrait,
		float middleLandscape,
		float middlePortrait,
		float highLandscape,
		float highPortrait) {

		if (DeviceChange.device == Device.PC) return;
		if (canvas == null) return;
		CanvasScaler canvasScaler = canvas.GetComponent<CanvasScaler>();
		if (canvasScaler == null) return;

		float aspectRatio = orientation == Orientation.Landscape ?
			(float)Screen.width / Screen.height :
			(float)Screen.height / Screen.width;

		// The ratio is long side over short side for the given orientation; e.g. 1080 by 2340 in
		// portrait gives 2.17 and the high value, while 1920 by 1080 in landscape gives 1.78 and
		// the middle value.
		if (aspectRatio > 2f) {

			if (orientation == Orientation.Landscape)
				canvasScaler.matchWidthOrHeight = highLandscape;
			else
				canvasScaler.matchWidthOrHeight = highPortrait;
		} else if (aspectRatio > 1.55f) {

			if (orientation == Orientation.Landscape)
				canvasScaler.matchWidthOrHeight = middleLandscape;
			else
				canvasScaler.matchWidthOrHeight = middlePortrait;
		} else {

			if (orientation == Orientation.Landscape)
				canvasScaler.matchWidthOrHeight = lowLandscape;
			else
				canvasScaler.matchWidthOrHeight = lowPortrait;
		}

	}
}   
