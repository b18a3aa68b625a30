using UnityEngine;

/// <summary>
/// One dropping in the cage (CageManager places them when the dust timer has run out). A tap
/// cleans it: the saved count drops by one, the training gauge rises and the dropping is removed.
/// </summary>
public class DustManager : MonoBehaviour {

	public BoxCollider boxCollider;
	public TrainingLevelManager trainingLevelManager;

	private void OnClick () {
		SaveData.instance.data.dustNum--;
		trainingLevelManager.AddLevelPoint(1, true, transform.localPosition, Vector3.one);
		Destroy(gameObject);
	}
}
