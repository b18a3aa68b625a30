// Stands in for NGUI's UIBasicSprite: the flip and fill state shared by sprites and textures.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
	}

	public Flip flip = Flip.Nothing;

	[SerializeField]
	private float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
