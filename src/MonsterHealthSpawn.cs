/*
 * Health bars are pooled here. AssignPB and AssignPBToVortex get a bar from GetBar, keyed by the
 * instance ID of the monster or vortex, and Follow fills that bar to full health and points its
 * follower at the object. ClearPB returns a bar to lstFree for the next GetBar to reuse. lstBars
 * keeps every bar ever made, so ResetFOCamera can reach free bars as well as used ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of health bars under the GUI; each bar follows the monster or vortex it is handed to.
/// </summary>
public class MonsterHealthSpawn : MonoBehaviour {
	public Vector2 v2BarSize = new Vector2 (40, 6);
	private List<dfProgressBar> lstBars = new List<dfProgressBar>();
	private List<dfProgressBar> lstFree = new List<dfProgressBar>();
	private Dictionary<int, dfProgressBar> dicUsed = new Dictionary<int, dfProgressBar>();

	dfProgressBar GetBar (int intId) {
		dfProgressBar pb;
		// An ID that already holds a bar gets the same bar back, and Follow then refills it to the
		// new health.
		if (dicUsed.TryGetValue (intId, out pb)) {
			return pb;
		}
		if (lstFree.Count > 0) {
			pb = lstFree[0];
			lstFree.RemoveAt (0);
		} else {
			GameObject objBar = new GameObject ("HealthBar");
			objBar.transform.parent = transform;
			pb = objBar.AddComponent<dfProgressBar>();
			pb.Size = v2BarSize;
			objBar.AddComponent<dfFollowObject>();
			lstBars.Add (pb);
		}
		dicUsed[intId] = pb;
		return pb;
	}

	dfFollowObject Follow (dfProgressBar pb, GameObject objTarget, float fltHealth) {
		pb.MaxValue = fltHealth;
		pb.Value = fltHealth;
		pb.IsVisible = true;
		dfFollowObject fo = pb.GetComponent<dfFollowObject>();
		fo.attach = objTarget;
		fo.mainCamera = Camera.main;
		fo.enabled = true;
		return fo;
	}

	public void AssignPB (Enemy enemy, float fltHealth) {
		enemy.pb = GetBar (enemy.GetInstanceID ());
		enemy.fo = Follow (enemy.pb, enemy.gameObject, fltHealth);
	}

	public void AssignPBToVortex (Vortex vortex, float fltHealth) {
		vortex.pb = GetBar (vortex.GetInstanceID ());
		vortex.fo = Follow (vortex.pb, vortex.gameObject, fltHealth);
	}

	public void ClearPB (int intId, dfProgressBar pb) {
		dicUsed.Remove (intId);
		// The Contains check keeps a bar from being freed twice and then handed to two owners.
		if (!lstFree.Contains (pb)) {
			lstFree.Add (pb);
		}
	}

	public void ResetFOCamera () {
		foreach (dfProgressBar pb in lstBars) {
			pb.GetComponent<dfFollowObject>().mainCamera = Camera.main;
		}
	}
}
