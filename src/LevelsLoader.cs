using UnityEngine;

/// <summary>
/// Opens the level of a clicked map button, and puts the level numbers on the buttons.
/// </summary>
public class LevelsLoader : MonoBehaviour {

	/// <summary>
	/// One prefab per digit, 0 to 9.
	/// </summary>
	public GameObject[] digitPrefabs;

	void Start () {
		EventsHandler.cbLevelButtonClicked += LoadLevel;
	}

	void OnDestroy () {
		EventsHandler.cbLevelButtonClicked -= LoadLevel;
	}

	void LoadLevel(LevelButton button) {
		PlayerData.currentLevel = button.levelNumber;
		NavigationController.instance.GoToScene("Level");
	}

	/// <summary>
	/// Shows levelNumber + 1, so level 0 reads 1: the ones digit at onesOffset and, from 10 on, the
	/// tens digit at tensOffset. Digits put there before are replaced.
	/// </summary>
	public void AttachNumbersToButton_Editor(LevelButton button) {
		for (int i = button.transform.childCount - 1; i >= 0; i--) {
			GameObject child = button.transform.GetChild(i).gameObject;
			if (child.name == "ones" || child.name == "tens")
				DestroyImmediate(child);
		}

		int number = button.levelNumber + 1;
		AttachDigit(button, number % 10, "ones", button.onesOffset);
		if (number >= 10)
			AttachDigit(button, number / 10 % 10, "tens", button.tensOffset);
	}

	void AttachDigit(LevelButton button, int digit, string digitName, Vector2 offset) {
		GameObject digitObject = Instantiate(digitPrefabs[digit], button.transform);
		digitObject.name = digitName;
		digitObject.transform.position = button.transform.position + (Vector3)offset;
	}
}
