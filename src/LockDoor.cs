/*
 * A door that Open marks as opened and then hides by deactivating its GameObject; lockType and
 * lockValue are plain data here.
 */
using UnityEngine;

/// <summary>鍵のかかったドア。鍵の条件（スコアなど）を満たすと開く</summary>
public class LockDoor : MonoBehaviour
{
	/// <summary>鍵の種類</summary>
	public enum LockType
	{
		/// <summary>
		/// Score is the only lock type.
		/// </summary>
		Score,
	}

	public LockType lockType;
	/// <summary>開くのに必要な値（スコアならそのスコア）</summary>
	public int lockValue;
	/// <summary>開いていれば true</summary>
	[HideInInspector]
	public bool openFlag;

	/// <summary>ドアを開ける</summary>
	public void Open()
	{
		openFlag = true;
		gameObject.SetActive(false);
	}
}
