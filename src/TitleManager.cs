using UnityEngine;

/// <summary>タイトル画面：タップでケージへ</summary>
public class TitleManager : MonoBehaviour
{
	/// <summary>シーン切り替え中</summary>
	public static bool SceneChangeFlag = false;

	void Awake()
	{
		SceneChangeFlag = false;
	}

	/// <summary>タイトルのタップ</summary>
	void OnClick()
	{
		if (SceneChangeFlag) return;
		SceneChangeFlag = true;
		SceneManager2.instance.Load("Cage");
	}
}
