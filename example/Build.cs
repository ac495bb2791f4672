// What Unity's editor would hold for the scenes: small helpers that make objects, controls and
// prefabs with blank art and plain numbers, as the scene files would.
using System;
using System.Reflection;
using UnityEngine;

public static class Build {

	public static GameObject Go (string strName, GameObject objParent = null, float x = 0, float y = 0, float z = 0, string strTag = null, string strLayer = null) {
		GameObject go = new GameObject (strName);
		if (objParent != null) {
			go.transform.parent = objParent.transform;
		}
		go.transform.localPosition = new Vector3 (x, y, z);
		if (strTag != null) {
			go.tag = strTag;
		}
		if (strLayer != null) {
			go.layer = LayerMask.NameToLayer (strLayer);
		}
		return go;
	}

	public static GameObject Prefab (string strName, string strTag = null, string strLayer = null) {
		// The object is made unparented at the origin with the given tag and layer, then passed to
		// Engine.MakePrefab, whose result is what callers get back.
		return Engine.MakePrefab (Go (strName, null, 0, 0, 0, strTag, strLayer));
	}

	/// <summary>
	/// The sizes are full extents and the centre moves only in y: Box (go, 1, 2, 1, false, 1) gives
	/// a box from 0 to 2 in local y.
	/// </summary>
	public static BoxCollider Box (GameObject go, float fltX, float fltY, float fltZ, bool blnTrigger = false, float fltCentreY = 0) {
		BoxCollider col = go.AddComponent<BoxCollider>();
		col.size = new Vector3 (fltX, fltY, fltZ);
		col.center = new Vector3 (0, fltCentreY, 0);
		col.isTrigger = blnTrigger;
		return col;
	}

	/// <summary>A control on its own object, placed in GUI pixels from its parent's top-left.</summary>
	public static T Ctl<T> (string strName, Component cParent, float x, float y, float w, float h, string strText = null, bool blnVisible = true) where T : dfControl {
		// A null parent gives a root object. x and y are not passed to Go because controls are
		// placed through RelativePosition in GUI pixels.
		GameObject go = Go (strName, cParent == null ? null : cParent.gameObject);
		T c = go.AddComponent<T>();
		c.RelativePosition = new Vector2 (x, y);
		c.Size = new Vector2 (w, h);
		c.IsVisible = blnVisible;
		// Only labels and buttons take text; for any other control type strText is ignored.
		if (strText != null) {
			if (c is dfLabel lbl) {
				lbl.Text = strText;
			} else if (c is dfButton btn) {
				btn.Text = strText;
			}
		}
		return c;
	}

	public static dfLabel Label (string strName, Component cParent, float x, float y, string strText = "", bool blnVisible = true) {
		return Ctl<dfLabel> (strName, cParent, x, y, 120, 30, strText, blnVisible);
	}

	public static dfButton Button (string strName, Component cParent, float x, float y, string strText = null, bool blnVisible = true) {
		// Without text a button shows its own name: Button ("btnPlay", gui, 10, 10) gives a 100 by
		// 40 button reading "btnPlay".
		return Ctl<dfButton> (strName, cParent, x, y, 100, 40, strText ?? strName, blnVisible);
	}

	/// <summary>A GUI root covering the screen.</summary>
	public static dfGUIManager Gui (string strName = "GUI") {
		// The manager sits on a root object, so controls built under it reach it through
		// transform.root in GetManager.
		GameObject go = Go (strName);
		return go.AddComponent<dfGUIManager>();
	}

	public static AudioSource Audio (GameObject go, string strClip = null) {
		AudioSource aus = go.AddComponent<AudioSource>();
		if (strClip != null) {
			aus.clip = new AudioClip (strClip);
		}
		return aus;
	}

	/// <summary>Each AudioClip field gets a blank clip named after the field.</summary>
	public static void Clips (object obj) {
		// Only public instance fields of exactly type AudioClip are filled, and any clip already
		// there is replaced; private serialized fields and properties are skipped.
		foreach (FieldInfo fi in obj.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
			if (fi.FieldType == typeof (AudioClip)) {
				fi.SetValue (obj, new AudioClip (fi.Name));
			}
		}
	}

	/// <summary>A field the inspector fills, whatever its access.</summary>
	public static void Set (object obj, string strField, object objValue) {
		// Private fields are found only where the object's own class declares them, not in its
		// base classes. A misspelt name throws here rather than doing nothing, and a value of the
		// wrong type makes SetValue throw.
		FieldInfo fi = obj.GetType ().GetField (strField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (fi == null) {
			throw new ArgumentException (obj.GetType ().Name + " has no field " + strField);
		}
		fi.SetValue (obj, objValue);
	}

	public static Camera Camera (string strName, float x, float y, float z, float fltFov, bool blnEnabled = true) {
		// The camera is tagged MainCamera so that Camera.main, which Host's tapworld command uses,
		// can find it.
		GameObject go = Go (strName, null, x, y, z, "MainCamera");
		Camera cam = go.AddComponent<Camera>();
		cam.fieldOfView = fltFov;
		cam.enabled = blnEnabled;
		return cam;
	}
}
