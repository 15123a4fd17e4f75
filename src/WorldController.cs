using UnityEngine;

/// <summary>
/// The level editor's grid (scene "main").
/// </summary>
public class WorldController : MonoBehaviour {

	public static WorldController Instance { get; protected set; }
	public Grid editorGrid;
	public int width = 10;
	public int height = 10;

	void Awake () {
		Instance = this;
		editorGrid = new Grid(width, height);
	}

	void Start () {
		Utilities.AdjustOrthographicCameraForEditor(editorGrid);
	}
}
