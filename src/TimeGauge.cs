using UnityEngine;

/// <summary>制限時間のゲージ。止めていない間、残り時間を減らす</summary>
public class TimeGauge : MonoBehaviour
{
	/// <summary>残り時間の表示</summary>
	public UISprite gauge;
	/// <summary>制限時間（秒、0なら制限なし）</summary>
	public int maxTime;
	/// <summary>止めている時 true</summary>
	public bool stop;
	/// <summary>残り時間（秒）</summary>
	[HideInInspector]
	public float restTime;

	private void Awake()
	{
		maxTime = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.TimeTotal));
		restTime = maxTime;
		gauge.gameObject.SetActive(maxTime > 0);
	}

	private void Update()
	{
		if (stop || maxTime <= 0)
		{
			return;
		}
		restTime = Mathf.Max(0f, restTime - Time.deltaTime);
		gauge.fillAmount = restTime / maxTime;
	}
}
