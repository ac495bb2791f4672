/*
 * Homing projectile that flies at fltSpeed toward objTarget, aiming half a unit above it, and
 * keeps flying straight if the target is gone. Within one unit of the target, it removes that
 * tower's Player from PlayerList and plays a pooled explosion and sound. It then passes the tower
 * to Stats.SellTower, deactivates itself, and closes the radial menu if the menu belongs to that
 * player. A shot that hits nothing deactivates after seven seconds.
 */
using UnityEngine;
using System.Collections;

public class DestroyerWeapon : MonoBehaviour 
{
	public GameObject objTarget, objExplode;
	public float fltSpeed;
	public Stats stats;
	public PlayerList pl;

	void Start ()
	{
		stats = GameObject.Find("Stats").GetComponent<Stats>();
		pl = GameObject.Find("PlayerList").GetComponent<PlayerList>();
	}

	void OnEnable ()
	{
		// Runs on every activation, so a pooled projectile gets a fresh seven-second timer each
		// time; deactivating the object stops this coroutine.
		StartCoroutine(Inactivate(7));
	}

	// Update is called once per frame
	void Update () 
	{
		if(objTarget != null)
		{
			transform.LookAt(new Vector3(objTarget.transform.position.x, objTarget.transform.position.y + 0.5f, objTarget.transform.position.z));
			transform.Translate(transform.forward * Time.deltaTime * fltSpeed, Space.World);
		}
		else transform.Translate(transform.forward * Time.deltaTime * fltSpeed, Space.World);

		if(objTarget != null)
		{
			// Distance is measured to the target's base position, not to the raised aim point.
			if(Vector3.Distance(transform.position, objTarget.transform.position) < 1f)
			{
				Player p = objTarget.GetComponent<Player>();
				pl.RemovePlayer(p.GetInstanceID());
				p.blnDoomed = false;
				GameObject o = CFX_SpawnSystem.GetNextActiveObject(objExplode, true);
				stats.am.PlayDestroyerEffect2();
				o.transform.position = objTarget.transform.position;
				stats.SellTower(objTarget);
				stats.UpdateStats();
				gameObject.SetActive(false);
				// Still runs after SetActive(false) in this same call, and closes the menu only
				// when it belongs to the destroyed tower's player.
				if(stats._radialMenu.IsOpen)
				{
					if(stats.upgradeScript.playerScript.GetInstanceID() == p.GetInstanceID())
					{
						stats._radialMenu.Close();
					}
				}
			}
		}
	}

	IEnumerator Inactivate(float fltWaitToInactivate)
	{
		yield return new WaitForSeconds(fltWaitToInactivate);
		gameObject.SetActive(false);
	}
}
