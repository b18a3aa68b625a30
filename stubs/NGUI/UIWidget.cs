// Stands in for NGUI's UIWidget: a widget's colour, depth and size, held as state; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Without art there is no native size to take: the size stays as it is.
	public void MakePixelPerfect()
	{
	}
}
