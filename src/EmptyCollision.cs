using UnityEngine;

/// <summary>
/// The collider over the cage's empty floor. While a press that began on the floor is held,
/// catchFlag is set, so a finger sliding from the floor onto an animal does not stroke it.
/// </summary>
public class EmptyCollision : MonoBehaviour {

	public bool catchFlag;		// 床を押さえているか

	private void TouchEventDown () {
		catchFlag = true;
	}

	private void TouchEventUp () {
		InitStationary();
	}

	/// <summary> 押さえを解除 </summary>
	public void InitStationary () {
		catchFlag = false;
	}
}
