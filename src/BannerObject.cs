/*
 * Holds a static banner count and one shared controller. Play and Close only set the playing flag
 * and write a log line; callers such as BannerAdCheck adjust the count around each call.
 */
using UnityEngine;

/// <summary>
/// バナー広告
/// </summary>
public static class BannerObject
{
	/// <summary>表示しているバナーの数</summary>
	public static int bannerviewCount;
	/// <summary>バナーの表示操作</summary>
	public static Controller controller = new Controller();

	/// <summary>
	/// バナーを出す・消す（広告サービスが無いので、表示中かどうかだけを持つ）
	/// </summary>
	public class Controller
	{
		/// <summary>
		/// Play sets this to true and Close sets it to false.
		/// </summary>
		public bool playing;

		public void Play()
		{
			playing = true;
			Debug.Log("BannerObject: banner shown");
		}

		public void Close()
		{
			playing = false;
			Debug.Log("BannerObject: banner closed");
		}
	}
}
