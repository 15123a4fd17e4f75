// Stand-in for the Unity engine (not Unity's code): values, time, input, screen, camera, audio,
// animator, JSON and the Social API, with the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	/// <summary>
	/// Equality, == included, is exact per component here, unlike Unity, where == also counts
	/// vectors within about 1e-5 of each other as equal.
	/// </summary>
	public record struct Vector2(float x, float y) {
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public record struct Vector3(float x, float y, float z) {
		public Vector3(float x, float y) : this(x, y, 0) {}
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Normalize(Vector3 v) => v.magnitude > 1e-5f ? v * (1 / v.magnitude) : zero;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public record struct Color(float r, float g, float b, float a) {
		public static Color red => new Color(1, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
	}

	public record struct Color32(byte r, byte g, byte b, byte a);

	public struct Rect {
		public float width;
	}

	public struct Resolution {
		public int width;
		public int height;
	}

	public static class Mathf {
		public static int Abs(int v) => Math.Abs(v);
		public static float Abs(float v) => Math.Abs(v);
		public static int RoundToInt(float v) => (int)Math.Round(v);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Sign(float v) => v >= 0 ? 1 : -1;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// The maximum is never returned here, since NextDouble stays below 1, unlike Unity, whose
		/// float Range can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		/// <summary>
		/// A fixed 1/60 s that the host may overwrite, unlike Unity, where it is the measured frame
		/// time and read-only.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public static class Application {
		public static bool isMobilePlatform;
		public static string persistentDataPath;
		public static bool isPlaying => true;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("error: " + message);
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft, AutoRotation }

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;
		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow }

	/// <summary>The host sets the pointer, mouse button 0 and the keys pressed this frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>
		/// Only button 0 ever reads as pressed, unlike Unity, which also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		public static void SetMouseButton(bool pressed) {
			if (held == pressed)
				return;
			held = down = pressed;
			up = !pressed;
		}
		public static void PressKey(KeyCode key) => keys.Add(key);
		internal static void EndFrame() {
			down = up = false;
			keys.Clear();
		}
		internal static void Reset() {
			EndFrame();
			held = false;
			mousePosition = Vector3.zero;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		/// <summary>
		/// Takes the first enabled camera whatever its tag, unlike Unity, which looks for the
		/// MainCamera tag.
		/// </summary>
		public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.enabled);
		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public class BoxCollider : Component {}

	public class RectTransform : Component {
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		public Rect rect;
	}

	public class Sprite : Object {}

	/// <summary>A named placeholder for a sound.</summary>
	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Debug.Log("play " + (clip is null ? "(no clip)" : clip.name));
		}
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName(string name) => state == name;
	}

	public class Animator : Behaviour {
		string state;
		/// <summary>
		/// The state changes at once, so state info sees it in the same frame, unlike Unity, which
		/// applies Play on its next update.
		/// </summary>
		public void Play(string stateName) => state = stateName;
		public void PlayInFixedTime(string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
	}

	/// <summary>JSON over public and [SerializeField] instance fields, as Unity serializes them.</summary>
	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
		};

		static void UnityFields(JsonTypeInfo info) {
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			info.Properties.Clear();
			foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.IsPublic || f.IsDefined(typeof(SerializeField))) {
					JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
					p.Get = f.GetValue;
					p.Set = f.SetValue;
					info.Properties.Add(p);
				}
		}

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
			Active.ReportProgress(achievementID, progress, callback);
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	/// <summary>Only so that the namespace the game imports exists; nothing is called on it.</summary>
	public class GameCenterPlatform {}
}
