// Stand-in for Unity's UI, event system and scene manager (not Unity's code), with the members the
// game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public Material material = new Material();
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent {
			Action listeners;
			public void AddListener(Action call) => listeners += call;
			public void Invoke() => listeners?.Invoke();
		}
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class CanvasScaler : Behaviour {
		public float matchWidthOrHeight;
	}

	public class HorizontalOrVerticalLayoutGroup : Behaviour {
		public float spacing;
		public TextAnchor childAlignment;
		public RectOffset padding;
		public bool childForceExpandHeight;
		public bool childForceExpandWidth;
		public bool childControlWidth;
		public bool childControlHeight;
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup {}
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup {}
}

namespace UnityEngine {
	public enum TextAnchor { LowerCenter, MiddleRight }

	public class RectOffset {
		public int left, right, top, bottom;
		public RectOffset(int left, int right, int top, int bottom) {
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour {
		/// <summary>Set by the host when the pointer is over a UI element.</summary>
		public static bool pointerOverGameObject;
		public static EventSystem current => Array.Find(FindObjectsOfType<EventSystem>(), e => e.enabled);
		/// <summary>
		/// Reads one host-set flag instead of raycasting the UI.
		/// </summary>
		public bool IsPointerOverGameObject() => pointerOverGameObject;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

		/// <summary>Unloads every object not kept, then has the host build the named scene.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) {
			// Loads inside this call, unlike Unity, which loads the scene over later frames.
			Engine.Load(sceneName);
			return new AsyncOperation();
		}
	}
}
