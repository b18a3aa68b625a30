// Stands in for NGUI's UITexture: a widget that holds a texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture2D mainTexture;
}
