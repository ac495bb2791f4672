using UnityEngine;
using Pathfinding;

/// <summary>
/// The green gem put on the path: it walks to one of objHeart.
/// </summary>
public class EffectPathChaser : MonoBehaviour {
	public GameObject[] objHeart;
	public AIPath aiPath;
	public float fltSpeed = 2f;

	void Awake () {
		aiPath = GetComponent<AIPath>();
		if (aiPath == null) {
			aiPath = gameObject.AddComponent<AIPath>();
		}
		aiPath.speed = fltSpeed;
	}

	void OnEnable () {
		ForceEvaluate ();
	}

	/// <summary>
	/// Picks a new target among objHeart and searches the path again.
	/// </summary>
	public void ForceEvaluate () {
		if (objHeart == null || objHeart.Length == 0) {
			return;
		}
		aiPath.target = objHeart[Random.Range (0, objHeart.Length)].transform;
		aiPath.SearchPath ();
	}
}
