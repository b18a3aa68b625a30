// Stands in for NGUI's UIButton: a touch on its object runs the onClick delegates wired in the scene, while its
// collider is enabled (NGUI sends no touch to a disabled collider).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	private void OnClick()
	{
		if (isEnabled) {
			EventDelegate.Execute(onClick);
		}
	}
}
