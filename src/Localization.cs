using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton with the current scene's text mappings and the chosen language.
/// </summary>
public class Localization : MonoBehaviour {

	public static Localization instance = null;
	public static string currentLanguage = "english";

	public Dictionary<string, string> textMap = new Dictionary<string, string>();

	void Awake () {
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}
