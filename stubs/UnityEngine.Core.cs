// Stand-in for the Unity engine (not Unity's code): objects, components, their lifecycle by method
// name, prefabs, frames, coroutines and scene loads, driven one frame at a time by the host (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Only GameObjects can be copied here, since a component would fail the cast; Unity also
		/// clones a component's whole object.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object {
			GameObject source = (GameObject)(Object)original;
			GameObject copy = source.Copy(parent);
			copy.name = source.name + "(Clone)";
			if (copy.Live)
				copy.WakeTree();
			return (T)(Object)copy;
		}

		/// <summary>
		/// This stub destroys at once, unlike Unity, which delays Destroy until after the current
		/// frame's update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject go)
				go.DestroyTree();
			else if (obj is Component c) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}
		public static void DestroyImmediate(Object obj) => Destroy(obj);

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.all.Where(g => g.Live).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool template, kept;
		bool active = true;

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		// In the scene (not a prefab), not destroyed and active.
		internal bool Live => !destroyed && !transform.root.gameObject.template && activeInHierarchy;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.Live && g.name == name);

		/// <summary>
		/// Deactivating calls no OnDisable here, and neither does destroying, unlike Unity, which
		/// calls it in both cases.
		/// </summary>
		public void SetActive(bool value) {
			if (active == value)
				return;
			bool was = Live;
			active = value;
			if (!was && Live)
				WakeTree();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// DisallowMultipleComponent is never checked, so a second copy is added where Unity would
		/// refuse it.
		/// </summary>
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType))
					AddComponent(r.type);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (Live)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		/// <summary>
		/// This searches inactive children and the object itself even when inactive, while Unity's
		/// default skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			foreach (Component c in components)
				if (c is T found)
					return found;
			foreach (Transform child in transform.children) {
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default;
		}

		Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Copies the tree with each component's public and [SerializeField] fields, without waking it.
		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { active = active };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components) {
				Component n = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
							f.SetValue(n, f.GetValue(c));
			}
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void WakeTree() {
			foreach (Component c in components.ToList())
				if (!destroyed)
					Engine.Wake(c);
			foreach (Transform child in transform.children.ToList())
				if (child.gameObject.activeSelf && !destroyed)
					child.gameObject.WakeTree();
		}

		internal void DestroyTree() {
			foreach (Transform child in transform.children.ToList())
				child.gameObject.DestroyTree();
			foreach (Component c in components.ToList())
				if (c is Behaviour b && b.awoken)
					Engine.Call(b, "OnDestroy");
			destroyed = transform.destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.parent = null;
			all.Remove(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Run();
			return c;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in Engine.coroutines)
				if (ReferenceEquals(c.owner, this))
					c.done = true;
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		internal Transform root => parent is null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
	}

	public class YieldInstruction {}
	public class WaitForFixedUpdate : YieldInstruction {}
	public class WaitForEndOfFrame : YieldInstruction {}
	public class AsyncOperation : YieldInstruction {}
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Runs to its first yield at once, then resumes after Update: WaitForEndOfFrame at the end of
	// the frame, WaitForSeconds after that much frame time, a nested IEnumerator when it ends,
	// anything else on the next frame.
	public class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int frame, phase;
		float until;
		bool endOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Resume(bool frameEnd) {
			// Coroutines end here only when their owner is destroyed; Unity also stops them when
			// the owner's object is deactivated.
			if (owner == null)
				done = true;
			if (done || phase >= Engine.phase || endOfFrame != frameEnd)
				return;
			if (frameEnd || (Engine.frame > frame && Time.time >= until))
				Run();
		}

		internal void Run() {
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) {
					stack.Pop();
					continue;
				}
				if (done)
					return;
				if (top.Current is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				frame = Engine.frame;
				phase = Engine.phase;
				endOfFrame = top.Current is WaitForEndOfFrame;
				until = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
				return;
			}
			done = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>
	/// The host's side of the stand-in: registers scene builders, makes prefabs and steps frames.
	/// </summary>
	public static class Engine {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string sceneName = "";
		internal static int frame, phase;
		static GameObject pressed;

		/// <summary>Registers the builder that stands for a scene file.</summary>
		public static void Scene(string name, Action build) => scenes[name] = build;

		/// <summary>A template outside the scene: not found, updated, woken or unloaded.</summary>
		public static GameObject Prefab(string name) => new GameObject(name) { template = true };

		/// <summary>Destroys every object, prefabs and kept ones too, without callbacks.</summary>
		public static void Reset() {
			foreach (GameObject g in GameObject.all) {
				g.destroyed = g.transform.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			GameObject.all.Clear();
			coroutines.Clear();
			scenes.Clear();
			sceneName = "";
			frame = 0;
			Time.time = 0;
			pressed = null;
			Input.Reset();
		}

		internal static void Load(string name) {
			foreach (GameObject g in GameObject.all.ToList())
				if (g.transform.parent is null && !g.template && !g.kept)
					Object.Destroy(g);
			sceneName = name;
			pressed = null;
			if (scenes.TryGetValue(name, out Action build))
				build();
		}

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) {
				frame++;
				Time.time += Time.deltaTime;
				foreach (Behaviour b in Behaviours())
					if (!b.started && b.enabled && b.gameObject.Live) {
						b.started = true;
						Call(b, "Start");
					}
				RouteMouse();
				foreach (Behaviour b in Behaviours())
					if (b.started && b.enabled && b.gameObject.Live)
						Call(b, "Update");
				for (int end = 0; end < 2; end++) {
					phase++;
					foreach (Coroutine c in coroutines.ToList())
						c.Resume(end == 1);
				}
				coroutines.RemoveAll(c => c.done);
				Input.EndFrame();
			}
		}

		static List<Behaviour> Behaviours() =>
			GameObject.all.Where(g => g.Live).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

		// The active BoxCollider under the pointer gets OnMouseOver and OnMouseDown; the one that got
		// the press gets OnMouseUp.
		static void RouteMouse() {
			Camera cam = Camera.main;
			if (cam != null) {
				Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
				// The hit test treats each BoxCollider as a unit square at its object's position,
				// ignoring size and depth, and takes the last match rather than the nearest. Unity
				// uses a raycast against the collider's shape.
				BoxCollider hit = Object.FindObjectsOfType<BoxCollider>().LastOrDefault(b =>
					Mathf.Abs(b.transform.position.x - p.x) <= 0.5f && Mathf.Abs(b.transform.position.y - p.y) <= 0.5f);
				if (hit != null) {
					Send(hit.gameObject, "OnMouseOver");
					if (Input.GetMouseButtonDown(0)) {
						pressed = hit.gameObject;
						Send(pressed, "OnMouseDown");
					}
				}
			}
			if (Input.GetMouseButtonUp(0) && pressed != null)
				Send(pressed, "OnMouseUp");
			if (!Input.GetMouseButton(0))
				pressed = null;
		}

		static void Send(GameObject go, string method) {
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
				if (b.enabled && go.Live)
					Call(b, method);
		}

		internal static void Wake(Component c) {
			if (!(c is Behaviour b))
				return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.Live)
				Call(b, "OnEnable");
		}

		/// <summary>
		/// A Start declared as IEnumerator is found and called, but its enumerator is dropped, so
		/// its body never runs; Unity runs it as a coroutine. An exception from any callback is
		/// rethrown and ends Step, whereas Unity logs it and goes on with the other scripts.
		/// </summary>
		internal static void Call(Behaviour b, string method) {
			Type type = b.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m))
				methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				m?.Invoke(b, null);
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
