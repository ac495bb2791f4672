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

	protected int Count (string strLine) {
		return lstOut.FindAll (s => s == strLine).Count;
	}

	/// <summary>A level with its goals panel closed: time runs.</summary>
	protected Stats Level (string strScene = "CakeWalk") {
		Run ("load " + strScene, "click OK", "wait 0.2");
		return Get<Stats> ("Stats");
	}
}

public abstract class LevelTest : HostTest {

	protected static string Text (string strName) {
		dfControl c = Host.Shown (strName);
		return c is dfLabel lbl ? lbl.Text : (c as dfButton)?.Text;
	}

	/// <summary>Builds a tower through the build menu on the tile at that ground point.</summary>
	protected Player Place (string strTower, float x, float z) {
		Run ("tapworld " + x + " " + z, "click " + strTower);
		Rotorz.Tile.TileSystem ts = Get<Rotorz.Tile.TileSystem> ("TileSystem");
		Rotorz.Tile.TileIndex ti = ts.ClosestTileIndexFromWorld (new Vector3 (x, 0, z));
		Rotorz.Tile.TileData td = ts.GetTile (ti.row, ti.column);
		return td == null ? null : td.gameObject.GetComponent<Player> ();
	}

	/// <summary>One monster of a wave's stream, spawned by the spawner at that ground point.</summary>
	protected Enemy Spawn (int intWave, int intStream, float x, float z) {
		EnemySpawner es = Get<EnemySpawner> ("EnemySpawner");
		EnemyArray ea = es.objEnemyArray[intWave];
		System.Func<string, object> field = s => typeof (EnemyArray).GetField (s + intStream).GetValue (ea);
		GameObject objPoint = new GameObject ("TestPoint");
		objPoint.transform.position = new Vector3 (x, 0, z);
		typeof (EnemySpawner).GetMethod ("Spawn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.Invoke (es, new[] { field ("objCreep"), objPoint, field ("fltHealth"), field ("objTarget"), (object)ea.intAdditionalGold });
		Enemy eFound = null;
		foreach (Enemy e in Object.FindObjectsOfType (typeof (Enemy))) {
			if (e.transform.position == objPoint.transform.position) {
				eFound = e;
			}
		}
		Object.Destroy (objPoint);
		return eFound;
	}
}
