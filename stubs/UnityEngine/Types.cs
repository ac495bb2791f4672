// Stand-in for Unity's value types and static services that the game calls: vectors, quaternions,
// colours, Mathf, Random, Time, Screen, Input (set by the host), Application, PlayerPrefs (kept in a
// file), Debug and QualitySettings. Unity itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum Space { World, Self }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Space, Escape, Return, A, D, S, W }

	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 MoveTowards(Vector3 from, Vector3 to, float fltMax)
		{
			Vector3 v3 = to - from;
			float m = v3.magnitude;
			return m <= fltMax || m == 0 ? to : from + v3 / m * fltMax;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
	}

	[Serializable]
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			return 2f * Vector3.Dot(u, v) * u + (q.w * q.w - Vector3.Dot(u, u)) * v + 2f * q.w * Vector3.Cross(u, v);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
			if (r == Vector3.zero) r = new Vector3(1, 0, 0);
			Vector3 u = Vector3.Cross(f, r);
			float fltTrace = r.x + u.y + f.z;
			Quaternion q;
			if (fltTrace > 0)
			{
				float s = (float)Math.Sqrt(fltTrace + 1) * 2;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			else if (r.x > u.y && r.x > f.z)
			{
				float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (u.y > f.z)
			{
				float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
			}
			return q;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			float fltDot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (fltDot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); fltDot = -fltDot; }
			float fltA = 1 - t, fltB = t;
			if (fltDot < 0.9995f)
			{
				double dblTheta = Math.Acos(fltDot), dblSin = Math.Sin(dblTheta);
				fltA = (float)(Math.Sin((1 - t) * dblTheta) / dblSin);
				fltB = (float)(Math.Sin(t * dblTheta) / dblSin);
			}
			Quaternion q = new Quaternion(a.x * fltA + b.x * fltB, a.y * fltA + b.y * fltB, a.z * fltA + b.z * fltB, a.w * fltA + b.w * fltB);
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	[Serializable]
	public struct LayerMask
	{
		/// <summary>The one table of layer names; a layer's number is its place here.</summary>
		static readonly string[] arrNames = { "Default", "Enemy", "DruidShadow", "DragonShadow", "KnightShadow", "Terrain", "Player", "Gems", "PathGems" };
		[SerializeField] int intMask;
		public int value { get { return intMask; } set { intMask = value; } }
		public static implicit operator int(LayerMask lm) { return lm.intMask; }
		public static implicit operator LayerMask(int intValue) { return new LayerMask { intMask = intValue }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(arrNames, layerName); }
		public static int GetMask(params string[] layerNames)
		{
			int intMask = 0;
			foreach (string s in layerNames) if (NameToLayer(s) >= 0) intMask |= 1 << NameToLayer(s);
			return intMask;
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float f, float min, float max) { return f < min ? min : (f > max ? max : f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public static class Random
	{
		static System.Random rnd = new System.Random();
		public static void InitState(int seed) { rnd = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
		public static float Range(float min, float max) { return min + rnd.Next(0, (1 << 24) + 1) / (float)(1 << 24) * (max - min); }
	}

	public static class Time
	{
		internal static double dblTime, dblLevelStart;
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)dblTime; } }
		public static float timeSinceLevelLoad { get { return (float)(dblTime - dblLevelStart); } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields in this stub; in Unity, Screen.width and Screen.height are
		/// read-only properties that report the real window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	/// <summary>Input for the next frame, set by the host and cleared after each frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> setKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> setKeysBefore = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> dicAxes = new Dictionary<string, float>();
		public static readonly List<Touch> lstTouches = new List<Touch>();
		public static bool blnMouseHeld, blnMouseUp;
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return lstTouches.Count; } }
		public static Touch GetTouch(int index) { return lstTouches[index]; }
		public static bool GetKey(KeyCode key) { return setKeys.Contains(key); }
		/// <summary>True on the frame the key goes down: held now and not in the frame before.</summary>
		public static bool GetKeyDown(KeyCode key) { return setKeys.Contains(key) && !setKeysBefore.Contains(key); }
		/// <summary>
		/// Only button 0 exists in this stub, so any other button always reads false, whereas Unity
		/// also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && blnMouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && blnMouseUp; }
		public static float GetAxis(string axisName) { return dicAxes.TryGetValue(axisName, out float f) ? f : 0; }
		internal static void Clear() { setKeysBefore.Clear(); setKeysBefore.UnionWith(setKeys); setKeys.Clear(); dicAxes.Clear(); lstTouches.Clear(); blnMouseUp = false; }
	}

	public static class Application
	{
		internal static int intLoaded;
		/// <summary>
		/// Here it is only a stored field, while Unity paces rendering to this rate once it is set.
		/// </summary>
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return Engine.SceneName(intLoaded); } }
		public static int loadedLevel { get { return intLoaded; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		/// <summary>
		/// This stub opens nothing and only hands a "url: " line to Engine.Record, whereas Unity
		/// opens the address in the system's browser or store.
		/// </summary>
		public static void OpenURL(string url) { Engine.Record("url: " + url); }
		/// <summary>
		/// No image is written here, and only the file name and size factor are recorded, while
		/// Unity saves a PNG enlarged by superSize.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) { Engine.Record("screenshot: " + filename + " x" + superSize); }
	}

	public static class QualitySettings
	{
		public static int intLevel;
		/// <summary>
		/// Only the index is kept and applyExpensiveChanges is ignored, whereas Unity switches the
		/// real quality settings and uses that flag to decide whether costly changes are applied.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { intLevel = index; }
	}

	public static class Debug
	{
		/// <summary>
		/// Goes to Engine.Record with a "log: " prefix instead of Unity's console.
		/// </summary>
		public static void Log(object message) { Engine.Record("log: " + message); }
	}

	/// <summary>Kept in a file (PLAYERPREFS_FILE, else PlayerPrefs.txt in the working folder).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> dicValues;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (dicValues != null) return dicValues;
				dicValues = new Dictionary<string, string>();
				if (File.Exists(Path))
					foreach (string s in File.ReadAllLines(Path))
					{
						int i = s.IndexOf('\t');
						if (i > 0) dicValues[s.Substring(0, i)] = s.Substring(i + 1);
					}
				return dicValues;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string s) && int.TryParse(s, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			List<string> lstLines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lstLines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(Path, lstLines);
		}
		public static void DeleteAll() { Values.Clear(); Save(); }
		/// <summary>Drops what was read, so the file is read again (a new run of the game).</summary>
		public static void Reload() { dicValues = null; }
	}
}
