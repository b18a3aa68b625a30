using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component does nothing when attached.
/// </summary>
public class GitTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
