using UnityEngine;
using Cross.Android;

/// <summary>
/// LINE でメッセージを送るボタン。結果は LineResult(string) で受ける
/// </summary>
public class LineSendMessageButton : MonoBehaviour
{
	// 送る文
	public string message = string.Empty;

	protected void OnClick()
	{
		LineManager.SendMessage(message, gameObject, "LineResult");
	}
}
