/*
 * Provides mode buttons for the editor. The static SelectMode is shared by every Palette and read
 * by CreateBlock clicks, and each Palette shows its check only while its own mode is selected.
 */
using UnityEngine;

public class Palette : MonoBehaviour {
	public UISprite check;
	public int mode;
	public static int SelectMode;

	private void Start () {
		// Each Palette's Start writes 1, so mode 1 is selected when the scene opens.
		SelectMode = 1;
	}

	private void Update () {
		if(SelectMode == mode) {
			check.gameObject.SetActive(true);
		}else {
			check.gameObject.SetActive(false);
		}
	}

	private void OnClick()
	{
		SelectMode = mode;
	}
}
