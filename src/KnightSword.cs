using UnityEngine;

/// <summary>
/// On the knight's sword, so that what it hits knows whose blow it was.
/// </summary>
public class KnightSword : MonoBehaviour {
	public Player playerScript;

	void Awake () {
		if (playerScript == null) {
			playerScript = transform.root.GetComponent<Player>();
		}
	}
}
