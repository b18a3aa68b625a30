/*
 * Keeps the first instance of each component type across scene loads and destroys any later copy.
 */
using UnityEngine;

/// <summary>
/// 1つだけ置くコンポーネントの基底。シーンをまたいで残る
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public static T Instance { get; private set; }

	/// <summary>既にあれば自分を破棄して true を返す</summary>
	protected bool Awake()
	{
		// A repeat call on the kept instance passes through.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return true;
		}
		Instance = (T)this;
		DontDestroyOnLoad(gameObject);
		return false;
	}
}
