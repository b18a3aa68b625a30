// Stands in for NGUI's EventDelegate: a method named on a target component, called by reflection.
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	private MonoBehaviour target;
	private string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target == null) {
			return;
		}
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null) {
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
			return;
		}
		method.Invoke(target, null);
	}
}
