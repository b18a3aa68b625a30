using UnityEngine;

/// <summary>シーン名でシーンを読み込む（最初のシーンに置き、シーンをまたいで残る）</summary>
public class SceneManager2 : MonoBehaviour
{
	public static SceneManager2 instance;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>シーンを読み込む</summary>
	public void Load(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
}
