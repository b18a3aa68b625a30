// Stands in for NGUI's UITweener: plays a tween once from 0 to 1 over `duration` seconds of frame time, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	private float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		OnUpdate(factor);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	protected void Update()
	{
		factor = (duration > 0f) ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f) {
			enabled = false;
		}
	}

	// Applies the tween at the given point (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);
}
