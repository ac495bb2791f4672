// Small working replacement for the Daikon Forge GUI controls that the game calls: visibility,
// enabling, layout in GUI pixels, lookup of child controls, and the events it signals by message
// (OnIsVisibleChanged, OnCheckChanged, OnValueChanged). Nothing is drawn.
using System;
using UnityEngine;

public class dfEventCategoryAttribute : Attribute
{
	/// <summary>
	/// The category is ignored in this stub, unlike Daikon Forge, where the attribute keeps it in
	/// its Category property.
	/// </summary>
	public dfEventCategoryAttribute(string category) { }
}

/// <summary>
/// In this stub the drag, touch and focus arguments carry no data, unlike Daikon Forge's, which
/// carry the event's source and state.
/// </summary>
public class dfDragEventArgs { }

public class dfTouchEventArgs { }

public class dfFocusEventArgs { }

/// <summary>
/// In this stub the mouse arguments hold only Source and Position, unlike Daikon Forge's, which
/// also give buttons, clicks, wheel delta and a ray.
/// </summary>
public class dfMouseEventArgs
{
	public dfControl Source { get; set; }
	public Vector2 Position { get; private set; }

	public dfMouseEventArgs(dfControl source, Vector2 position)
	{
		Source = source;
		Position = position;
	}
}

public class dfControl : MonoBehaviour
{
	[SerializeField] bool blnVisible = true;
	[SerializeField] bool blnIsEnabled = true;
	[SerializeField] float fltOpacity = 1;
	[SerializeField] Color colColor = Color.white;
	[SerializeField] Vector2 v2Position;
	[SerializeField] Vector2 v2Size = new Vector2(100, 30);

	public bool IsVisible
	{
		get { return blnVisible; }
		set
		{
			if (value == blnVisible) return;
			blnVisible = value;
			Engine.Send(gameObject, "OnIsVisibleChanged", this, value);
		}
	}

	public bool IsEnabled { get { return blnIsEnabled; } set { blnIsEnabled = value; } }
	public float Opacity { get { return fltOpacity; } set { fltOpacity = value; } }
	public Color Color { get { return colColor; } set { colColor = value; } }
	public Vector2 RelativePosition { get { return v2Position; } set { v2Position = value; } }
	public Vector2 Size { get { return v2Size; } set { v2Size = value; } }

	public void Enable() { IsEnabled = true; }

	public void Disable() { IsEnabled = false; }

	/// <summary>The first descendant control of that name, depth first.</summary>
	public dfControl Find(string name)
	{
		return FindIn(transform, name);
	}

	static dfControl FindIn(Transform tr, string name)
	{
		foreach (Transform t in tr)
		{
			dfControl c = t.GetComponent<dfControl>();
			if (c != null && t.name == name) return c;
			dfControl cFound = FindIn(t, name);
			if (cFound != null) return cFound;
		}
		return null;
	}

	public dfGUIManager GetManager() { return transform.root.GetComponent<dfGUIManager>(); }

	public void SendToBack() { transform.SetSiblingFirst(); }

	/// <summary>The nearest ancestor that holds a control.</summary>
	public dfControl Parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
				if (t.GetComponent<dfControl>() is dfControl c) return c;
			return null;
		}
	}

	/// <summary>Shown and clickable: it and every ancestor visible, enabled and on an active object.</summary>
	public bool IsShown
	{
		get
		{
			for (dfControl c = this; c != null; c = c.Parent)
				if (!c.blnVisible || !c.enabled || !c.blnIsEnabled || !c.gameObject.activeInHierarchy) return false;
			return true;
		}
	}

	/// <summary>The top-left corner in GUI pixels from the screen's top-left.</summary>
	public Vector2 GuiPosition { get { return Parent == null ? v2Position : Parent.GuiPosition + v2Position; } }

	/// <summary>Whether hit tests find it; a health bar lets clicks through to what lies under it.</summary>
	public virtual bool IsInteractive { get { return true; } }

	/// <summary>What the host prints for this control; null for none.</summary>
	public virtual string ShownText { get { return null; } }
}

public class dfPanel : dfControl { }

public class dfSprite : dfControl { }

public class dfLabel : dfControl
{
	[SerializeField] string strText = "";
	public string Text { get { return strText; } set { strText = value; } }
	public override string ShownText { get { return strText; } }
}

public class dfButton : dfControl
{
	[SerializeField] string strText = "";
	public string Text { get { return strText; } set { strText = value; } }
	public override string ShownText { get { return strText; } }
}

public class dfCheckbox : dfControl
{
	[SerializeField] bool blnChecked;

	public bool IsChecked
	{
		get { return blnChecked; }
		set
		{
			if (value == blnChecked) return;
			blnChecked = value;
			Engine.Send(gameObject, "OnCheckChanged", this, value);
		}
	}

	public dfLabel Label { get { return GetComponentInChildren(transform); } }

	static dfLabel GetComponentInChildren(Transform tr)
	{
		foreach (Transform t in tr)
		{
			if (t.GetComponent<dfLabel>() is dfLabel lbl) return lbl;
			if (GetComponentInChildren(t) is dfLabel lblDeep) return lblDeep;
		}
		return null;
	}

	public override string ShownText { get { return blnChecked ? "on" : "off"; } }
}

public class dfSlider : dfControl
{
	[SerializeField] float fltValue, fltMin, fltMax = 100;
	public float MinValue { get { return fltMin; } set { fltMin = value; } }
	public float MaxValue { get { return fltMax; } set { fltMax = value; } }

	public float Value
	{
		get { return fltValue; }
		set
		{
			float fltNew = Mathf.Clamp(value, fltMin, fltMax);
			if (fltNew == fltValue) return;
			fltValue = fltNew;
			Engine.Send(gameObject, "OnValueChanged", this, fltNew);
		}
	}

	public override string ShownText { get { return fltValue.ToString("0.##"); } }
}

public class dfProgressBar : dfControl
{
	[SerializeField] float fltValue, fltMin, fltMax = 1;
	public float MinValue { get { return fltMin; } set { fltMin = value; } }
	public float MaxValue { get { return fltMax; } set { fltMax = value; fltValue = Mathf.Clamp(fltValue, fltMin, fltMax); } }
	public float Value { get { return fltValue; } set { fltValue = Mathf.Clamp(value, fltMin, fltMax); } }
	public override bool IsInteractive { get { return false; } }
	public override string ShownText { get { return fltValue.ToString("0.##") + "/" + fltMax.ToString("0.##"); } }
}
