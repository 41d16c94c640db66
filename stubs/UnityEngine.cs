// Stand-in for the Unity engine (namespace UnityEngine), which cannot be had here. Nothing is drawn,
// no physics runs and no sound is heard: it keeps the objects, calls the scripts' messages, runs
// coroutines and loads scenes the way the game's scripts expect. EngineHost is the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string sName;
		internal bool bDestroyed;

		public virtual string name { get { return sName; } set { sName = value; } }

		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.bDestroyed;
		}

		/// <summary>Copies a GameObject with its children and components; links into the original point at the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			EngineHost.iSuppress++;
			GameObject copy = EngineHost.CloneTree((GameObject)original, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					EngineHost.CopyFields(pair.Key, pair.Value, map);
			}
			EngineHost.iSuppress--;
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy)
				EngineHost.Activate(copy);
			return copy;
		}

		/// <summary>
		/// Takes effect at once: the object is unlinked and counts as destroyed right away, and no
		/// OnDisable or OnDestroy is sent, whereas Unity destroys at the end of the frame and sends
		/// both.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go)
			{
				go.transform.parent = null;
				EngineHost.roots.Remove(go);
				EngineHost.MarkDestroyed(go);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				component.bDestroyed = true;
			}
			EngineHost.DropRoutines();
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.bKeep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool bKeep;
		bool bActive = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			EngineHost.roots.Add(this);
		}

		public bool activeSelf { get { return bActive; } }

		public bool activeInHierarchy
		{
			get { return bActive && !bDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity; it only drops the coroutines whose
		/// objects are no longer active in the hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			bool bWas = activeInHierarchy;
			bActive = value;
			if (!bWas && activeInHierarchy)
				EngineHost.Activate(this);
			else if (bWas && !value)
				EngineHost.DropRoutines();
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			if (component is MonoBehaviour behaviour && activeInHierarchy && EngineHost.iSuppress == 0)
				behaviour.Activate();
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject go = EngineHost.ActiveObjects().FirstOrDefault(o => o.name == parts[0]);
			if (go && parts.Length > 1)
			{
				Transform child = go.transform.Find(parts[1]);
				return child && child.gameObject.activeInHierarchy ? child.gameObject : null;
			}
			return go;
		}

		/// <summary>
		/// A tag that no active object carries, defined or not, gives null here; Unity throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return EngineHost.ActiveObjects().FirstOrDefault(o => o.tag == tag);
		}

		/// <summary>
		/// A message that no script has is silently ignored, whereas Unity's SendMessage by default
		/// logs an error when nothing receives it; a null value looks for a method with no
		/// parameter.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool bEnabled = true;

		/// <summary>
		/// Only enabling reaches the script, as OnEnable; disabling sends nothing, whereas Unity
		/// sends OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				bool bWas = bEnabled;
				bEnabled = value;
				if (!bWas && value && this is MonoBehaviour behaviour && gameObject.activeInHierarchy && EngineHost.iSuppress == 0)
					behaviour.Send("OnEnable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken;
		internal bool bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			EngineHost.routines.Add(coroutine);
			EngineHost.Step(coroutine);
			return coroutine;
		}

		internal void Activate()
		{
			if (!bAwoken)
			{
				bAwoken = true;
				Send("Awake", null);
			}
			if (enabled)
				Send("OnEnable", null);
		}

		/// <summary>Calls a message, private ones included, with no argument or with one.</summary>
		internal void Send(string message, object value)
		{
			int iArgs = value == null ? 0 : 1;
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == iArgs);
				if (method != null)
				{
					try
					{
						method.Invoke(this, iArgs == 0 ? null : new[] { value });
					}
					catch (TargetInvocationException e)
					{
						// As in the engine, a script's exception is logged and the frame goes on.
						Console.Error.WriteLine(GetType().Name + "." + message + ": " + e.InnerException);
					}
					return;
				}
			}
		}
	}

	public sealed class Transform : Component
	{
		Transform tParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// World position is the parent's plus the local offset, with parent rotation and scale
		/// ignored, unlike Unity, where they turn and stretch the offset. Example: parent at (1, 0,
		/// 0) and local (0, 2, 0) give (1, 2, 0).
		/// </summary>
		public Vector3 position
		{
			get { return tParent == null ? localPosition : tParent.position + localPosition; }
			set { localPosition = tParent == null ? value : value - tParent.position; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		/// <summary>
		/// The local position is kept when the parent changes, so the world position moves with the
		/// new parent; Unity's parent setter keeps the world position instead. An object left
		/// without a parent rejoins the roots unless destroyed.
		/// </summary>
		public Transform parent
		{
			get { return tParent; }
			set
			{
				if (tParent != null)
					tParent.children.Remove(this);
				else
					EngineHost.roots.Remove(gameObject);
				tParent = value;
				if (value != null)
					value.children.Add(this);
				else if (!bDestroyed)
					EngineHost.roots.Add(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null)
					return null;
			}
			return found;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		/// <summary>
		/// Adds the angles to the stored Euler angles instead of composing rotations as Unity does.
		/// </summary>
		public void Rotate(Vector3 eulers)
		{
			eulerAngles = eulerAngles + eulers;
		}
	}

	#region Coroutines
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int iReadyFrame;
		internal float fReadyTime;
	}

	public sealed class WaitForSeconds
	{
		internal float fSeconds;

		public WaitForSeconds(float seconds)
		{
			fSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
	#endregion

	#region Engine services
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode
	{
		R,
		Escape
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}
	}

	public static class Application
	{
		internal static string sPendingLevel;
		public static int loadedLevel = -1;
		public static string loadedLevelName;
		public static string lastURL;
		public static bool bQuit;

		public static void LoadLevel(string name)
		{
			if (EngineHost.scenes.Any(s => s.Key == name))
				sPendingLevel = name;
			else
				Console.Error.WriteLine("Scene '" + name + "' is not in the build.");
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(EngineHost.scenes[index].Key);
		}

		/// <summary>
		/// Only records the address in lastURL; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url)
		{
			lastURL = url;
		}

		/// <summary>
		/// Only sets bQuit; the process keeps running, whereas Unity's player exits.
		/// </summary>
		public static void Quit()
		{
			bQuit = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return values.TryGetValue(key, out object value) ? (float)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
		}

		/// <summary>Kept in memory for the life of the process, so there is nothing to write.</summary>
		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}
	#endregion

	#region Components
	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get { return EngineHost.ActiveObjects().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public float drag;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public sealed class Collider : Component
	{
	}

	public sealed class Renderer : Behaviour
	{
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		public AudioClip lastOneShot;

		/// <summary>
		/// isPlaying stays true until Stop, while Unity's turns false when the clip ends;
		/// PlayOneShot only records the clip.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShot = clip;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class EllipsoidParticleEmitter : Component
	{
		public bool emit;
	}
	#endregion

	#region Math
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float fDistance = toTarget.magnitude;
			return fDistance <= maxDistanceDelta || fDistance == 0 ? target : current + toTarget * (maxDistanceDelta / fDistance);
		}

		public static Vector3 Normalize(Vector3 value)
		{
			float fLength = value.magnitude;
			return fLength > 1e-5f ? value * (1 / fLength) : zero;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	/// <summary>Kept as Euler angles: nothing here turns a position by a rotation.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}

	public static class Random
	{
		internal static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		/// <summary>The upper bound is excluded; an empty range gives min.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}
	#endregion

	/// <summary>
	/// The engine's own loop, for the host: registers scene builders in build order, releases keys,
	/// runs frames and loads scenes at the end of a frame.
	/// </summary>
	public static class EngineHost
	{
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static int iSuppress;
		static int iFrame;
		static float fTime;
		static bool bEndOfFrame;

		public static void RegisterScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

		public static IEnumerable<string> SceneNames { get { return scenes.Select(s => s.Key); } }

		public static void ReleaseKey(KeyCode key)
		{
			Input.keysUp.Add(key);
		}

		/// <summary>Forgets the scenes, objects, saved data and engine state, as a fresh start does.</summary>
		public static void Reset()
		{
			scenes.Clear();
			roots.Clear();
			routines.Clear();
			Input.keysUp.Clear();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Application.sPendingLevel = Application.loadedLevelName = Application.lastURL = null;
			Application.loadedLevel = -1;
			Application.bQuit = false;
			iFrame = 0;
			fTime = 0;
		}

		/// <summary>One frame: Starts, FixedUpdate, Update, coroutines, LateUpdate, end of frame, then a pending load.</summary>
		public static void Frame(float seconds)
		{
			iFrame++;
			Time.deltaTime = seconds * Time.timeScale;
			fTime += Time.deltaTime;

			List<MonoBehaviour> pending;
			while ((pending = Running(false)).Count > 0)
			{
				foreach (MonoBehaviour behaviour in pending)
				{
					if (!behaviour.bStarted && IsRunning(behaviour))
					{
						behaviour.bStarted = true;
						behaviour.Send("Start", null);
					}
				}
			}
			// FixedUpdate runs at most once per frame and only when time moves, unlike Unity's
			// fixed timestep, which may run it several times or not at all in a frame.
			if (Time.deltaTime > 0)
				SendAll("FixedUpdate");
			SendAll("Update");
			ResumeRoutines(false);
			SendAll("LateUpdate");
			bEndOfFrame = true;
			ResumeRoutines(true);
			bEndOfFrame = false;
			Input.keysUp.Clear();

			if (Application.sPendingLevel != null)
				Load();
		}

		static void Load()
		{
			string name = Application.sPendingLevel;
			Application.sPendingLevel = null;
			foreach (GameObject root in roots.ToList())
			{
				if (!root.bKeep)
					Object.Destroy(root);
			}
			Application.loadedLevel = scenes.FindIndex(s => s.Key == name);
			Application.loadedLevelName = name;

			List<GameObject> kept = roots.ToList();
			iSuppress++;
			scenes[Application.loadedLevel].Value();
			iSuppress--;
			foreach (GameObject root in roots.Except(kept).ToList())
			{
				if (root.activeInHierarchy)
					Activate(root);
			}
		}

		#region Objects
		/// <summary>Every object active in the hierarchy, roots first, each followed by its children.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			return All().Where(o => o.activeInHierarchy);
		}

		static IEnumerable<GameObject> All()
		{
			foreach (GameObject root in roots.ToList())
			{
				foreach (GameObject go in Tree(root))
					yield return go;
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
			{
				foreach (GameObject inner in Tree(child.gameObject))
					yield return inner;
			}
		}

		/// <summary>Awake and OnEnable for each script that has become active in the hierarchy.</summary>
		internal static void Activate(GameObject go)
		{
			if (iSuppress > 0)
				return;
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
				behaviour.Activate();
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
					Activate(child.gameObject);
			}
		}

		internal static void MarkDestroyed(GameObject go)
		{
			foreach (GameObject inner in Tree(go))
			{
				inner.bDestroyed = true;
				foreach (Component component in inner.components)
					component.bDestroyed = true;
			}
		}

		internal static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
				map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		/// <summary>Copies a component's fields; links to objects inside the original point at their copies.</summary>
		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour behaviour)
				((Behaviour)to).enabled = behaviour.enabled;
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(from);
					if (value is Array array)
					{
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							copy.SetValue(Remap(copy.GetValue(i), map), i);
						value = copy;
					}
					field.SetValue(to, Remap(value, map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			return value is Object obj && map.TryGetValue(obj, out Object copy) ? copy : value;
		}
		#endregion

		#region Frame
		static bool IsRunning(MonoBehaviour behaviour)
		{
			return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Running(bool bStarted)
		{
			return ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && b.bStarted == bStarted).ToList();
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour behaviour in Running(true))
			{
				if (IsRunning(behaviour))
					behaviour.Send(message, null);
			}
		}

		/// <summary>A coroutine ends with its object's destruction or deactivation.</summary>
		internal static void DropRoutines()
		{
			routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
		}

		internal static void Step(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext())
			{
				routines.Remove(coroutine);
				return;
			}
			object wait = coroutine.routine.Current;
			coroutine.iReadyFrame = wait is WaitForEndOfFrame && !bEndOfFrame ? iFrame : iFrame + 1;
			coroutine.fReadyTime = wait is WaitForSeconds seconds ? fTime + seconds.fSeconds : 0;
		}

		static void ResumeRoutines(bool bEnd)
		{
			foreach (Coroutine coroutine in routines.ToList())
			{
				bool bAtEnd = coroutine.routine.Current is WaitForEndOfFrame;
				if (routines.Contains(coroutine) && bAtEnd == bEnd && iFrame >= coroutine.iReadyFrame && fTime >= coroutine.fReadyTime)
					Step(coroutine);
			}
		}
		#endregion
	}
}
