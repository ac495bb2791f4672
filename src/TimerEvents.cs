/*
 * Lets a click skip the wait before the next wave by zeroing the spawner's resume timer and
 * counting the clicks. EarlyRelease is true only when the count equals intLevelEnd + 1.
 */
using UnityEngine;


public class TimerEvents : MonoBehaviour {
	public int intClickCount = 0;
	EnemySpawner es;

	// Use this for initialization
	void Start () {
		es = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>();
	}

	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		// A click while the timer is already zero is ignored, so it neither counts nor plays a
		// sound.
		if (es.fltTimeToResume == 0)
		{
			return;
		}
		es.fltTimeToResume = 0;
		intClickCount++;
		es.stats.am.PlayNextWave();
	}
	public bool EarlyRelease()
	{
		if (es.intLevelEnd + 1 == intClickCount)
		{
			return true;
		}
		return false;
	}
}
