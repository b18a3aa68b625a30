// Stand-in for the phone's ad bridge Cross.Android.Ad.AdManager: the stand-in ad is always at hand.
namespace Cross.Android.Ad
{
	public static class AdManager
	{
		public static bool IsLoaded { get { return true; } }
	}
}
