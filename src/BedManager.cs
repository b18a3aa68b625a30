using UnityEngine;

/// <summary>
/// The bed. A full animal that reaches it goes inside (Reset), and the sleep effect shows until
/// the last animal has left (End).
/// </summary>
public class BedManager : FurnitureManager {

	public GameObject sleepEffect;		// 寝ている演出

	void Awake () {
		End();
	}

	/// <summary> 猫ちゃんが寝床に入った </summary>
	public void Reset () {
		sleepEffect.SetActive(true);
		MainManager.instance.PlaySound(MainManager.SoundType.FatHouse);
	}

	/// <summary> 寝床で寝ている猫ちゃんがいなくなった </summary>
	public void End () {
		sleepEffect.SetActive(false);
	}
}
