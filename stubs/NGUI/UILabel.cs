// Stands in for NGUI's UILabel: a label holds its text and colours.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}
