// Stands in for NGUI's UIProgressBar: a stepped 0..1 value that calls onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	// The bar whose onChange is being called.
	public static UIProgressBar current;

	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) {
				v = System.MathF.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			if (v == mValue) {
				return;
			}
			mValue = v;
			UIProgressBar before = current;
			current = this;
			foreach (EventDelegate del in new List<EventDelegate>(onChange)) {
				del.Execute();
			}
			current = before;
		}
	}
}
