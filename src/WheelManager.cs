/*
 * Spins a wheel sprite through three frames at a speed set by rotationPower. Each frame, the power
 * is added into animeCount and then decays. Every 3 units of animeCount advance one frame, forward
 * or backward depending on flipFlag. StartRotation adds a kick and keeps power building until
 * Stop. A wheel sound plays at most about once per second while in use.
 */
using UnityEngine;

public class WheelManager : FurnitureManager {
	public const float MaxAnimeSpan = 3f;
	public const float MaxAnimeFrame = 24f;
	public bool useFlag;
	public float animeCount;
	public float rotationPower;
	public int animeIndexCount;
	public bool flipFlag;
	public bool gameFlag;
	private int AnimeMax = 3;

	public float AddRotaionPower = 22f;
	public float DownRotationPower = 7f;
	public float MaxPower = 80f;
	public float MinPower = 80f;
	public float timeScale = 1f;

	/// <summary>
	/// This is the frame time scaled by timeScale, used for every rate here.
	/// </summary>
	private float DeltaTime
	{
		get
		{
			return Time.deltaTime * timeScale;
		}
	}

	private void Start () {
		Init();
		ChangeSprite(itemNo);

		if(gameFlag && itemNo <= 0) {
			ChangeSprite(1);
		}
	}

	private void Update () {
		if(useFlag) {
			if(gameFlag) {
				// In game mode, power only grows until it reaches MinPower and is held there.
				if(rotationPower < MinPower) {
					rotationPower += AddRotaionPower * DeltaTime;

					if(rotationPower > MinPower) {
						rotationPower = MinPower;
					}
				}
			}else {
				rotationPower += AddRotaionPower * DeltaTime;
			}

			if(rotationPower >= MaxPower) {
				rotationPower = MaxPower;
			}

			sePlayTime += DeltaTime;
		}
		// A loop is used because a high power can add more than 3 in one frame. For example, 80
		// power at 1/60 s adds 1.33, so the frame advances about 27 times per second.
		while(animeCount >= MaxAnimeSpan) {
			if(!flipFlag) {
				animeIndexCount++;
				if(animeIndexCount >= AnimeMax) {
					animeIndexCount = 0;
				}
			}else {
				animeIndexCount--;
				if(animeIndexCount < 0) {
					animeIndexCount = AnimeMax - 1;
				}
			}
			animeCount -= MaxAnimeSpan;
			// Frames are named wheel_<itemNo>_1 to wheel_<itemNo>_3.
			itemSprite.spriteName = "wheel_" + itemNo + "_" + (animeIndexCount + 1);
		}

		animeCount += rotationPower * DeltaTime;
		// The decay also runs while in use, so outside game mode power rises by a net 15 per
		// second until it is clamped at MaxPower.
		rotationPower -= DownRotationPower * DeltaTime;
		if(rotationPower <= 0)
		{
			rotationPower = 0;
		}

		if(sePlayTime > 1f)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.Wheel);
			sePlayTime = 0f;
		}

	}

	private float sePlayTime = 0f;

	public void StartRotation (bool flip) {
		useFlag = true;
		flipFlag = flip;
		// At 60 fps and a timeScale of 1, the kick is 22 × 30 / 60 = 11 power.
		rotationPower += AddRotaionPower * 30f * DeltaTime;
		MainManager.instance.PlaySound(MainManager.SoundType.Wheel);
	}

	/// <summary>
	/// animeCount and the frame index are kept, so the wheel resumes from the frame where it
	/// stopped.
	/// </summary>
	public void Stop () {
		rotationPower = 0f;
		useFlag = false;
	}

	public void Reset () {
		animeCount = 0f;
		rotationPower = 0f;
		animeIndexCount = 0;
	}
}
