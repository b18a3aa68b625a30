// Stands in for NGUI's UIPanel: the panel's alpha, depth and clipping, held as state.
using UnityEngine;

public class UIPanel : UIRect
{
	public float alpha = 1f;
	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	// The clip region moved by the clip offset.
	public Vector4 clipRange
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
		set { baseClipRegion = new Vector4(value.x - clipOffset.x, value.y - clipOffset.y, value.z, value.w); }
	}
}
