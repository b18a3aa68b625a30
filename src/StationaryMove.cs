/*
 * Lets the player move a piece of furniture, the same way a pet is caught: a press held for
 * CatchLimit seconds (TouchEventStationary, sent by the touch system) catches it, and while caught
 * it follows the finger inside the cage walls. catchAction gets each frame's movement, so animals
 * on the item move with it. On release an item with a throwAction that was moving fast flies on,
 * slowing down, and stopAction gets where it stopped. The new position is then saved through the
 * furniture's UpdatePositionDatabase.
 */
using System;
using UnityEngine;

/// <summary> 家具をつかんで動かす </summary>
public class StationaryMove : MonoBehaviour {

	private const float CatchLimit = 0.5f;		// つかむまでの長押し時間
	private const float ThrowMin = 10f;			// 投げたことになる1フレームの移動量
	private const float ThrowDamping = 0.9f;	// 投げた後の1フレームごとの減速
	private const float StopSpeed = 1f;			// 止まったことになる1フレームの移動量

	public Camera camera;						// タッチ座標の変換
	public bool catchFlag;						// つかまれているか

	/// <summary> 床の余白 (バナーがあると下げる) </summary>
	[HideInInspector]
	public float WallYUnderGap = CatManager.WallYTopGap;

	public Action<Vector3> catchAction;			// 動かした量
	public Action<Vector3> throwAction;			// 止まる位置、z は横の速さ
	public Action<Vector3> stopAction;			// 止まった位置

	private float count;
	private bool throwFlag;
	private Vector3 move;						// 1フレームの移動量

	// 壁
	private float wallX;
	private float wallY;
	private float wallYTopGap;
	private float wallYUnderGap;
	private Vector2 half;

	/// <summary> ケージの壁を設定 </summary>
	public void InitWall () {
		wallX = CatManager.WallX;
		wallY = CatManager.WallY;
		wallYTopGap = CatManager.WallYTopGap;
		InitWallReset();
	}

	/// <summary> 床の余白と家具の大きさを取り直す </summary>
	public void InitWallReset () {
		wallYUnderGap = WallYUnderGap;
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		half = (boxCollider == null) ? Vector2.zero : (Vector2)(boxCollider.size / 2f);
	}

	/// <summary> 壁の中に戻す </summary>
	public void CheckCollisionWall () {
		transform.localPosition = ClampWall(transform.localPosition);
	}

	private Vector3 ClampWall (Vector3 pos) {
		pos.x = Mathf.Clamp(pos.x, -wallX + half.x, wallX - half.x);
		pos.y = Mathf.Clamp(pos.y, -wallY + half.y + wallYUnderGap, wallY - half.y - wallYTopGap);
		return pos;
	}

	private void TouchEventDown () {
		count = 0;
	}

	private void TouchEventStationary () {
		// A disabled mover (the hurdle while jumped over) cannot be caught.
		if (!enabled || catchFlag || throwFlag) {
			return;
		}
		count += Time.deltaTime;
		if (count >= CatchLimit) {
			count = 0;
			move = Vector3.zero;
			catchFlag = true;
		}
	}

	private void TouchEventUp () {
		count = 0;
		if (catchFlag) {
			Release();
		}
	}

	void Update () {
		if (catchFlag) {
			if (Input.touchCount <= 0) {
				Release();
				return;
			}
			Vector3 before = transform.localPosition;
			Vector3 pos = camera.ScreenToWorldPoint(Input.GetTouch(0).position);
			pos.z = transform.position.z;
			transform.position = pos;
			CheckCollisionWall();
			move = transform.localPosition - before;
			if (catchAction != null) {
				catchAction(move);
			}
		} else if (throwFlag) {
			move *= ThrowDamping;
			transform.localPosition += move;
			CheckCollisionWall();
			if (move.magnitude < StopSpeed) {
				throwFlag = false;
				stopAction(transform.localPosition);
				SendMessage("UpdatePositionDatabase", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary> 離した: 速ければ投げる、そうでなければその場に置く </summary>
	private void Release () {
		catchFlag = false;
		if (throwAction != null && move.magnitude >= ThrowMin) {
			throwFlag = true;
			// Each frame keeps ThrowDamping of the last, so the flight adds up to move * d / (1 - d).
			Vector3 end = ClampWall(transform.localPosition + move * (ThrowDamping / (1f - ThrowDamping)));
			end.z = move.x;
			throwAction(end);
			return;
		}
		SendMessage("UpdatePositionDatabase", SendMessageOptions.DontRequireReceiver);
	}
}
