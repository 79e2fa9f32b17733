// Stand-in for the Unity engine: only the members that the scripts, the example and the tests call.
// Nothing is drawn or heard. Engine.Play (stand-in only) plays frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public static readonly Vector2 zero;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Rect
	{
		public float width, height;
		public Rect(float width, float height) { this.width = width; this.height = height; }
	}

	public class RectOffset { public int left, right, top, bottom; }

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	/// <summary>
	/// Fixed at 0.02 s and writable here, unlike Unity's Time.deltaTime, which is read-only and set
	/// by the engine each frame.
	/// </summary>
	public static class Time { public static float deltaTime = 0.02f; }

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public enum SystemLanguage { Chinese, English }

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			// Taken from the LANG variable here, unlike Unity, which asks the operating system.
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English; }
		}
	}

	public static class Input { public static Vector3 mousePosition; }

	public class Camera
	{
		/// <summary>
		/// One fixed camera whose ScreenToWorldPoint only scales and keeps z. Unity's follows the
		/// camera's projection and takes z as a distance from the camera.
		/// </summary>
		public static Camera main = new Camera();
		// 100 screen pixels make a world unit.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x / 100, position.y / 100, position.z); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory for the process, unlike Unity, which stores PlayerPrefs on disk
		/// between runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) { return prefs.ContainsKey(key) ? (int)prefs[key] : defaultValue; }
		public static string GetString(string key, string defaultValue) { return prefs.ContainsKey(key) ? (string)prefs[key] : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Resources
	{
		// Reads Resources/<path>.* beside the program; null where no file is.
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (typeof(T) == typeof(GameObject))
			{
				GameObject prefab = new GameObject(name);
				Engine.roots.Remove(prefab);
				return prefab as T;
			}
			T asset = (T)Activator.CreateInstance(typeof(T));
			asset.name = name;
			Sprite sprite = asset as Sprite;
			if (sprite != null)
			{
				byte[] png = File.ReadAllBytes(file);
				sprite.textureRect = new Rect(png[18] * 256 + png[19], png[22] * 256 + png[23]); // PNG header
			}
			return asset;
		}
	}

#pragma warning disable 660, 661
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public override string ToString() { return name; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = Copy(original);
			foreach (MonoBehaviour behaviour in copy.transform.GetComponentsInChildren<MonoBehaviour>(true)) behaviour.Call("Awake");
			return copy;
		}

		static GameObject Copy(GameObject original)
		{
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			copy.components.Clear();
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				if (clone is Transform t) t.children = new List<Transform>();
				if (clone is MonoBehaviour b) b.routines = new List<Coroutine>();
			}
			foreach (Transform child in original.transform) Copy(child.gameObject).transform.SetParent(copy.transform);
			return copy;
		}

		// Destroys at once, running OnDestroy on the object and its children.
		public static void Destroy(GameObject target)
		{
			// Unity waits until the end of the frame to destroy. Here the object is gone, and
			// compares equal to null, before the call returns.
			target.transform.SetParent(null);
			Engine.roots.Remove(target);
			foreach (MonoBehaviour behaviour in target.transform.GetComponentsInChildren<MonoBehaviour>(true)) behaviour.Call("OnDestroy");
			foreach (Transform t in target.transform.GetComponentsInChildren<Transform>(true)) t.gameObject.destroyed = true;
		}

		public static void DontDestroyOnLoad(GameObject target) { target.kept = true; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public bool activeSelf { get; private set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			// Every new object gets a RectTransform here, where Unity gives a plain Transform.
			AddComponent<RectTransform>();
			Engine.roots.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			// Awake runs at once even on a hidden object, while Unity waits until the object is
			// first active.
			if (component is MonoBehaviour) (component as MonoBehaviour).Call("Awake");
			return component;
		}

		// A live, shown object by name.
		public static GameObject Find(string name)
		{
			return Engine.roots.SelectMany(root => root.transform.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			if (!includeInactive && !gameObject.activeInHierarchy) return new T[0];
			return gameObject.components.OfType<T>().Concat(transform.children.ToList().SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Adds parent positions only, ignoring the rotation and scale that Unity's world position
		/// takes into account.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform newParent)
		{
			if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
			// localPosition is kept, so the world position changes, while Unity's SetParent keeps
			// the world position by default.
			parent = newParent;
			if (parent != null) parent.children.Add(this); else Engine.roots.Add(gameObject);
		}

		// Takes a path, and finds hidden children too.
		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.FirstOrDefault(child => child.name == part);
				if (found == null) return null;
			}
			return found;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// These are unrelated fields here, with anchoredPosition simply equal to localPosition. In
		/// Unity they follow from one another through the anchors and pivot.
		/// </summary>
		public Vector2 sizeDelta, pivot, anchorMin, anchorMax, offsetMin, offsetMax;
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
	}

	public class Sprite : Object { public Rect textureRect; }
	public class AudioClip : Object { }
	public class Font : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying never turns false again here, whereas in Unity it does when a clip that does
		/// not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Log("play " + clip.name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("play once " + clip.name); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float wait;

		internal bool Step(float deltaTime)
		{
			wait -= deltaTime;
			if (wait > 0.001f) return true;
			if (!routine.MoveNext()) return false;
			wait = routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0;
			return true;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			if (coroutine.Step(0)) routines.Add(coroutine);
			return coroutine;
		}

		internal void Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) ((Action)Delegate.CreateDelegate(typeof(Action), this, info))();
		}
	}

	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static event Action frame;

		// Each frame: Start once, Update, then the frame's time passes for coroutines and tweens.
		public static void Play(float seconds)
		{
			for (float played = 0; played < seconds - 0.001f; played += Time.deltaTime)
			{
				List<MonoBehaviour> live = roots.ToList().SelectMany(root => root.transform.GetComponentsInChildren<MonoBehaviour>()).ToList();
				foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
				foreach (MonoBehaviour behaviour in live.Where(b => b.gameObject.activeInHierarchy && !b.gameObject.destroyed))
				{
					behaviour.Call("Update");
					behaviour.routines.RemoveAll(routine => !routine.Step(Time.deltaTime));
				}
				if (frame != null) frame();
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		static string active = "";
		public static Scene GetActiveScene() { return new Scene { name = active }; }

		// Destroys the open scene's objects, but those kept by DontDestroyOnLoad.
		public static void LoadScene(string sceneName)
		{
			// Destroys and switches at once and builds no objects, unlike Unity, which loads the
			// scene's contents, and ends the old scene, in the next frame.
			foreach (GameObject root in Engine.roots.ToList()) if (!root.kept) Object.Destroy(root);
			active = sceneName;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { public Vector2 pressPosition, position, delta; }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Button : Component { }
	public class Text : Component { public string text; public Font font; }
	public class ScrollRect : Component { public RectTransform content; public bool horizontal, vertical; }

	public class Image : Component
	{
		public Sprite sprite;
		public void SetNativeSize() { ((RectTransform)transform).sizeDelta = new Vector2(sprite.textureRect.width, sprite.textureRect.height); }
	}

	// Lays its shown children out in one row, from padding.left, cellSize plus spacing apart.
	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize, spacing;
		public RectOffset padding = new RectOffset();

		void Update()
		{
			int i = 0;
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) child.localPosition = new Vector3(padding.left + i++ * (cellSize.x + spacing.x), 0, child.localPosition.z);
		}
	}
}
