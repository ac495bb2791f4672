// Small working replacement for Daikon Forge's GUI manager: screen and GUI coordinates, hit tests,
// and the mouse events that a click sends to the clicked control and then up its ancestor controls.
using System.Collections.Generic;
using UnityEngine;

public class dfGUIManager : MonoBehaviour
{
	/// <summary>Screen points have y up from the bottom; GUI points have y down from the top.</summary>
	public Vector2 ScreenToGui(Vector2 position) { return new Vector2(position.x, Screen.height - position.y); }

	/// <summary>Every control under this manager in drawing order, the last drawn on top.</summary>
	public List<dfControl> Controls()
	{
		List<dfControl> lst = new List<dfControl>();
		Collect(transform, lst);
		return lst;
	}

	static void Collect(Transform tr, List<dfControl> lst)
	{
		foreach (dfControl c in tr.gameObject.GetComponents<dfControl>()) lst.Add(c);
		foreach (Transform t in tr) Collect(t, lst);
	}

	/// <summary>The top-most shown control at that screen point, or null.</summary>
	public dfControl HitTest(Vector2 screenPosition)
	{
		Vector2 v2 = ScreenToGui(screenPosition);
		dfControl cTop = null;
		foreach (dfControl c in Controls())
		{
			Vector2 v2Pos = c.GuiPosition;
			if (c.IsShown && c.IsInteractive && v2.x >= v2Pos.x && v2.y >= v2Pos.y && v2.x <= v2Pos.x + c.Size.x && v2.y <= v2Pos.y + c.Size.y) cTop = c;
		}
		return cTop;
	}

	/// <summary>The screen point at the centre of a control.</summary>
	public static Vector2 Centre(dfControl control)
	{
		Vector2 v2 = control.GuiPosition + control.Size * 0.5f;
		return new Vector2(v2.x, Screen.height - v2.y);
	}

	/// <summary>
	/// Signals strEvent (OnClick, OnMouseDown, OnMouseUp) to the behaviours on the control's object,
	/// then on each ancestor control's object, with the clicked control as Source.
	/// </summary>
	public static void Signal(dfControl control, string strEvent, Vector2 screenPosition)
	{
		if (control == null || !control.IsShown) return;
		Input.mousePosition = screenPosition;
		dfMouseEventArgs args = new dfMouseEventArgs(control, screenPosition);
		for (dfControl c = control; c != null; c = c.Parent) Engine.Send(c.gameObject, strEvent, control, args);
	}
}
