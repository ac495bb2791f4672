// Stand-in for Unity's player loop: the one world of objects, the life-cycle messages, coroutines,
// frames, scene loading and the record of what the game made the device do (sounds, links, ads).
// The host (example/) drives it; Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> lstObjects = new List<GameObject>();
		internal static List<Coroutine> lstRoutines = new List<Coroutine>();
		internal static bool blnBuilding;
		internal static int intFrame;
		static readonly List<KeyValuePair<string, Action>> lstScenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> dicMethods = new Dictionary<string, MethodInfo>();
		static readonly HashSet<long> setTouching = new HashSet<long>();
		static int intPendingLevel = -1;

		public static float fltStep = 1f / 30f;
		public static Action<string> Output;
		public static readonly List<string> lstRecords = new List<string>();

		public static void Record(string strLine)
		{
			lstRecords.Add(strLine);
			Output?.Invoke(strLine);
		}

		public static void RegisterScene(string strName, Action actBuild) { lstScenes.Add(new KeyValuePair<string, Action>(strName, actBuild)); }

		public static int SceneIndex(string strName) { return lstScenes.FindIndex(k => k.Key == strName); }

		public static string SceneName(int intIndex) { return intIndex >= 0 && intIndex < lstScenes.Count ? lstScenes[intIndex].Key : ""; }

		/// <summary>Empties the world, persistent objects too, and sets the clock back.</summary>
		public static void Reset()
		{
			foreach (GameObject go in lstObjects.ToArray()) if (go.transform.parent == null) DestroyObject(go);
			lstObjects.Clear();
			lstRoutines.Clear();
			setTouching.Clear();
			lstRecords.Clear();
			intPendingLevel = -1;
			Time.dblTime = 0;
			Time.dblLevelStart = 0;
			Time.timeScale = 1;
			Input.Clear();
		}

		internal static void RequestLoad(int intIndex) { intPendingLevel = intIndex; }

		/// <summary>Destroys the scene's objects but those kept (and prefabs), then builds and wakes the scene.</summary>
		public static void Load(int intIndex)
		{
			if (intIndex < 0 || intIndex >= lstScenes.Count) { Record("exception: no scene " + intIndex); return; }
			foreach (GameObject go in lstObjects.ToArray())
				if (go.transform.parent == null && !go.blnKeep && !go.blnPrefab) DestroyObject(go);
			setTouching.Clear();
			Application.intLoaded = intIndex;
			Time.dblLevelStart = Time.dblTime;
			Record("load: " + lstScenes[intIndex].Key);
			int intFirst = lstObjects.Count;
			blnBuilding = true;
			try { lstScenes[intIndex].Value(); }
			finally { blnBuilding = false; }
			foreach (GameObject go in lstObjects.GetRange(intFirst, lstObjects.Count - intFirst).ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.lstComponents.ToArray()) Wake(c);
		}

		internal static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in lstObjects.ToArray()) if (go.activeInHierarchy) yield return go;
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.lstComponents.ToArray())
					if (c is Behaviour b && !b.blnDestroyed && b.enabled && go.activeInHierarchy) yield return b;
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || b.blnDestroyed || !c.gameObject.activeInHierarchy) return;
			if (!b.blnAwoken) { b.blnAwoken = true; Invoke(b, "Awake"); }
			if (b.enabled && !b.blnOnEnabled && c.gameObject.activeInHierarchy) { b.blnOnEnabled = true; Invoke(b, "OnEnable"); }
		}

		static void Walk(GameObject go, Action<GameObject> act)
		{
			if (!go.blnActiveSelf) return;
			act(go);
			foreach (Transform t in go.transform.lstChildren.ToArray()) Walk(t.gameObject, act);
		}

		internal static void Activate(GameObject go)
		{
			Walk(go, g => { foreach (Component c in g.lstComponents.ToArray()) Wake(c); });
		}

		internal static void Deactivate(GameObject go)
		{
			Walk(go, g =>
			{
				foreach (Component c in g.lstComponents.ToArray())
				{
					if (!(c is Behaviour b)) continue;
					if (b.blnOnEnabled) { b.blnOnEnabled = false; Invoke(b, "OnDisable"); }
					if (b is MonoBehaviour mb) StopRoutines(mb, null);
				}
			});
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.blnDestroyed) return;
			if (go.activeInHierarchy) Deactivate(go);
			go.transform.parent = null;
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.blnDestroyed = true;
			foreach (Component c in go.lstComponents) c.blnDestroyed = true;
			lstObjects.Remove(go);
			foreach (Transform t in go.transform.lstChildren.ToArray()) MarkDestroyed(t.gameObject);
		}

		/// <summary>Keeps a built hierarchy out of the world, as Unity keeps its prefab assets.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.blnPrefab = true;
			return go;
		}

		// ---- Instantiate ----

		internal static Object Copy(Object original, Vector3? v3Position, Quaternion? qRotation)
		{
			GameObject goSource = original as GameObject ?? (original as Component)?.gameObject;
			if (goSource == null) return null;
			Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool blnWasBuilding = blnBuilding;
			blnBuilding = true;
			GameObject goCopy;
			try
			{
				goCopy = CopyTree(goSource, null, dicMap);
				goCopy.name = goSource.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in dicMap)
					if (kv.Key is Component cFrom && !(kv.Key is Transform)) CopyFields(cFrom, (Component)kv.Value, dicMap);
				if (v3Position.HasValue) goCopy.transform.position = v3Position.Value;
				if (qRotation.HasValue) goCopy.transform.rotation = qRotation.Value;
			}
			finally { blnBuilding = blnWasBuilding; }
			if (!blnBuilding && goCopy.activeInHierarchy) Activate(goCopy);
			return original is Component ? dicMap[original] : goCopy;
		}

		static GameObject CopyTree(GameObject goFrom, Transform trParent, Dictionary<Object, Object> dicMap)
		{
			GameObject goTo = new GameObject(goFrom.name) { tag = goFrom.tag, layer = goFrom.layer };
			goTo.blnActiveSelf = goFrom.blnActiveSelf;
			goTo.transform.parent = trParent;
			goTo.transform.localPosition = goFrom.transform.localPosition;
			goTo.transform.localRotation = goFrom.transform.localRotation;
			goTo.transform.localScale = goFrom.transform.localScale;
			dicMap[goFrom] = goTo;
			dicMap[goFrom.transform] = goTo.transform;
			foreach (Component c in goFrom.lstComponents)
			{
				if (c is Transform) continue;
				Component cTo = (Component)Activator.CreateInstance(c.GetType());
				cTo.gameObject = goTo;
				goTo.lstComponents.Add(cTo);
				dicMap[c] = cTo;
			}
			foreach (Transform t in goFrom.transform.lstChildren) CopyTree(t.gameObject, goTo.transform, dicMap);
			return goTo;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			// A public field marked NonSerialized is still copied by Instantiate here, unlike
			// Unity, which does not serialize it.
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField))) && !fi.IsInitOnly && !fi.IsLiteral) yield return fi;
		}

		static void CopyFields(object objFrom, object objTo, Dictionary<Object, Object> dicMap)
		{
			foreach (FieldInfo fi in SerializedFields(objFrom.GetType())) fi.SetValue(objTo, CopyValue(fi.GetValue(objFrom), dicMap));
		}

		static object CopyValue(object objValue, Dictionary<Object, Object> dicMap)
		{
			if (objValue == null) return null;
			if (objValue is Object o) return dicMap.TryGetValue(o, out Object oTo) ? oTo : o;
			if (objValue is Array arr)
			{
				Array arrTo = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) arrTo.SetValue(CopyValue(arr.GetValue(i), dicMap), i);
				return arrTo;
			}
			Type t = objValue.GetType();
			if (objValue is IList lst)
			{
				IList lstTo = (IList)Activator.CreateInstance(t);
				foreach (object o2 in lst) lstTo.Add(CopyValue(o2, dicMap));
				return lstTo;
			}
			if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false))
			{
				object objTo = Activator.CreateInstance(t);
				CopyFields(objValue, objTo, dicMap);
				return objTo;
			}
			return objValue;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string strName, int intArgs)
		{
			string strKey = type.FullName + ":" + strName + ":" + intArgs;
			if (dicMethods.TryGetValue(strKey, out MethodInfo miFound)) return miFound;
			MethodInfo miZero = null;
			for (Type t = type; t != null && miFound == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != strName) continue;
					int intCount = mi.GetParameters().Length;
					if (intCount == intArgs) { miFound = mi; break; }
					if (intCount == 0 && miZero == null) miZero = mi;
				}
			miFound = miFound ?? miZero;
			dicMethods[strKey] = miFound;
			return miFound;
		}

		/// <summary>Calls a message by name on one behaviour; an exception is printed, as Unity does.</summary>
		internal static bool Invoke(Component c, string strMethod, params object[] arrArgs)
		{
			MethodInfo mi = FindMethod(c.GetType(), strMethod, arrArgs.Length);
			if (mi == null) return false;
			try
			{
				object objResult = mi.Invoke(c, mi.GetParameters().Length == 0 ? null : arrArgs);
				if (objResult is IEnumerator ie && c is MonoBehaviour mb) StartRoutine(mb, ie, null);
			}
			catch (TargetInvocationException e) { Fault(e.InnerException, c, strMethod); }
			catch (Exception e) { Fault(e, c, strMethod); }
			return true;
		}

		static void Fault(Exception e, Component c, string strMethod)
		{
			// An exception thrown by a message or a coroutine is added to lstRecords and passed to
			// Output, where Unity logs it to its console; the frame goes on either way.
			Record("exception: " + e.GetType().Name + ": " + e.Message + " (" + c.GetType().Name + "." + strMethod + ")");
		}

		/// <summary>Sends a message to every behaviour on the object, as SendMessage does.</summary>
		public static void Send(GameObject go, string strMethod, params object[] arrArgs)
		{
			// A message that no behaviour has a method for is skipped silently here, where Unity's
			// SendMessage, with its default options, logs an error.
			if (go == null) return;
			foreach (Component c in go.lstComponents.ToArray())
				if (c is Behaviour && !c.blnDestroyed) Invoke(c, strMethod, arrArgs);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator ie, string strName)
		{
			if (ie == null) return null;
			// Starting a coroutine on an inactive object gives null and records nothing, where
			// Unity logs an error.
			if (!mb.gameObject.activeInHierarchy) return null;
			Coroutine co = new Coroutine { mbOwner = mb, ieRoutine = ie, strName = strName };
			lstRoutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopRoutines(MonoBehaviour mb, string strName)
		{
			foreach (Coroutine co in lstRoutines)
				if (co.mbOwner == (object)mb && (strName == null || co.strName == strName)) co.blnDone = true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.ieRoutine.MoveNext()) { co.blnDone = true; return; }
			}
			catch (Exception e)
			{
				co.blnDone = true;
				Fault(e, co.mbOwner, co.strName ?? co.ieRoutine.GetType().Name);
				return;
			}
			object objWait = co.ieRoutine.Current;
			co.blnEndOfFrame = objWait is WaitForEndOfFrame;
			// Only WaitForSeconds and WaitForEndOfFrame are told apart. Any other yielded value
			// resumes on the next frame, a Coroutine included, where Unity waits for a yielded
			// Coroutine to finish.
			co.dblResumeAt = objWait is WaitForSeconds w ? Time.dblTime + w.fltSeconds : -1;
			co.intFrame = intFrame;
		}

		static void RunRoutines(bool blnEndOfFrame)
		{
			foreach (Coroutine co in lstRoutines.ToArray())
			{
				if (co.blnDone || co.blnEndOfFrame != blnEndOfFrame) continue;
				if (co.mbOwner.blnDestroyed || !co.mbOwner.gameObject.activeInHierarchy) { co.blnDone = true; continue; }
				if (blnEndOfFrame ? co.intFrame > intFrame : (co.dblResumeAt >= 0 ? Time.dblTime + 1e-6 < co.dblResumeAt : co.intFrame >= intFrame)) continue;
				Step(co);
			}
			lstRoutines.RemoveAll(co => co.blnDone);
		}

		// ---- the frame ----

		/// <summary>Runs one frame: time, triggers, Starts, Updates, coroutines, end of frame, a pending load.</summary>
		public static void Frame()
		{
			intFrame++;
			// Each frame advances by the fixed fltStep, scaled by timeScale. Triggers are tested
			// once per frame here, not in a separate fixed-step loop as Unity's physics runs.
			Time.deltaTime = fltStep * Time.timeScale;
			Time.dblTime += Time.deltaTime;
			Triggers();
			RunStarts();
			foreach (Behaviour b in LiveBehaviours())
				if (b.blnStarted && !b.blnDestroyed && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "Update");
			RunStarts();
			RunRoutines(false);
			RunRoutines(true);
			Input.Clear();
			if (intPendingLevel >= 0)
			{
				int intLevel = intPendingLevel;
				intPendingLevel = -1;
				Load(intLevel);
			}
		}

		static void RunStarts()
		{
			foreach (Behaviour b in LiveBehaviours())
				if (!b.blnStarted && b.blnAwoken) { b.blnStarted = true; Invoke(b, "Start"); }
		}

		/// <summary>Runs frames until the given game-clock seconds have passed (or as many frames at scale 0).</summary>
		public static void Wait(float fltSeconds)
		{
			int intFrames = (int)Math.Round(fltSeconds / fltStep);
			for (int i = 0; i < intFrames; i++) Frame();
		}

		/// <summary>
		/// Only OnTriggerEnter is ever sent, never OnTriggerStay or OnTriggerExit. A pair counts
		/// with no Rigidbody, which Unity requires on one side, and each pair is tested as two
		/// axis-aligned boxes.
		/// </summary>
		static void Triggers()
		{
			List<Collider> lstColliders = new List<Collider>();
			foreach (GameObject go in Live())
				foreach (Component c in go.lstComponents)
					if (c is Collider col && col.enabled) lstColliders.Add(col);
			HashSet<long> setNow = new HashSet<long>();
			List<Collider[]> lstEnter = new List<Collider[]>();
			for (int i = 0; i < lstColliders.Count; i++)
				for (int j = i + 1; j < lstColliders.Count; j++)
				{
					Collider a = lstColliders[i], b = lstColliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Bounds().Intersects(b.Bounds())) continue;
					long lngKey = ((long)Math.Min(a.intId, b.intId) << 32) | (uint)Math.Max(a.intId, b.intId);
					setNow.Add(lngKey);
					if (!setTouching.Contains(lngKey)) lstEnter.Add(new[] { a, b });
				}
			setTouching.Clear();
			setTouching.UnionWith(setNow);
			foreach (Collider[] pair in lstEnter)
			{
				if (pair[0].gameObject.activeInHierarchy && pair[1].gameObject.activeInHierarchy) Send(pair[0].gameObject, "OnTriggerEnter", pair[1]);
				if (pair[0].gameObject.activeInHierarchy && pair[1].gameObject.activeInHierarchy) Send(pair[1].gameObject, "OnTriggerEnter", pair[0]);
			}
		}
	}
}
