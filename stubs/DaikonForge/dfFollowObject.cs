// Small working replacement for Daikon Forge's follow-object: while enabled it keeps its control at
// the screen point of the object it is attached to.
using UnityEngine;

public class dfFollowObject : MonoBehaviour
{
	public GameObject attach;
	public Camera mainCamera;
	public float fadeDistance = 256;
	public float hideDistance = 256;

	void Update()
	{
		dfControl control = GetComponent<dfControl>();
		if (attach == null || mainCamera == null || control == null || control.GetManager() == null) return;
		Vector2 v2 = control.GetManager().ScreenToGui(mainCamera.WorldToScreenPoint(attach.transform.position));
		control.RelativePosition = v2 - control.Size * 0.5f;
	}
}
