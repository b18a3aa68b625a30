using UnityEngine;

/// <summary>
/// プレイヤーのタップする場所。ジャンプの吹き出しが出ている時のタップでハードルを跳ぶ。
/// タップしてほしい時（食事中・ばて・失敗）は画像が変わる
/// </summary>
public class TapPoint : MonoBehaviour
{
	public UISprite sprite;
	/// <summary>プレイヤーのどうぶつ</summary>
	public RootHumSter player;
	/// <summary>タップを促す画像にする時 true</summary>
	public bool changeSpriteFlag;

	private void Update()
	{
		sprite.spriteName = changeSpriteFlag ? "tap_point_2" : "tap_point_1";
	}

	private void OnClick()
	{
		if (player.hukidashi.openFlag)
		{
			player.jumpFlag = true;
			player.hukidashi.Close();
			player.AnimationLabelGood();
		}
	}
}
