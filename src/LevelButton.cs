/*
 * Handles mouse input on a level-map button. On mobile a press selects it without moving the
 * camera. On desktop, hovering after real pointer movement selects it. A release enters the level
 * unless it ended a drag or the level is locked. All three are blocked while the pointer is over
 * UI, in pause, settings or instructions modes, or while keys are inactive. In the editor, changes
 * refresh the number display through LevelsLoader.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[DisallowMultipleComponent]
[RequireComponent(typeof(BoxCollider))]
public class LevelButton : MonoBehaviour {

	public int levelNumber;
    public Season season;
	public int[] levelsRequired;
	public Vector2 onesOffset;
	public Vector2 tensOffset;

	GameObject ones;
	GameObject tens;

	public int grid_x;
	public int grid_y;
	public AnimalDirection[] animalDirections;

	Cursor cursor;
	bool isMobile;

	void Start () {
		cursor = FindObjectOfType<Cursor>();
		isMobile = Application.isMobilePlatform;
	}

	private void OnMouseUp() {
		if (!IsInteractable())
			return;

		if (CameraMovement.isDragging)
			return;

		if (!FieldsData.instance.IsLevelUnlocked(levelNumber) && !Cursor.developerAccess)
			return;

		PlayPoppingAnimation();
		EventsHandler.Invoke_cbLevelButtonClicked(this);
	}

	private void OnMouseDown() {
		if (!IsInteractable())
			return;

		if (!isMobile)
			return;

		cursor.SetSelectedButton(this, false);
	}

	private void OnMouseOver() {
		if (!IsInteractable())
			return;

		if (isMobile || !Cursor.mouseMoved)
			return;

		cursor.SetSelectedButton(this, false);
	}

	void OnValidate() {

		if (Application.isPlaying)
			return;

		UpdateNumbers();
	}

	public void UpdateNumbers() {
		LevelsLoader levelsLoader = FindObjectOfType<LevelsLoader>();

		if (levelsLoader == null)
			return;

		levelsLoader.AttachNumbersToButton_Editor(this);
	}

	public void PlayPoppingAnimation() {
		Animator animator = this.GetComponent<Animator>();
		if (animator != null) {
			// Taps during the Locked_Unlocked or Unlocked_Clear states are ignored, so those
			// transitions are not replaced; otherwise the cleared or unlocked enter animation
			// plays.
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Locked_Unlocked") || animator.GetCurrentAnimatorStateInfo(0).IsName("Unlocked_Clear")) {
				return;
			}
			if (FieldsData.playerData.IsLevelCleared(levelNumber)) {
				GetComponent<Animator>().Play("ClearEnter");
			}
			else {
				GetComponent<Animator>().Play("UnlockedEnter");
			}
		}
	}

    public void PlaySound(SoundController.SFX_Type type){
        SoundController.instance.PlaySound(type);
    }

	private bool IsInteractable() {
        if ((EventSystem.current != null &&
            EventSystem.current.IsPointerOverGameObject()) ||
            HUD.hudMode == HUD.HUDMode.Pause ||
            HUD.hudMode == HUD.HUDMode.Settings ||
            HUD.hudMode == HUD.HUDMode.Instructions ||
            !GameController.keysActive) {
            return false;
        }

        return true;
	}
}

/// <summary>
/// Serializable so arrays of it can be edited in the inspector; each entry pairs coordinates with a
/// facing flag that defaults to right.
/// </summary>
[System.Serializable]
public class AnimalDirection {
	public Vector2 coords;
	public bool faceRight = true;
}
