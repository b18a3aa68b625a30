/*
 * Keeps the shared banner count in step with DiamondShop.BannerDisp, showing a banner when one is
 * wanted and none is counted, and closing one when it is not wanted.
 */
using UnityEngine;

/// <summary>
/// バナー広告を出すかどうかを設定に合わせる
/// </summary>
public class BannerAdCheck : MonoBehaviour
{
	public void Set()
	{
		if (DiamondShop.BannerDisp)
		{
			// Checking the count first keeps repeated Set calls from stacking banners.
			if (BannerObject.bannerviewCount <= 0)
			{
				BannerObject.bannerviewCount++;
				BannerObject.controller.Play();
			}
		}
		else if (BannerObject.bannerviewCount > 0)
		{
			BannerObject.bannerviewCount--;
			BannerObject.controller.Close();
		}
	}
}
