// Stands in for NGUI's UIInput: an input field holds the text typed into it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}
