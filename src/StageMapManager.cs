using UnityEngine;

/// <summary>ステージマップ</summary>
public class StageMapManager : MonoBehaviour
{
	/// <summary>次にマップを開いた時、次のステージへ進む動きをするなら true</summary>
	public static bool NextStageMotion;

	/// <summary>次にマップを開いた時、次のステージへ進む動きをさせる</summary>
	public static void SetNextStageMotion()
	{
		NextStageMotion = true;
	}
}
