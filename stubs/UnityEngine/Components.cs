// Stand-in for Unity's camera, animator, audio, renderers, particles and the Android bridge: what
// the game calls, recorded and printed where a device would act (sounds, intents). No renderer,
// sound device or phone is rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A plain top-down view about the camera's x and z, scaled by the field of view.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Live())
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		float Scale { get { return (orthographic ? orthographicSize * 10 : fieldOfView) / 1200f; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v3 = transform.position;
			Vector3 v3Origin = new Vector3(v3.x + (position.x - Screen.width / 2f) * Scale, v3.y, v3.z + (position.y - Screen.height / 2f) * Scale);
			return new Ray(v3Origin, Vector3.down);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v3 = transform.position;
			return new Vector3((position.x - v3.x) / Scale + Screen.width / 2f, (position.z - v3.z) / Scale + Screen.height / 2f, v3.y - position.y);
		}
	}

	/// <summary>
	/// Bools, and the clip events of the scene: when a bool turns true, each method paired with it
	/// is sent to the object on the next frame.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> dicBools = new Dictionary<string, bool>();
		public List<string> lstEvents = new List<string>();
		readonly List<KeyValuePair<int, string>> lstPending = new List<KeyValuePair<int, string>>();

		/// <summary>Scene set-up: when strBool turns true, strMethod is sent the next frame.</summary>
		public void AddEvent(string strBool, string strMethod) { lstEvents.Add(strBool + "=" + strMethod); }

		public bool GetBool(string name) { return dicBools.TryGetValue(name, out bool b) && b; }

		public void SetBool(string name, bool value)
		{
			if (value && !GetBool(name))
				foreach (string s in lstEvents)
					if (s.StartsWith(name + "=")) lstPending.Add(new KeyValuePair<int, string>(Engine.intFrame, s.Substring(name.Length + 1)));
			dicBools[name] = value;
		}

		void Update()
		{
			foreach (KeyValuePair<int, string> kv in lstPending.ToArray())
				if (kv.Key < Engine.intFrame)
				{
					lstPending.Remove(kv);
					Engine.Send(gameObject, kv.Value);
				}
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string strName) { name = strName; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Engine.Record("sound: " + (clip == null ? "none" : clip.name)); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Engine.Record("sound: " + (clip == null ? "none" : clip.name)); }
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float startSize = 1;
		public int maxParticles = 1000;
		public int intEmitted;
		public void Emit(int count) { intEmitted += count; }
	}

	/// <summary>The phone is not rebuilt: a Java object keeps its class name and the calls made on it.</summary>
	public class AndroidJavaObject
	{
		public string strClass;
		public readonly List<string> lstCalls = new List<string>();

		public AndroidJavaObject(string className, params object[] args) { strClass = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			lstCalls.Add(methodName + " " + string.Join("=", args));
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject ajo)
				Engine.Record("intent: " + string.Join("; ", ajo.lstCalls));
			else lstCalls.Add(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			object obj = typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(fieldName);
			return (T)obj;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
