/*
 * Compares the player's level with a required level and, when it falls short and the caller asks,
 * shows levelLockWindow with the unlock level.
 */
using UnityEngine;

/// <summary>
/// 画面上部のヘッダー
/// </summary>
public class Header : MonoBehaviour
{
	/// <summary>開始時にイベントウィンドウを開くか</summary>
	public static bool EventWindowStartOpen;

	/// <summary>レベルが足りない時のウィンドウ</summary>
	public MessageWindow levelLockWindow;

	/// <summary>
	/// プレイヤーのレベルが level 以上なら true。足りなければ、messageFlag の時は解放レベルを知らせる
	/// </summary>
	public bool CheckLevel(int level, bool messageFlag)
	{
		if (SaveData.instance.data.level >= level)
		{
			return true;
		}
		if (messageFlag)
		{
			// Example: level 5 in English gives "Unlock at level 5."; the text is set before Open
			// is called.
			levelLockWindow.text = MainManager.Japanese(false) ? "レベル" + level + "で\n解放されるよ！" : "Unlock at level " + level + ".";
			levelLockWindow.Open();
		}
		return false;
	}
}
