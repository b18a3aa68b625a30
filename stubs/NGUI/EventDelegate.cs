// Stands in for NGUI's EventDelegate: a method named on a target component, with the arguments set in the scene,
// called by reflection.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	/// <summary>One argument of the method, as the scene sets it.</summary>
	public class Parameter
	{
		public object value;
	}

	private MonoBehaviour target;
	private string methodName;
	private Parameter[] mParameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>The method's arguments, one a parameter.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null) {
				MethodInfo method = Method();
				mParameters = new Parameter[method == null ? 0 : method.GetParameters().Length];
				for (int i = 0; i < mParameters.Length; i++) {
					mParameters[i] = new Parameter();
				}
			}
			return mParameters;
		}
	}

	public void Execute()
	{
		if (target == null) {
			return;
		}
		MethodInfo method = Method();
		if (method == null) {
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
			return;
		}
		method.Invoke(target, parameters.Select(p => p.value).ToArray());
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in new List<EventDelegate>(list)) {
			del.Execute();
		}
	}

	// The method of that name with the fewest parameters.
	private MethodInfo Method()
	{
		return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
	}
}
