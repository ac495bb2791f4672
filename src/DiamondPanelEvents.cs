/*
 * blnStopCamera is true from the moment the mouse is pressed on the control until it is released,
 * giving other code a flag to read during a drag.
 */
using UnityEngine;


public class DiamondPanelEvents : MonoBehaviour {
	public bool blnStopCamera = false;
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent)
	{
		blnStopCamera = true;
	}
	public void OnMouseUp(dfControl control, dfMouseEventArgs mouseEvent)
	{
		blnStopCamera = false;
	}
}
