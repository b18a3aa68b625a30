/*
 * Unlocks the create-stage button once the saved level reaches 5 by enabling its collider and
 * hiding the lock. A pointing-finger hint is shown until Click stores FirstCreateKey in
 * PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// CreateStageボタン制御
/// </summary>
public class CreateStageButton : MonoBehaviour {
	public BoxCollider colider;
	public UISprite sprite;
	public GameObject lockObj;
	public GameObject finger;
	public bool fingerOpen = true;

	private void Start () {
		// The stored key is read only here, so once Click has run, the hint stays hidden on later
		// loads.
		fingerOpen = PlayerPrefs.GetInt("FirstCreateKey", 0) == 0;
	}

	/// <summary>
	/// The finger is updated only in the unlocked branch.
	/// </summary>
	private void Update () {
		if(SaveData.instance.data.level >= 5) {
			colider.enabled = true;
			lockObj.SetActive(false);
			finger.SetActive(fingerOpen);
		}else {
			colider.enabled = false;
			lockObj.SetActive(true);
		}
	}

	private void Click() {
		PlayerPrefs.SetInt("FirstCreateKey", 1);
		fingerOpen = false;
	}
}
