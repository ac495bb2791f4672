using UnityEngine;


public class DragonFire : MonoBehaviour {
	public float fltSpeed = 7f;
	public Vector3 v3Target;
	public GameObject objTarget;
	public float fltTimeToTurn;
	public float fltRotationSpeed;
	public Vector3 v3Direction;
	public Quaternion qtLookRotation;
	// Use this for initialization
	void OnEnable () {
		// Flies straight for 1 second before homing begins, each time the pool hands it out.
		fltTimeToTurn = Time.time + 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (objTarget == null)
		{
			gameObject.SetActive(false);
			return;
		}
		transform.Translate(transform.forward * Time.deltaTime * fltSpeed, Space.World);
		if (Time.time > fltTimeToTurn)
		{
			v3Direction = (v3Target - transform.position).normalized;
			qtLookRotation = Quaternion.LookRotation(v3Direction);
			transform.rotation = Quaternion.Slerp(transform.rotation, qtLookRotation, Time.deltaTime * fltRotationSpeed);
			// The turn rate grows each frame, so the fireball curves more tightly the longer it
			// flies.
			fltRotationSpeed += .05f;

		}
		// Within 1 unit of the target the tower panics and the fireball is deactivated for reuse.
		if (Vector3.Distance(transform.position, v3Target) < 1f)
		{
			Player p = objTarget.GetComponent<Player>();
			p.PlayerPanic();
			gameObject.SetActive(false);
		}
	}
}
