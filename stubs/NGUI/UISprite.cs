// Stands in for NGUI's UISprite: a sprite is its atlas and its name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName = "";
}
