/*
 * Moves its object right each frame during the race while the run pose is active, ramping from
 * zero to maxspeed over AccelerationTime seconds. A frame outside Run, or without the run pose,
 * sets the speed to zero and moves nothing.
 */
using UnityEngine;

/// <summary>
/// レースの走る速さとスタミナの状態。レース中、走るポーズの間だけ持ち主を右へ動かす
/// </summary>
public class RunSpeed : MonoBehaviour
{
	/// <summary>加速にかかる秒数</summary>
	private const float AccelerationTime = 2f;

	/// <summary>走るポーズ</summary>
	public GameObject run;
	/// <summary>最高速（1フレームの移動量）</summary>
	public Vector3 maxspeed = new Vector3(8f, 0f, 0f);
	/// <summary>今の速さ（1フレームの移動量）</summary>
	public Vector3 currentspeed;
	/// <summary>スタミナの状態 0:元気 1:疲れ 2:ばて</summary>
	public int staminaFlag;
	/// <summary>最高速になるまでの残り秒数（止まると加速し直す）</summary>
	public float timer = AccelerationTime;

	private void Update()
	{
		if (RaceModeManager.CurrentMode != RaceModeManager.Mode.Run || !run.activeSelf)
		{
			currentspeed = Vector3.zero;
			return;
		}
		// The timer stops at 0, so after 2 seconds of running the speed holds at full.
		timer = Mathf.Max(0f, timer - Time.deltaTime);
		// 疲れている間は半分の速さ
		currentspeed = maxspeed * (1f - timer / AccelerationTime) * (staminaFlag == 1 ? 0.5f : 1f);
		transform.localPosition += currentspeed;
	}
}
