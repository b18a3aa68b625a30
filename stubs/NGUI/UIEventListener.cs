// Stands in for NGUI's UIEventListener: hands the touches on its object to the delegates set from code.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) {
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	private void OnClick()
	{
		if (onClick != null) {
			onClick(gameObject);
		}
	}
}
