using UnityEngine;

/// <summary>
/// The dragon tower's breath: monsters within fltRadius are chilled to fltColdMultiplier of their
/// speed for fltColdTime seconds, which Enemy.ColdEffect undoes.
/// </summary>
public class PlayerSpecialEffect : MonoBehaviour {
	public float fltColdMultiplier = 0.5f;
	public float fltRadius = 2f;
	public float fltColdTime = 1f;
	private LayerMask lmEnemy;

	void Awake () {
		lmEnemy = LayerMask.GetMask ("Enemy", "DruidShadow", "DragonShadow", "KnightShadow");
	}

	void Update () {
		foreach (Collider col in Physics.OverlapSphere (transform.position, fltRadius, lmEnemy)) {
			Enemy e = col.GetComponent<Enemy>();
			if (e == null || e.aiPath == null || e.fltHealth <= 0) {
				continue;
			}
			e.blnCold = true;
			e.fltTimeCold = Time.time + fltColdTime;
			e.aiPath.speed = e.fltSpeed * fltColdMultiplier;
		}
	}
}
