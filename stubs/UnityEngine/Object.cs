// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour: the members the
// game calls, with Unity's meaning (a destroyed object equals null, Instantiate copies a hierarchy,
// prefabs stay out of the world). Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		static int intNextId;
		internal int intId = ++intNextId;
		internal bool blnDestroyed;
		string strName = "";

		public virtual string name { get { return strName; } set { strName = value; } }

		public int GetInstanceID() { return intId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.blnDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }

		public override int GetHashCode() { return intId; }

		public override string ToString() { return name; }

		/// <summary>
		/// Destroy acts at once here, not at the end of the frame as in Unity. OnDestroy is never
		/// sent, and a destroyed component gets no OnDisable either.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) Engine.DestroyObject(go);
			else if (obj is Component c) { c.gameObject.lstComponents.Remove(c); c.blnDestroyed = true; }
			else obj.blnDestroyed = true;
		}

		public static Object Instantiate(Object original) { return Engine.Copy(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Copy(original, position, rotation); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.blnKeep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> lstFound = new List<Object>();
			foreach (GameObject go in Engine.Live())
				foreach (Component c in go.lstComponents)
					if (type.IsInstanceOfType(c)) lstFound.Add(c);
			Array arr = Array.CreateInstance(type, lstFound.Count);
			for (int i = 0; i < lstFound.Count; i++) arr.SetValue(lstFound[i], i);
			return (Object[])arr;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> lstComponents = new List<Component>();
		internal bool blnActiveSelf = true;
		internal bool blnPrefab;
		internal bool blnKeep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			lstComponents.Add(transform);
			Engine.lstObjects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return blnActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (blnDestroyed || !blnActiveSelf) return false;
				Transform trParent = transform.parent;
				return trParent == null ? !blnPrefab : trParent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value == blnActiveSelf || blnDestroyed) return;
			bool blnWasActive = activeInHierarchy;
			if (!value && blnWasActive) Engine.Deactivate(this);
			blnActiveSelf = value;
			if (value && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			lstComponents.Add(c);
			if (activeInHierarchy && !Engine.blnBuilding) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in lstComponents) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> lst = new List<T>();
			foreach (Component c in lstComponents) if (c is T t) lst.Add(t);
			return lst.ToArray();
		}

		public bool CompareTag(string strTag) { return tag == strTag; }

		public void SendMessage(string methodName) { Engine.Send(this, methodName); }

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Live()) if (go.name == name) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.Live()) if (go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> lst = new List<GameObject>();
			foreach (GameObject go in Engine.Live()) if (go.tag == tag) lst.Add(go);
			return lst.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public bool CompareTag(string strTag) { return gameObject.tag == strTag; }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool blnEnabled = true;
		internal bool blnAwoken, blnStarted, blnOnEnabled;

		public bool enabled
		{
			get { return blnEnabled; }
			set
			{
				if (value == blnEnabled) return;
				blnEnabled = value;
				if (!blnAwoken || gameObject == null || !gameObject.activeInHierarchy) return;
				if (value && !blnOnEnabled) { blnOnEnabled = true; Engine.Invoke(this, "OnEnable"); }
				else if (!value && blnOnEnabled) { blnOnEnabled = false; Engine.Invoke(this, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo mi = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (mi == null) { Engine.Record("exception: Coroutine '" + methodName + "' couldn't be started (" + GetType().Name + ")"); return null; }
			IEnumerator ie = (IEnumerator)mi.Invoke(this, value == null ? null : new[] { value });
			return Engine.StartRoutine(this, ie, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }

		public void StopAllCoroutines() { Engine.StopRoutines(this, null); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float fltSeconds;
		public WaitForSeconds(float seconds) { fltSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mbOwner;
		internal IEnumerator ieRoutine;
		internal string strName;
		internal bool blnDone, blnEndOfFrame;
		internal double dblResumeAt = -1;
		internal int intFrame;
	}

	public class Transform : Component, IEnumerable
	{
		Transform trParent;
		internal List<Transform> lstChildren = new List<Transform>();
		[SerializeField] Vector3 v3Local;
		[SerializeField] Quaternion qLocal = Quaternion.identity;
		[SerializeField] Vector3 v3Scale = Vector3.one;

		public Transform parent
		{
			get { return trParent; }
			// Setting parent keeps the local position, rotation and scale, so the world position
			// changes, unlike Unity's parent setter, which keeps the world pose.
			set
			{
				if (trParent != null) trParent.lstChildren.Remove(this);
				trParent = value;
				if (value != null) value.lstChildren.Add(this);
			}
		}

		public Transform root { get { return trParent == null ? this : trParent.root; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(lstChildren).GetEnumerator(); }
		internal void SetSiblingFirst() { if (trParent != null) { trParent.lstChildren.Remove(this); trParent.lstChildren.Insert(0, this); } }

		public Vector3 localPosition { get { return v3Local; } set { v3Local = value; } }
		public Quaternion localRotation { get { return qLocal; } set { qLocal = value; } }
		public Vector3 localScale { get { return v3Scale; } set { v3Scale = value; } }
		public Vector3 lossyScale { get { return trParent == null ? v3Scale : Vector3.Scale(trParent.lossyScale, v3Scale); } }

		public Vector3 position
		{
			get { return trParent == null ? v3Local : trParent.position + trParent.rotation * Vector3.Scale(trParent.lossyScale, v3Local); }
			set
			{
				if (trParent == null) { v3Local = value; return; }
				Vector3 v3 = Quaternion.Inverse(trParent.rotation) * (value - trParent.position);
				Vector3 v3S = trParent.lossyScale;
				v3Local = new Vector3(v3S.x == 0 ? 0 : v3.x / v3S.x, v3S.y == 0 ? 0 : v3.y / v3S.y, v3S.z == 0 ? 0 : v3.z / v3S.z);
			}
		}

		public Quaternion rotation
		{
			get { return trParent == null ? qLocal : trParent.rotation * qLocal; }
			set { qLocal = trParent == null ? value : Quaternion.Inverse(trParent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Only direct children are matched, by exact name. A path with slashes, which Unity's Find
		/// walks, finds nothing here.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform t in lstChildren) if (t.name == name) return t;
			return null;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 v3 = worldPosition - position;
			if (v3.sqrMagnitude > 0) rotation = Quaternion.LookRotation(v3);
		}
	}
}
