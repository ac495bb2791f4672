// The host: does Unity's part. It registers the scenes in build order, starts with build index 0,
// and turns each typed command into input, GUI events or time, printing what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host {
	static readonly CultureInfo ci = CultureInfo.InvariantCulture;

	/// <summary>An empty world with the scenes registered and the first one loaded.</summary>
	public static void Start (Action<string> actOutput) {
		Engine.Reset ();
		Engine.Output = actOutput;
		if (Engine.SceneIndex ("Splash") < 0) {
			Scenes.Register ();
		}
		Engine.Load (0);
		Engine.Frame ();
	}

	public static void Main (string[] args) {
		Start (Console.WriteLine);
		string strLine;
		while ((strLine = Console.In.ReadLine ()) != null && strLine.Trim () != "quit") {
			Run (strLine);
		}
		PlayerPrefs.Save ();
	}

	static float F (string s) { return float.Parse (s, ci); }

	/// <summary>The shown control of that name, or null.</summary>
	public static dfControl Shown (string strName) {
		foreach (dfGUIManager gui in UnityEngine.Object.FindObjectsOfType (typeof (dfGUIManager))) {
			foreach (dfControl c in gui.Controls ()) {
				if (c.name == strName && c.IsShown) {
					return c;
				}
			}
		}
		return null;
	}

	static void Tap (Vector2 v2Screen) {
		foreach (dfGUIManager gui in UnityEngine.Object.FindObjectsOfType (typeof (dfGUIManager))) {
			dfControl c = gui.HitTest (v2Screen);
			if (c != null) {
				dfGUIManager.Signal (c, "OnClick", v2Screen);
				return;
			}
		}
	}

	/// <summary>Carries out one command line; unknown ones are said so.</summary>
	public static void Run (string strLine) {
		string[] arr = strLine.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (arr.Length == 0 || arr[0].StartsWith ("#")) {
			return;
		}
		string strArg = arr.Length > 1 ? string.Join (" ", arr, 1, arr.Length - 1) : "";
		switch (arr[0]) {
		case "load":
			// The load happens at the end of a frame; the new scene then runs its first frame.
			Application.LoadLevel (strArg);
			Engine.Frame ();
			Engine.Frame ();
			break;
		case "click":
		case "down":
		case "up":
			dfControl c = Shown (arr.Length > 1 ? arr[1] : "");
			if (c == null) {
				Engine.Record ("no shown control: " + strArg);
				break;
			}
			dfGUIManager.Signal (c, arr[0] == "click" ? "OnClick" : (arr[0] == "down" ? "OnMouseDown" : "OnMouseUp"), dfGUIManager.Centre (c));
			Engine.Frame ();
			break;
		case "tap":
			Tap (new Vector2 (F (arr[1]), F (arr[2])));
			Engine.Frame ();
			break;
		case "tapworld":
			Vector3 v3 = Camera.main.WorldToScreenPoint (new Vector3 (F (arr[1]), 0, F (arr[2])));
			Tap (new Vector2 (v3.x, v3.y));
			Engine.Frame ();
			break;
		case "key":
			Input.setKeys.Add ((KeyCode)Enum.Parse (typeof (KeyCode), strArg, true));
			Engine.Frame ();
			break;
		case "drag":
			// A press that is held past the tap time, moved once, then let go.
			for (int i = 0; i < 6; i++) {
				Input.blnMouseHeld = true;
				Engine.Frame ();
			}
			Input.blnMouseHeld = true;
			Input.dicAxes["Mouse X"] = F (arr[1]);
			Input.dicAxes["Mouse Y"] = F (arr[2]);
			Engine.Frame ();
			Input.blnMouseHeld = false;
			Input.blnMouseUp = true;
			Engine.Frame ();
			break;
		case "scroll":
			Input.dicAxes["Mouse ScrollWheel"] = F (strArg);
			Engine.Frame ();
			break;
		case "pinch":
			// Two fingers 200 pixels apart that were 200 + D apart a frame before.
			Input.lstTouches.Add (new Touch { position = new Vector2 (500, 360), phase = TouchPhase.Moved });
			Input.lstTouches.Add (new Touch { position = new Vector2 (700, 360), deltaPosition = new Vector2 (-F (strArg), 0), phase = TouchPhase.Moved });
			Engine.Frame ();
			break;
		case "check":
			if (Shown (arr[1]) is dfCheckbox cb) {
				cb.IsChecked = arr.Length > 2 && arr[2] == "on";
			}
			Engine.Frame ();
			break;
		case "slide":
			if (Shown (arr[1]) is dfSlider sl) {
				sl.Value = F (arr[2]);
			}
			Engine.Frame ();
			break;
		case "wait":
			Engine.Wait (F (strArg));
			break;
		case "shot":
			// Ticks each TakeAScreenShot's box, as a developer would in Unity's inspector.
			foreach (TakeAScreenShot tas in UnityEngine.Object.FindObjectsOfType (typeof (TakeAScreenShot))) {
				tas.blnTakeShot = true;
			}
			Engine.Frame ();
			break;
		case "show":
			Show ();
			break;
		case "list":
			foreach (GameObject go in GameObject.FindGameObjectsWithTag (strArg)) {
				Vector3 v3Pos = go.transform.position;
				Engine.Record (go.name + " " + v3Pos.x.ToString ("0.##", ci) + " " + v3Pos.y.ToString ("0.##", ci) + " " + v3Pos.z.ToString ("0.##", ci));
			}
			break;
		default:
			Engine.Record ("unknown command: " + arr[0]);
			break;
		}
	}

	static void Show () {
		Engine.Record ("scene: " + Application.loadedLevelName);
		Engine.Record ("time: " + Time.time.ToString ("0.##", ci) + " scale: " + Time.timeScale.ToString ("0.##", ci));
		foreach (dfGUIManager gui in UnityEngine.Object.FindObjectsOfType (typeof (dfGUIManager))) {
			foreach (dfControl c in gui.Controls ()) {
				if (c.IsShown) {
					Engine.Record (c.ShownText == null ? c.name : c.name + ": " + c.ShownText);
				}
			}
		}
	}
}
