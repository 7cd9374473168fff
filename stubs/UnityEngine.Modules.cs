// Stand-in for the Unity 4 engine (UnityEngine): input, screen, cameras, physics raycasts and
// colliders, renderers, meshes, text meshes, lights, wheels, audio, animation, materials and textures,
// the webcam, PlayerPrefs, Application, WWW and the immediate-mode GUI. Headless: nothing is drawn;
// each part keeps the state and timing that the scripts read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static KeyCode Code(string name)
		{
			switch (name.ToLowerInvariant())
			{
				case "space": return KeyCode.Space;
				case "escape": case "esc": return KeyCode.Escape;
				case "return": case "enter": return KeyCode.Return;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "backspace": return KeyCode.Backspace;
			}
			KeyCode k;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			// An unknown key name maps to KeyCode.None here, so GetKey, GetKeyDown and GetKeyUp
			// with that name return false. Unity throws ArgumentException for a key name it does
			// not know.
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKey(string k) { return GetKey(Code(k)); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyDown(string k) { return GetKeyDown(Code(k)); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetKeyUp(string k) { return GetKeyUp(Code(k)); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		/// <summary>
		/// Only "Fire1" and "Jump" are recognised. Any other button name returns false here,
		/// whereas Unity throws ArgumentException for a button that is not set up in its input
		/// manager.
		/// </summary>
		public static bool GetButtonDown(string b) { return b == "Fire1" ? GetMouseButtonDown(0) : b == "Jump" && GetKeyDown(KeyCode.Space); }
		/// <summary>
		/// The result is the raw -1, 0 or 1 as soon as a key is held, with no sensitivity or
		/// gravity ramp as in Unity's default axes. An unknown axis gives 0 here, where Unity
		/// throws ArgumentException.
		/// </summary>
		public static float GetAxis(string axis)
		{
			if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			if (axis == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			return 0f;
		}

		// the host's side: what happens before the next frame
		// as in Unity, Return and Backspace also type "\n" and "\b" into inputString
		public static void Press(KeyCode k)
		{
			if (!held.Add(k)) return;
			down.Add(k);
			if (k == KeyCode.Return) inputString += "\n";
			if (k == KeyCode.Backspace) inputString += "\b";
		}
		public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		public static void MoveMouse(Vector3 p) { mousePosition = p; }
		public static void Type(string s) { inputString += s; }
		public static void SetTouch(Vector2 p, TouchPhase phase) { touchList.Clear(); touchList.Add(new Touch { fingerId = 0, position = p, phase = phase, tapCount = 1 }); }
		internal static void EndFrame() { down.Clear(); up.Clear(); inputString = ""; touchList.RemoveAll(t => t.phase == TouchPhase.Ended); for (int i = 0; i < touchList.Count; i++) { var t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; } }
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); inputString = ""; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool fullScreen;
	}

	public static class Application
	{
		static string dataPath;
		internal static bool quitRequested;
		// where PlayerPrefs and saved files go: the GAMES_DATA setting, else a folder in the user's home
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("GAMES_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Games");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; PlayerPrefs.Forget(); }
		}
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only a log line is written here; Unity opens the URL in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
		/// <summary>
		/// Always true in this stub; Unity reports whether the user actually granted the requested
		/// permission.
		/// </summary>
		public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
		/// <summary>
		/// Only the name is recorded and logged here, so no objects are destroyed or created,
		/// unlike Unity, which replaces the scene. The int overload below does not even update
		/// loadedLevelName.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevelName = name; Debug.Log("LoadLevel " + name); }
		public static void LoadLevel(int i) { Debug.Log("LoadLevel " + i); }
	}

	// kept as lines "kind key value" in a file under Application.persistentDataPath, written at each change
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Forget() { prefs = null; }
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var l in File.ReadAllLines(FilePath))
					{
						var p = l.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						prefs[k] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return prefs;
			}
		}
		static void Set(string key, object v) { Prefs[key] = v; Save(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v ?? ""); }
		public static int GetInt(string key, int def = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : def; }
		public static float GetFloat(string key, float def = 0) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : def; }
		public static string GetString(string key, string def = "") { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : def; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public Color backgroundColor;
		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		public static Camera[] allCameras { get { return Scene.AllComponents().OfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z), w = h * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z), w = h * aspect;
			Vector3 l = new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
		internal bool Sees(Bounds b)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Vector3 v = WorldToViewportPoint(b.center);
			Vector3 e = WorldToViewportPoint(b.center + transform.right * b.extents.magnitude) - v;
			float r = Mathf.Abs(e.x);
			return v.z + b.extents.magnitude > nearClipPlane && v.z - b.extents.magnitude < farClipPlane
				&& v.x > -r && v.x < 1 + r && v.y > -r * aspect && v.y < 1 + r * aspect;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance); }
		/// <summary>
		/// The layerMask is ignored here, so every enabled collider can be hit. Unity only tests
		/// colliders on layers in the mask. The same applies to the overload two lines down.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(origin, direction, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			bool any = false;
			foreach (var c in Scene.AllComponents().OfType<Collider>().Where(c => c.enabled).ToList())
			{
				float d;
				Vector3 n;
				if (!c.Hit(origin, direction.normalized, out d, out n) || d > distance || (any && d >= hit.distance)) continue;
				any = true;
				hit = new RaycastHit { collider = c, distance = d, point = origin + direction.normalized * d, normal = n };
			}
			return any;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance); }
		/// <summary>
		/// Bodies that are not kinematic move only by their velocity plus gravity. Drag, mass,
		/// angular velocity and collisions play no part, unlike Unity's physics, which resolves
		/// contacts and applies drag.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (var rb in Scene.AllComponents().OfType<Rigidbody>().ToList())
				if (!rb.isKinematic)
				{
					if (rb.useGravity) rb.velocity += gravity * dt;
					rb.transform.position += rb.velocity * dt;
				}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		// the box in the object's own space
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds l = LocalBox, w = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++) w.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return w;
			}
		}
		/// <summary>
		/// Every collider is tested as its LocalBox turned with the transform (a slab test per
		/// axis). Spheres and meshes are therefore hit as boxes, whereas Unity tests the real
		/// sphere or mesh shape.
		/// </summary>
		internal bool Hit(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			Bounds b = LocalBox;
			Vector3 lo = transform.InverseTransformPoint(o), ld = transform.InverseTransformPoint(o + d) - lo;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			dist = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ld[i]) < 1e-9f) { if (lo[i] < b.min[i] || lo[i] > b.max[i]) return false; continue; }
				float t1 = (b.min[i] - lo[i]) / ld[i], t2 = (b.max[i] - lo[i]) / ld[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Mathf.Min(tmax, t2);
			}
			if (tmax < Mathf.Max(tmin, 0)) return false;
			// A ray that starts inside the box is clamped to t = 0 and reports a hit at distance
			// 0. Unity's raycasts do not detect a collider whose inside contains the ray's origin.
			float t = tmin >= 0 ? tmin : 0;
			Vector3 lp = lo + ld * t;
			dist = Vector3.Distance(o, transform.TransformPoint(lp));
			Vector3 ln = Vector3.zero; ln[axis] = -Mathf.Sign(ld[axis]);
			normal = transform.TransformDirection(ln);
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2); } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds LocalBox { get { var f = GetComponent<MeshFilter>(); return sharedMesh != null ? sharedMesh.bounds : f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.LocalBox; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public float mass = 1, drag, angularDrag = 0.05f;
		public void Sleep() { velocity = Vector3.zero; }
	}

	public struct JointSpring { public float spring, damper, targetPosition; }
	public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }
	/// <summary>
	/// Nothing in this stub reads these fields, so a wheel exerts no drive, brake, steering or
	/// suspension force. In Unity, motorTorque, brakeTorque and steerAngle act on the attached
	/// rigidbody.
	/// </summary>
	public class WheelCollider : Collider
	{
		public float mass = 1, radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		public Vector3 center;
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(verts[0], Vector3.zero);
			foreach (var v in verts) b.Encapsulate(v);
			bounds = b;
		}
		public void Clear() { verts = new Vector3[0]; triangles = new int[0]; bounds = new Bounds(); }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool own;
		// as in Unity, reading mesh gives this filter its own copy
		public Mesh mesh
		{
			get { if (!own && sharedMesh != null) { sharedMesh = (Mesh)Object.Instantiate(sharedMesh); own = true; } return sharedMesh; }
			set { sharedMesh = value; own = true; }
		}
	}

	/// <summary>
	/// Find always returns a new Shader with the given name. Unity returns null when no shader of
	/// that name exists.
	/// </summary>
	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
		public Shader shader;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; shader = source.shader; name = source.name; }
		public Material(Shader shader) { this.shader = shader; }
	}

	// a renderer beside a TextMesh has bounds that grow with the text's length and font size
	public class Renderer : Component
	{
		public bool enabled = true, castShadows, receiveShadows;
		public Material sharedMaterial;
		[NonSerialized] bool own;
		// as in Unity, reading material gives this renderer its own copy
		public Material material
		{
			get { if (!own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); own = true; } return sharedMaterial; }
			set { sharedMaterial = value; own = true; }
		}
		/// <summary>
		/// The getter only returns the single material, and the setter keeps only the first element
		/// and drops the rest. Unity keeps one material per submesh.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		internal virtual Bounds LocalBounds
		{
			get
			{
				var f = GetComponent<MeshFilter>();
				var t = GetComponent<TextMesh>();
				if (t != null) return new Bounds(Vector3.zero, t.Size());
				return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
			}
		}
		public Bounds bounds
		{
			get
			{
				Bounds l = LocalBounds, w = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++) w.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return w;
			}
		}
		// inside any enabled camera's view
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy && Camera.allCameras.Any(c => c.Sees(bounds)); } }
	}
	public class MeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public class Font : Object { }
	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize = 13;
		public float characterSize = 1f, lineSpacing = 1f, offsetZ;
		public Color color = Color.white;
		public TextAnchor anchor = TextAnchor.MiddleCenter;
		public TextAlignment alignment;
		public Font font;
		// the extent a glyph takes: half a font unit wide, one high, a tenth of a world unit per font unit
		internal Vector3 Size()
		{
			var lines = (text ?? "").Split('\n');
			float unit = (fontSize == 0 ? 13 : fontSize) * characterSize * 0.1f;
			return new Vector3(lines.Max(l => l.Length) * unit * 0.5f, lines.Length * unit * lineSpacing, 0);
		}
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[0];
		public void SetVertexCount(int n) { Array.Resize(ref points, n); }
		public void SetPosition(int i, Vector3 p) { points[i] = p; }
		/// <summary>
		/// The empty body here means widths are not stored; Unity's SetWidth changes the line's
		/// start and end widths.
		/// </summary>
		public void SetWidth(float start, float end) { }
	}
	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public float intensity = 1, range = 10, spotAngle = 30;
		public Color color = Color.white;
		public LightType type = LightType.Point;
	}

	public class AudioClip : Object
	{
		public int samples, channels = 1, frequency = 44100;
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		// a clip of a given length in seconds, for hosts
		public static AudioClip Of(string name, float seconds) { return Create(name, (int)(seconds * 44100), 1, 44100, false, false); }
	}

	public class AudioSource : Behaviour
	{
		internal static List<AudioSource> playing = new List<AudioSource>();
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500, panLevel = 1;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] bool isOn, paused;
		[NonSerialized] float pos, delay;
		public bool isPlaying { get { return isOn && !paused; } }
		public float time { get { return pos; } set { pos = value; } }
		public int timeSamples { get { return clip == null ? 0 : (int)(pos * clip.frequency); } set { pos = clip == null ? 0 : (float)value / clip.frequency; } }
		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() { Play(0); }
		// delay in samples of 44.1 kHz
		public void Play(ulong delaySamples)
		{
			if (clip == null) return;
			if (!paused) pos = 0;
			paused = false;
			isOn = true;
			delay = delaySamples / 44100f;
			if (!playing.Contains(this)) playing.Add(this);
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		/// <summary>
		/// The empty body means nothing plays here, and isPlaying and time are unchanged, whereas
		/// Unity plays the clip once on top of the source.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { isOn = false; paused = false; pos = 0; playing.Remove(this); }
		public void Pause() { if (isOn) paused = true; }
		internal static void Advance(float dt)
		{
			foreach (var s in playing.ToList())
			{
				if (s.destroyed) { playing.Remove(s); continue; }
				if (s.paused || !s.gameObject.activeInHierarchy) continue;
				float step = dt;
				if (s.delay > 0) { float d = Mathf.Min(s.delay, step); s.delay -= d; step -= d; }
				s.pos += step * s.pitch;
				if (s.clip == null || s.pos < s.clip.length) continue;
				if (s.loop && s.clip.length > 0) s.pos = Mathf.Repeat(s.pos, s.clip.length);
				else s.Stop();
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer, StopAll }
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public static AnimationClip Of(string name, float seconds) { return new AnimationClip { name = name, length = seconds }; }
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		static readonly List<Animation> all = new List<Animation>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		[NonSerialized] Dictionary<string, AnimationState> states;
		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null) { states = new Dictionary<string, AnimationState>(); foreach (var c in clips) states[c.name] = new AnimationState { clip = c, name = c.name, wrapMode = c.wrapMode }; }
				return states;
			}
		}
		public List<AnimationClip> clips = new List<AnimationClip>();
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip c, string name)
		{
			var copy = new AnimationClip { name = name, length = c.length, wrapMode = c.wrapMode };
			clips.RemoveAll(x => x.name == name);
			clips.Add(copy);
			States[name] = new AnimationState { clip = copy, name = name, wrapMode = copy.wrapMode };
		}
		public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null ? Play(clip.name) : States.Count > 0 && Play(States.Keys.First()); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode is ignored here, and every other state of this animation is stopped, because
		/// there are no layers. In Unity, StopSameLayer stops only states on the same layer.
		/// </summary>
		public bool Play(string name, PlayMode mode)
		{
			var s = this[name];
			if (s == null) return false;
			foreach (var o in States.Values) if (o != s) o.enabled = false;
			if (!s.enabled) s.time = 0;
			s.enabled = true;
			if (!all.Contains(this)) all.Add(this);
			return true;
		}
		public void Stop() { foreach (var s in States.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (var s in States.Values) s.time = 0; }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }
		public System.Collections.IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
		internal static void Advance(float dt)
		{
			foreach (var a in all.ToList())
			{
				if (a.destroyed) { all.Remove(a); continue; }
				if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
				foreach (var s in a.States.Values.Where(s => s.enabled))
				{
					s.time += dt * s.speed;
					var wm = s.wrapMode == WrapMode.Default ? a.wrapMode : s.wrapMode;
					if (s.time >= s.length && wm != WrapMode.Loop && wm != WrapMode.PingPong && wm != WrapMode.ClampForever) { s.enabled = false; s.time = 0; }
				}
			}
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color32[width * height];
		}
		Texture2D() { }
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] c) { Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length)); }
		public void Apply() { }
		public void Apply(bool mip) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
		// the screen is blank headless: what is read from it is black
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (x + destX < width && y + destY < height) pixels[(y + destY) * width + x + destX] = new Color32(0, 0, 0, 255);
		}
		public byte[] EncodeToPNG() { return Png.Encode(width, height, pixels); }
		/// <summary>
		/// Only 8-bit RGB or RGBA PNG data loads here; anything else, JPEG included, returns false
		/// and leaves the texture as it was. Unity's LoadImage also decodes JPEG.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			var p = Png.Decode(data, out w, out h);
			if (p == null) return false;
			width = w; height = h; pixels = p;
			return true;
		}
	}

	public struct WebCamDevice { public string name; public bool isFrontFacing; }
	// one stand-in device whose frames are a plain generated picture: a gradient that shifts with time
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Stand-in camera", isFrontFacing = true } }; } }
		public string deviceName;
		public bool isPlaying { get; private set; }
		public WebCamTexture() : this(128, 128, 15) { }
		public WebCamTexture(int w, int h, int fps) : this(devices[0].name, w, h) { }
		public WebCamTexture(string device, int w, int h) { deviceName = device; width = w; height = h; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public Color32[] GetPixels32() { return GetPixels32(new Color32[width * height]); }
		public Color32[] GetPixels32(Color32[] c)
		{
			int shift = Time.frameCount;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width && y * width + x < c.Length; x++)
					c[y * width + x] = new Color32((byte)(x * 255 / Math.Max(1, width - 1)), (byte)(y * 255 / Math.Max(1, height - 1)), (byte)(shift & 255), 255);
			return c;
		}
	}

	// PNG files: 8-bit RGBA written with zlib deflate; RGB and RGBA 8-bit read back
	static class Png
	{
		static uint[] crcTable;
		static uint Crc(byte[] b, int off, int len)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; crcTable[n] = c; }
			}
			uint r = 0xFFFFFFFFu;
			for (int i = off; i < off + len; i++) r = crcTable[(r ^ b[i]) & 0xFF] ^ (r >> 8);
			return r ^ 0xFFFFFFFFu;
		}
		static void Chunk(BinaryWriter w, string type, byte[] data)
		{
			var buf = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, buf, 0);
			Array.Copy(data, 0, buf, 4, data.Length);
			w.Write(BE(data.Length)); w.Write(buf); w.Write(BE((int)Crc(buf, 0, buf.Length)));
		}
		static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		internal static byte[] Encode(int width, int height, Color32[] px)
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var c = px[y * width + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var o = new MemoryStream();
			var w = new BinaryWriter(o);
			w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new MemoryStream();
			ihdr.Write(BE(width), 0, 4); ihdr.Write(BE(height), 0, 4); ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(w, "IHDR", ihdr.ToArray());
			Chunk(w, "IDAT", z.ToArray());
			Chunk(w, "IEND", new byte[0]);
			return o.ToArray();
		}
		internal static Color32[] Decode(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null || d.Length < 8 || d[0] != 137 || d[1] != 80) return null;
			int pos = 8, colorType = 6;
			var idat = new MemoryStream();
			while (pos + 8 <= d.Length)
			{
				int len = d[pos] << 24 | d[pos + 1] << 16 | d[pos + 2] << 8 | d[pos + 3];
				string type = System.Text.Encoding.ASCII.GetString(d, pos + 4, 4);
				if (type == "IHDR")
				{
					width = d[pos + 8] << 24 | d[pos + 9] << 16 | d[pos + 10] << 8 | d[pos + 11];
					height = d[pos + 12] << 24 | d[pos + 13] << 16 | d[pos + 14] << 8 | d[pos + 15];
					colorType = d[pos + 17];
					if (d[pos + 16] != 8 || (colorType != 2 && colorType != 6)) return null;
				}
				else if (type == "IDAT") idat.Write(d, pos + 8, len);
				pos += 12 + len;
			}
			int bpp = colorType == 6 ? 4 : 3, stride = width * bpp;
			var raw = new MemoryStream();
			idat.Position = 0;
			using (var zs = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionMode.Decompress)) zs.CopyTo(raw);
			byte[] r = raw.ToArray(), prev = new byte[stride], cur = new byte[stride];
			var px = new Color32[width * height];
			for (int row = 0; row < height; row++)
			{
				int f = r[row * (stride + 1)];
				Array.Copy(r, row * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					cur[i] = (byte)(cur[i] + add);
				}
				int y = height - 1 - row;
				for (int x = 0; x < width; x++)
					px[y * width + x] = new Color32(cur[x * bpp], cur[x * bpp + 1], cur[x * bpp + 2], bpp == 4 ? cur[x * bpp + 3] : (byte)255);
				var t = prev; prev = cur; cur = t;
			}
			return px;
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		// encoded as a browser sends a form
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	// real HTTP GET and POST, and file:// reads
	public class WWW : IDisposable
	{
		static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly System.Threading.Tasks.Task<byte[]> task;
		public string url { get; private set; }
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try { task = System.Threading.Tasks.Task.FromResult(File.ReadAllBytes(new Uri(url).LocalPath)); }
				catch (Exception e) { task = System.Threading.Tasks.Task.FromException<byte[]>(e); }
				return;
			}
			task = System.Threading.Tasks.Task.Run(async () =>
			{
				System.Net.Http.HttpResponseMessage r;
				if (postData == null) r = await http.GetAsync(url);
				else
				{
					var content = new System.Net.Http.ByteArrayContent(postData);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					r = await http.PostAsync(url, content);
				}
				if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
				return await r.Content.ReadAsByteArrayAsync();
			});
		}
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the task finishes. Unity's WWW reports partial progress
		/// while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
		public string error
		{
			get
			{
				if (!task.IsCompleted) return null;
				if (!task.IsFaulted) return null;
				var e = task.Exception.GetBaseException();
				return e.Message;
			}
		}
		/// <summary>
		/// Before the task finishes, or after a failure, this returns an empty array. Unity throws
		/// if bytes is read before the download is done.
		/// </summary>
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string data { get { return text; } }
		// null when the load failed or the bytes are no picture
		public Texture2D texture { get { var t = new Texture2D(2, 2); return t.LoadImage(bytes) ? t : null; } }
		public void Dispose() { }
	}

	public class GUIStyle
	{
		public float fixedHeight;
		public int fontSize;
		public TextAnchor alignment;
	}
	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle();
	}
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent(string t) { text = t; }
		public GUIContent(Texture i) { image = i; }
	}
	// immediate-mode GUI: a button is pressed when the host's click of this frame falls in its rect
	// (GUI y grows downward from the top of the screen)
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static int depth;
		public static bool enabled = true;
		/// <summary>
		/// A button counts as clicked on the frame the left button goes down inside its rect.
		/// Unity's GUI.Button returns true when the mouse is released inside a button it was
		/// pressed on.
		/// </summary>
		static bool Clicked(Rect r)
		{
			if (!enabled || !Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return r.Contains(new Vector2(m.x, Screen.height - m.y));
		}
		public static bool Button(Rect r, Texture image) { return Clicked(r); }
		public static bool Button(Rect r, string text) { return Clicked(r); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Clicked(r); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Clicked(r); }
		public static bool Button(Rect r, GUIContent content) { return Clicked(r); }
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { }
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static void Box(Rect r, string text) { }
	}
}
