/*
 * Stores a target object and a method name so the call can be made later: Send invokes it through
 * Unity's SendMessage on the target.
 */
using UnityEngine;

/// <summary>
/// 後から呼ぶメソッド（送り先とメソッド名）
/// </summary>
[System.Serializable]
public class CallMethod
{
	public GameObject target;
	public string methodName;

	public CallMethod(GameObject target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Send()
	{
		target.SendMessage(methodName);
	}
}
