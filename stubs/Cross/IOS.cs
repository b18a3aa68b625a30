// Stand-in for the phone's iOS bridges (namespace Cross.IOS): ScreenShotButton imports the namespace and uses
// nothing from it, so it holds only this marker (a UserData here would make that file's UserData ambiguous).
namespace Cross.IOS
{
	public static class NamespaceMarker
	{
	}
}
