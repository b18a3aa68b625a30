/*
 * Runs a numbered countdown on two sprites. Each second of unpaused time drains backSprite's fill
 * from 1 to 0. When the fill empties, the number drops by one and the fill is restored. When the
 * number reaches zero, each listed target receives its SendMessage call. Counting pauses while
 * frontObject is active or after CountDownStop, and Init (also run from OnEnable) resumes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountDown : MonoBehaviour {
	/// <summary>
	/// One call made at zero: the target object, the method name to invoke and the single string
	/// argument.
	/// </summary>
	[System.Serializable]
	public class SendObject
	{
		public GameObject sendObject;
		public string methodName;
		public string stringParam;
	}
	
	public UISprite backSprite;
	public UISprite numberSprite;
	public int numberStart;
	private int numberCurrent;
	private bool countDownFlag = true;
	public GameObject frontObject;
	public List<SendObject> sendObjects;

	void Awake()
	{

	}

	void OnEnable() {
		Init();
	}

	/// <summary>
	/// When the object is inactive, SetActive(true) fires OnEnable, which runs Init a second time.
	/// Sprite names follow num_&lt;n&gt;, so a numberStart of 3 shows num_3.
	/// </summary>
	public void Init () {
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		numberCurrent = numberStart;
		countDownFlag = true;
		backSprite.fillAmount = 1f;
		numberSprite.spriteName = "num_" + numberCurrent;
	}
	
	public void End () {
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
	
	private void Update () {
		if(frontObject != null) {
			if(!frontObject.activeSelf && countDownFlag) {
				backSprite.fillAmount -= Time.deltaTime;
			}
		}else {
			if(countDownFlag) {
				backSprite.fillAmount -= Time.deltaTime;
			}
		}

		// The fill is set back to 1 rather than carried over, so any overshoot below 0 is dropped.
		// With numberStart 3, the targets fire after about three seconds, once num_0 is shown.
		if(backSprite.fillAmount <= 0f) {
			backSprite.fillAmount = 1f;
			numberCurrent--;
			numberSprite.spriteName = "num_" + numberCurrent;
			if(numberCurrent == 0) {
				for(int i=0; i<sendObjects.Count; ++i)
				{
					if(sendObjects[i].sendObject != null)
					{
						// DontRequireReceiver lets a target without the named method pass without
						// error.
						sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	

	private void CountDownStop () {
		countDownFlag = false;
	}

}
