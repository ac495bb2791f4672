using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh, as a new run of the game with empty PlayerPrefs, and drives it
/// with the host's own commands.
/// </summary>
public abstract class HostTest {
	protected readonly List<string> lstOut = new List<string>();

	protected HostTest () {
		System.Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", Path.Combine (Path.GetTempPath (), "towers-test-prefs.txt"));
		PlayerPrefs.Reload ();
		PlayerPrefs.DeleteAll ();
		Appodeal.clear ();
		Random.InitState (7);
		Host.Start (lstOut.Add);
	}

	protected void Run (params string[] arrLines) {
		foreach (string s in arrLines) {
			Host.Run (s);
		}
	}

	protected static T Get<T> (string strObject) where T : class {
		return GameObject.Find (strObject).GetComponent<T>();
	}

	/// <summary>The lines printed since the mark, for checks on what happened after it.</summary>
	protected List<string> Since (int intMark) {
		return lstOut.GetRange (intMark, lstOut.Count - intMark);
	}

	protected int Count (string strLine) {
		return lstOut.FindAll (s => s == strLine).Count;
	}

	/// <summary>A level with its goals panel closed: time runs.</summary>
	protected Stats Level (string strScene = "CakeWalk") {
		Run ("load " + strScene, "click OK", "wait 0.2");
		return Get<Stats> ("Stats");
	}
}
