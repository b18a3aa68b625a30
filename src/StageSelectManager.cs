using UnityEngine;

/// <summary>
/// ステージ選択画面
/// </summary>
public class StageSelectManager : MonoBehaviour
{
	/// <summary>開始時に準備ウィンドウを開くか</summary>
	public static bool ReadyWindowStartOpen;
	/// <summary>ステージイベント中なら true</summary>
	public static bool StageEventFlag;

	/// <summary>準備ウィンドウ</summary>
	public MessageWindow readyWindow;
}
