/*
 * At start, shifts each listed object's local position once by differencePos, or by nothing while
 * a banner is displayed, and then sets success.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バナー広告の有無に合わせて画面下のオブジェクトをずらす
/// </summary>
public class BannerAdBalance : MonoBehaviour
{
	/// <summary>バナーが無い時にずらす量</summary>
	public Vector3 differencePos;
	/// <summary>ずらすオブジェクト</summary>
	public List<GameObject> balanceObjectList;
	/// <summary>ずらし終わったら true</summary>
	[HideInInspector]
	public bool success;

	private void Start()
	{
		// バナーが出ている時はずらさない
		if (DiamondShop.BannerDisp)
		{
			// Zeroing the field makes the loop below leave every position unchanged, and it
			// overwrites the inspector value for this instance.
			differencePos = Vector3.zero;
		}
		for (int i = 0; i < balanceObjectList.Count; i++)
		{
			balanceObjectList[i].transform.localPosition += differencePos;
		}
		success = true;
	}
}
