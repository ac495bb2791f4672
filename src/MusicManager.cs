using UnityEngine;

/// <summary>
/// The music, kept across scenes.
/// </summary>
public class MusicManager : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	public void StartMusic () {
		GetComponent<AudioSource>().Play ();
	}

	public void StopMusic () {
		GetComponent<AudioSource>().Stop ();
	}
}
