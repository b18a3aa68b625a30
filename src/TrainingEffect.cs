using UnityEngine;

/// <summary>
/// The "+N" that pops up when coins or training points are given. Init starts it; it then rises
/// and fades for EffectTime seconds and removes itself.
/// </summary>
public class TrainingEffect : MonoBehaviour {

	public enum EffectType {
		Exp,	// 特訓ポイント
		Coin,	// どんぐり
	}

	private const float EffectTime = 1.0f;		// 表示時間
	private const float MoveY = 60f;			// 上がる距離

	public UISprite iconSprite;
	public UILabel numLabel;

	private bool playFlag;
	private float timer;

	public void Init (EffectType type, int num) {
		iconSprite.spriteName = (type == EffectType.Coin) ? "coin" : "exp";
		numLabel.text = "+" + num;
		timer = 0f;
		playFlag = true;
	}

	void Update () {
		// The hidden template in the scene never plays.
		if (!playFlag) {
			return;
		}
		timer += Time.deltaTime;
		transform.localPosition += Vector3.up * (MoveY * Time.deltaTime / EffectTime);
		iconSprite.alpha = numLabel.alpha = 1f - timer / EffectTime;
		if (timer >= EffectTime) {
			Destroy(gameObject);
		}
	}
}
