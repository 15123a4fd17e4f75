using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum Season { Summer, Autumn, Winter, Spring }

/// <summary>
/// One level: its season and its grid as XML (Grid's IXmlSerializable form).
/// </summary>
[System.Serializable]
public class Field {
	public Season season;
	public string gridXml;
}

/// <summary>
/// Persistent singleton holding the levels and the player's progress, which it loads at start and
/// saves on every change.
/// </summary>
public class FieldsData : MonoBehaviour {

	public static FieldsData instance = null;
	public static PlayerData playerData;

	public List<Field> fieldList;
	public string saveFileName = "playerData.json";

	void Awake () {
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		LoadPlayerData();
		EventsHandler.cbPlayerDataUpdated += SavePlayerData;
	}

	void OnDestroy () {
		EventsHandler.cbPlayerDataUpdated -= SavePlayerData;
	}

	string SavePath {
		get { return Path.Combine(Application.persistentDataPath, saveFileName); }
	}

	void LoadPlayerData() {
		if (File.Exists(SavePath))
			playerData = JsonUtility.FromJson<PlayerData>(File.ReadAllText(SavePath));
		else
			playerData = new PlayerData();
	}

	void SavePlayerData(PlayerData data) {
		File.WriteAllText(SavePath, JsonUtility.ToJson(data));
	}

	/// <summary>
	/// A level is unlocked when every level its map button requires is cleared.
	/// </summary>
	public bool IsLevelUnlocked(int levelNumber) {
		foreach (LevelButton button in FindObjectsOfType<LevelButton>()) {
			if (button.levelNumber != levelNumber)
				continue;

			foreach (int required in button.levelsRequired) {
				if (!playerData.IsLevelCleared(required))
					return false;
			}
			return true;
		}
		return false;
	}
}
