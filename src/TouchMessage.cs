using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// タップされたら、登録した送り先にメッセージを送る
/// </summary>
public class TouchMessage : MonoBehaviour
{
	/// <summary>false の間はタップしても送らない</summary>
	public bool onClickFlag = true;
	public List<CountDown.SendObject> sendObjects;

	private void OnClick()
	{
		if (!onClickFlag)
		{
			return;
		}
		for (int i = 0; i < sendObjects.Count; i++)
		{
			if (sendObjects[i].sendObject != null)
			{
				sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
