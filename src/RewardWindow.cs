/*
 * RewardSuccess closes the list window when the reward request succeeds, without reading the
 * reply.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// 報酬（アプリのインストール）の一覧ウィンドウ
/// </summary>
public class RewardWindow : MonoBehaviour
{
	public MessageWindow window;

	/// <summary>報酬を受け取ったら一覧を閉じる</summary>
	public void RewardSuccess(JsonOperation jo)
	{
		window.Close();
	}
}
