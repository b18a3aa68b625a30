/*
 * Shows a stage result. InitOpenAnimation hides and shrinks the window, and Open fills the title,
 * score, stars and share button, then scales the window up with iTween.
 */
using UnityEngine;

/// <summary>ステージの結果ウィンドウ</summary>
public class ResultWindow : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel scoreLabel;
	/// <summary>星（左から）</summary>
	public UISprite[] stars;
	/// <summary>クリアしたステージのシェアボタン</summary>
	public StageShareButton shareButton;

	/// <summary>開く前の状態にする（閉じて小さくしておく）</summary>
	public void InitOpenAnimation()
	{
		gameObject.SetActive(false);
		// Open's tween grows the window from this size to full size over 0.3 seconds with an
		// easeOutBack curve.
		transform.localScale = Vector3.one * 0.0001f;
	}

	/// <summary>結果を出して開く</summary>
	public void Open(bool clear, int score, int star)
	{
		gameObject.SetActive(true);
		titleLabel.text = clear ? "Clear!" : "Failed";
		scoreLabel.text = score.ToString();
		for (int i = 0; i < stars.Length; i++)
		{
			// Example: star 2 with three sprites gives on, on, off; star 0 turns them all off.
			stars[i].spriteName = i < star ? "star_on" : "star_off";
		}
		// クリアしたマップのステージをシェアできる（ユーザーステージと試すステージは除く）
		int stageNo = WorldManager.GetStageNumber();
		// Shown only for a cleared stage while StageModeManager.TryFlag is false; stageNo,
		// normalStage and bodyText are set either way.
		shareButton.gameObject.SetActive(clear && !StageModeManager.TryFlag);
		shareButton.stageNo = stageNo;
		shareButton.normalStage = WorldManager.worldMode == WorldManager.Mode.Normal;
		shareButton.bodyText = MainManager.Japanese(true) ? "ステージ" + stageNo + "をクリアしたよ！" : "I cleared stage " + stageNo + "!";
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
}
