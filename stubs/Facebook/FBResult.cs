// Stand-in for the Facebook SDK's FBResult: the answer as JSON text, an error message, or a picture.
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error, Texture2D texture)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }

	public Texture2D Texture { get; private set; }
}
