// Stand-in for the Unity engine, which can't be had here: not Unity, only the members that src/,
// HudCard and the example host call, doing the real work on a plain fixed-step frame loop with no
// rendering, no art and no speakers. Engine is the part the host drives (frames, scenes, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_bDestroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }

		// A destroyed object tests false and equals null, as in Unity.
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.s_destroyQueue.Add(obj); }

		/// <summary>Keeps the object's root across scene loads.</summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			Transform t = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.m_nScene = -1;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal int m_nScene = Engine.s_nBuildingScene;
		bool m_bActive = true;

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform>();
			Engine.s_roots.Add(transform);
			Engine.s_objects.Add(this);
		}

		public bool activeSelf { get { return m_bActive; } }

		public bool activeInHierarchy { get { return m_bActive && !m_bDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		/// <summary>Activating an object after its scene is built awakes what was never awoken below it.</summary>
		public void SetActive(bool value)
		{
			m_bActive = value;
			if (value && activeInHierarchy)
				Engine.Awaken(this);
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.s_objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>Calls the method of that name on every script of the object.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour)
					Engine.Call((MonoBehaviour)c, methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;

		/// <summary>Runs the routine to its first yield; nothing runs on an inactive object.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
				return;
			Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
			Engine.s_routines.Add(r);
			Engine.Step(r);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine != null)
				Engine.s_routines.RemoveAll(r => r.routine == routine);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get; private set; }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		internal List<Transform> Siblings { get { return parent == null ? Engine.s_roots : parent.m_children; } }

		public void SetParent(Transform newParent)
		{
			Siblings.Remove(this);
			parent = newParent;
			Siblings.Add(this);
		}

		public int GetSiblingIndex() { return Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = Siblings;
			siblings.Remove(this);
			siblings.Insert(Math.Min(Math.Max(index, 0), siblings.Count), this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
	}

	public struct Rect
	{
		public float width;
		public float height;
		public Rect(float width, float height) { this.width = width; this.height = height; }
		public Vector2 size { get { return new Vector2(width, height); } }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 one = new Vector3(1, 1, 1);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static readonly Color white = new Color(1, 1, 1);
		public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f);
	}

	/// <summary>A named placeholder: there is no art here.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>A named placeholder: there is no sound here.</summary>
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Prints the clip it would play, since there are no speakers.</summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
				Console.WriteLine("sound: " + clip.name);
		}

		/// <summary>Would play the source's own clip; src/ sets none, so nothing sounds.</summary>
		public void Play()
		{
		}
	}

	/// <summary>Stores its parameters; no animation runs.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();

		public static int StringToHash(string name)
		{
			int hash = 17;
			foreach (char c in name)
				hash = hash * 31 + c;
			return hash;
		}

		public void SetBool(int id, bool value) { m_bools[id] = value; }
	}

	public class WaitForSeconds
	{
		internal readonly float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FRAME; } }
		public static float timeScale { get; set; } = 1;
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();
		public static void InitState(int seed) { s_random = new System.Random(seed); }
		/// <summary>max is exclusive.</summary>
		public static int Range(int min, int max) { return s_random.Next(min, max); }
	}

	public static class Application
	{
		static string s_path;

		/// <summary>A folder under the user's home, created if missing; the host and tests may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_path == null)
					s_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".openface-solo");
				Directory.CreateDirectory(s_path);
				return s_path;
			}
			set { s_path = value; }
		}
	}

	public struct TextGenerationSettings
	{
		public Vector2 generationExtents;
	}

	/// <summary>Lays text out with a fixed glyph size, wrapping words at the given width.</summary>
	public class TextGenerator
	{
		public const float GLYPH_WIDTH = 10, LINE_HEIGHT = 20;

		public float GetPreferredHeight(string text, TextGenerationSettings settings)
		{
			int perLine = Math.Max(1, (int)(settings.generationExtents.x / GLYPH_WIDTH));
			int lines = 0;
			foreach (string paragraph in text.Split('\n'))
			{
				int used = -1;
				lines++;
				foreach (string word in paragraph.Split(' '))
				{
					if (used >= 0 && used + 1 + word.Length > perLine)
					{
						lines++;
						used = -1;
					}
					used += 1 + word.Length;
				}
			}
			return lines * LINE_HEIGHT;
		}
	}

	/// <summary>The host's side of the engine: the frame loop, the scenes' life cycle and a full reset.</summary>
	public static class Engine
	{
		public const float FRAME = 1f / 60;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int resumeFrame;
			public double resumeTime;
		}

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Transform> s_roots = new List<Transform>();
		internal static readonly List<Routine> s_routines = new List<Routine>();
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		internal static int s_nBuildingScene = -1;
		static int s_nFrame;

		static double Now { get { return s_nFrame * (double)FRAME; } }

		/// <summary>The root objects in hierarchy order.</summary>
		public static IEnumerable<Transform> Roots { get { return s_roots.ToArray(); } }

		/// <summary>Destroys every object, the kept ones too, and stops every coroutine.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				DestroyNow(go);
			s_routines.Clear();
			s_destroyQueue.Clear();
			s_nFrame = 0;
		}

		/// <summary>Builds a scene's objects with the builder, then awakes them.</summary>
		internal static void Build(int scene, Action builder)
		{
			int first = s_objects.Count;
			s_nBuildingScene = scene;
			builder();
			s_nBuildingScene = -1;
			foreach (GameObject go in s_objects.GetRange(first, s_objects.Count - first))
				if (go.transform.parent == null && go.activeInHierarchy)
					Awaken(go);
		}

		/// <summary>Destroys at once every object of the scene, or of every scene with -2; kept ones stay.</summary>
		internal static void Unload(int scene)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null && go.m_nScene != -1 && (scene == -2 || go.m_nScene == scene))
					DestroyNow(go);
		}

		internal static void Awaken(GameObject go)
		{
			if (s_nBuildingScene != -1)
				return;
			foreach (Component c in go.m_components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_bAwoken)
				{
					mb.m_bAwoken = true;
					Call(mb, "Awake");
				}
			}
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).gameObject.activeSelf)
					Awaken(go.transform.GetChild(i).gameObject);
		}

		/// <summary>One frame: Start where due, Update, the coroutines due, then the destroys.</summary>
		public static void Frame()
		{
			s_nFrame++;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Transform root in Roots)
				Collect(root, scripts);
			foreach (MonoBehaviour mb in scripts)
				if (!mb.m_bStarted && mb.m_bAwoken && mb.gameObject.activeInHierarchy)
				{
					mb.m_bStarted = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && mb.gameObject.activeInHierarchy)
					Call(mb, "Update");
			foreach (Routine r in s_routines.ToArray())
				if (s_routines.Contains(r) && s_nFrame >= r.resumeFrame && Now + 1e-6 >= r.resumeTime)
					Step(r);
			foreach (Object obj in s_destroyQueue.ToArray())
			{
				if (obj is GameObject)
					DestroyNow((GameObject)obj);
				obj.m_bDestroyed = true;
			}
			s_destroyQueue.Clear();
		}

		/// <summary>Lets that many game seconds run.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
				Frame();
		}

		static void Collect(Transform t, List<MonoBehaviour> scripts)
		{
			foreach (Component c in t.gameObject.m_components)
				if (c is MonoBehaviour)
					scripts.Add((MonoBehaviour)c);
			foreach (Transform child in t.m_children.ToArray())
				Collect(child, scripts);
		}

		/// <summary>Runs a routine to its next yield; it ends with its object or when that goes inactive.</summary>
		internal static void Step(Routine r)
		{
			if (!r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext())
			{
				s_routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeFrame = s_nFrame + 1;
			r.resumeTime = Now + (wait == null ? 0 : wait.m_fSeconds);
		}

		static void DestroyNow(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.m_components)
				c.m_bDestroyed = true;
			go.m_bDestroyed = true;
			go.transform.Siblings.Remove(go.transform);
			s_objects.Remove(go);
			s_routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
		}

		/// <summary>Calls a script's own method of that name, public or not, as Unity calls Awake, Start and Update.</summary>
		internal static void Call(MonoBehaviour mb, string method)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					try
					{
						m.Invoke(mb, null);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are built in code: the host registers a builder per scene index.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<int, Action> s_builders = new Dictionary<int, Action>();

		public static void Register(int sceneIndex, Action builder) { s_builders[sceneIndex] = builder; }

		/// <summary>Single mode: every object goes but the kept ones, then the scene is built and awoken.</summary>
		public static void LoadScene(int sceneIndex)
		{
			Engine.Unload(-2);
			Engine.Build(sceneIndex, s_builders[sceneIndex]);
		}

		public static void LoadSceneAsync(int sceneIndex) { LoadScene(sceneIndex); }

		public static void UnloadScene(int sceneIndex) { Engine.Unload(sceneIndex); }

		public static void UnloadSceneAsync(int sceneIndex) { Engine.Unload(sceneIndex); }
	}
}
