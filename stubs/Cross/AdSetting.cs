// Stand-in for the ad bridge's placement setting Cross.AdSetting (which ad an AdController shows).
// Only the names the game uses; MainManager also casts numbers (15 + index) to it.
namespace Cross
{
	public enum AdSetting
	{
		ScreenSwitchingInterstitical,
		PurchaseScreenSwitchingInterstitical,
		PlaygroundSwitchingInterstitical,
		PurchasePlaygroundSwitchingInterstitical,
		RewardInterstitial,
	}
}
