/*
 * Scales the object along a sine wave around the scale it had at Awake, wrapping the timer every
 * time seconds, and puts that scale back when disabled.
 */
using UnityEngine;

/// <summary> 息をするように拡大縮小する (ボタンを目立たせる) </summary>
public class BreathMove : MonoBehaviour {

	public float time = 1.5f;			// 一回の時間
	public float amplitude = 0.05f;		// 大きさの変化

	private Vector3 defaultScale;
	private float timer;

	void Awake () {
		defaultScale = transform.localScale;
	}

	void Update () {
		timer += Time.deltaTime;
		if (timer >= time) {
			timer -= time;
		}
		// With time 1.5 and amplitude 0.05, a timer of 0.375 gives sin(π/2) = 1, so the scale is
		// ×1.05; a timer of 1.125 gives ×0.95.
		transform.localScale = defaultScale * (1f + Mathf.Sin(timer / time * 2f * Mathf.PI) * amplitude);
	}

	/// <summary> 止めた時は元の大きさに戻す </summary>
	void OnDisable () {
		transform.localScale = defaultScale;
	}
}
