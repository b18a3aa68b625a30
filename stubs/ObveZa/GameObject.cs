// Stand-in for the ObveZa library's GameObject helper (ObveZa.Basic.GameObject.Destroy).
namespace ObveZa.Basic
{
	public static class GameObject
	{
		public static void Destroy(UnityEngine.GameObject gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
