// Stand-in for the Unity engine (UnityEngine): a plain headless runtime with only the members the
// game's scripts and their host call. It draws, simulates and plays nothing; it keeps the scene's
// objects, calls the scripts' magic methods by reflection and runs Invoke on game time. The host
// builds each scene in code, registers it in Engine.Scenes and reports trigger contacts itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The stand-in's own loop and scene list, driven by the host.</summary>
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string SceneName;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static string pendingLoad;
		static float fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Pending { public MonoBehaviour target; public string method; public float due, rate; }

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>An object by name or by a path "Parent/Child", active or not.</summary>
		public static GameObject Lookup(string path) { return objects.FirstOrDefault(g => Matches(g, path)); }

		internal static bool Matches(GameObject g, string path)
		{
			string[] names = path.Split('/');
			Transform t = g.transform;
			for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.gameObject.name != names[i]) return false;
			return true;
		}

		/// <summary>Destroys the scene's objects and builds the named scene at once.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.kept && g.transform.parent == null) Object.Destroy(g);
			SceneName = name;
			Scenes[name]();
		}

		/// <summary>Ends the frame: a scene load asked for happens, then the scripts that are due start.</summary>
		public static void Settle()
		{
			while (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
				StartPending();
			}
			StartPending();
		}

		static void StartPending()
		{
			for (int i = 0; i < components.Count; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null && !b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		/// <summary>Runs frames of 0.02 s of real time for the given seconds; game time follows Time.timeScale.</summary>
		public static void Run(float seconds)
		{
			for (int frames = (int)Math.Round(seconds / 0.02f); frames > 0; frames--) Step();
		}

		public static void Step()
		{
			StartPending();
			float dt = 0.02f * Time.timeScale;
			for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Time.time += dt;
			foreach (Pending p in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToArray())
			{
				if (!invokes.Contains(p)) continue;
				if (p.rate > 0) p.due += p.rate; else invokes.Remove(p);
				if (p.target.destroyed) invokes.Remove(p); else Call(p.target, p.method);
			}
			Time.deltaTime = dt;
			Broadcast("Update");
			Broadcast("LateUpdate");
			Settle();
		}

		static void Broadcast(string method)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method);
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
				methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
			return m;
		}

		/// <summary>Calls a method by name if the component has it; an exception is printed, as the engine's console does.</summary>
		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length && i < args.Length; i++)
				values[i] = args[i] is IConvertible && !ps[i].ParameterType.IsInstanceOfType(args[i]) ? Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture) : args[i];
			try { m.Invoke(c, values); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + name + ": " + e.InnerException.Message); }
			return true;
		}
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		/// <summary>
		/// Destroys at once, with children and components, whereas Unity delays destruction until
		/// the end of the current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			o.destroyed = true;
			Component c = o as Component;
			if (c != null)
			{
				c.gameObject.components.Remove(c);
				Engine.components.Remove(c);
				return;
			}
			GameObject g = (GameObject)o;
			foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
			foreach (Component part in g.components.ToArray()) Destroy(part);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			Engine.objects.Remove(g);
		}

		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// Only sets the flag: no OnEnable or OnDisable is called, as Unity would call them; Start
		/// still waits until the object is active in its hierarchy.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public bool CompareTag(string value) { return tag == value; }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!GetComponent(r.type)) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			// Awake runs here even on an inactive object, and no OnEnable follows; Unity delays
			// Awake on an inactive object until it becomes active.
			Engine.Call(c, "Awake");
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public void SendMessage(string method) { Send(method); }

		public void SendMessage(string method, object value) { Send(method, value); }

		void Send(string method, params object[] args)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray()) received |= Engine.Call(c, method, args);
			// A message with no receiver throws MissingMethodException here, while Unity's default
			// only logs an error and goes on.
			if (!received) throw new MissingMethodException("SendMessage " + method + " has no receiver on " + name);
		}

		public static GameObject Find(string path) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && Engine.Matches(g, path)); }

		public static GameObject FindGameObjectWithTag(string value) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == value); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool active { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }

		public bool CompareTag(string value) { return gameObject.CompareTag(value); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string method, float time) { InvokeRepeating(method, time, 0); }

		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Pending { target = this, method = method, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(p => p.target == this && p.method == method); }

		public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.target == this); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain field: moving a parent does not move its children, and changing the parent
		/// leaves it as is; in Unity, a child's world position follows its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform GetChild(int index) { return children[index]; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Collider : Component { }

	public class Rigidbody : Component { public bool isKinematic, useGravity = true; }

	public class AnimationClip : Object { public float length; }

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		float playingUntil;
		public AnimationClip clip;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		public bool Play(string animation)
		{
			playing = animation;
			// An unknown clip name throws KeyNotFoundException here, where Unity's Play returns
			// false; nothing is animated, the clip only counts as playing until its length has
			// passed.
			playingUntil = Time.time + clips[animation].length;
			return true;
		}

		public void Stop() { playing = null; }

		public bool IsPlaying(string animation) { return playing == animation && Time.time < playingUntil; }

		public bool isPlaying { get { return playing != null && Time.time < playingUntil; } }
	}

	public class Texture : Object { }

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public class Renderer : Component { public Material material = new Material(); }

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = normals = new Vector3[0];
			tangents = new Vector4[0];
			colors = new Color[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component { public Mesh mesh; }

	public class TextMesh : Component { public string text = ""; }

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioListener : Behaviour { }

	/// <summary>Plays nothing: Play only counts the plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true, loop;
		public AudioRolloffMode rolloffMode;
		public int timesPlayed;

		public void Play() { timesPlayed++; }

		public void Stop() { }
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, time, fixedDeltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>Takes effect at the end of the current frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
	}

	/// <summary>Kept in memory, and in a key=value file when the host opens one.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
					values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static string GetString(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : "";
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value)
		{
			// Writes the file on every change, while Unity keeps changes in memory until Save is
			// called or the application quits.
			values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f); }

		public static float Min(float a, float b) { return Math.Min(a, b); }

		public static float Max(float a, float b) { return Math.Max(a, b); }

		public static float InverseLerp(float a, float b, float value)
		{
			return a == b ? 0 : Math.Clamp((value - a) / (b - a), 0, 1);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), forward = new Vector3(0, 0, 1);

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Vector4 zero = new Vector4(0, 0, 0, 0);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		/// <summary>A rotation of angle degrees about axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			Vector3 a = axis.normalized * (float)Math.Sin(half);
			return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}
}
