/*
 * Drives a full-screen sprite through fade states, running one handler per frame chosen by mode.
 * StartFadeIn or StartFadeOut sets a Set state that builds a Fade, the fade state steps it until
 * done, and the finish state calls SceneManager. After fade-in the sprite is hidden and mode
 * returns to None.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
	public UISprite background;
	public SceneManager scene;

	public Fade fade;

	public Mode mode = Mode.FadeIn;

	public const float FADE_TIME = 0.5f;
	
	public enum Mode
	{
		None,
		FadeInSet,
		FadeIn,
		FinishFadeIn,
		FadeOutSet,
		FadeOut,
		FinishFadeOut,
	}

	private void Update ()
	{
		switch (this.mode)
		{
		case Mode.None:
			None ();
			break;
		case Mode.FadeInSet:
			FadeInSet ();
			break;
		case Mode.FadeIn:
			FadeIn ();
			break;
		case Mode.FinishFadeIn:
			FinishFadeIn ();
			break;
		case Mode.FadeOutSet:
			FadeOutSet ();
			break;
		case Mode.FadeOut:
			FadeOut ();
			break;
		case Mode.FinishFadeOut:
			FinishFadeOut ();
			break;
		}
	}

	private void None ()
	{
	}

	private void FadeInSet ()
	{
		this.background.enabled = true;
		this.fade = new Fade (this.background, FADE_TIME, Color.black, new Color (0, 0, 0, 0));
		
		this.mode = Mode.FadeIn;
	}

	private void FadeIn ()
	{
		// The null check keeps this state idle until a Set state has built a Fade, which matters
		// because mode starts at FadeIn.
		if (this.fade != null && this.fade.Update ())
		{
			this.mode = Mode.FinishFadeIn;
		}
	}

	private void FinishFadeIn ()
	{
		this.background.enabled = false;
		this.scene.FinishFadeIn ();
		
		this.mode = Mode.None;
	}

	private void FadeOutSet ()
	{
		this.background.enabled = true;
		this.fade = new Fade (this.background, FADE_TIME, new Color (0, 0, 0, 0), Color.black);
		
		this.mode = Mode.FadeOut;
	}

	private void FadeOut ()
	{
		if (this.fade != null && this.fade.Update ())
		{
			this.mode = Mode.FinishFadeOut;
		}
	}

	private void FinishFadeOut ()
	{
		// Mode is not changed here, so this runs every frame until mode is set elsewhere.
		this.scene.FinishFadeOut ();
	}

	public void StartFadeOut ()
	{
		this.mode = Mode.FadeOutSet;
	}

	public void StartFadeIn ()
	{
		this.mode = Mode.FadeInSet;
	}

	public class Fade
	{
		public UISprite sprite;
		public float time;
		public Color startColor;
		public Color endColor;
		public float startTime;
		public float progressTime;

		public Fade (UISprite sprite, float time, Color startColor, Color endColor)
		{
			this.sprite = sprite;
			this.time = time;
			this.startColor = startColor;
			this.endColor = endColor;

			this.sprite.color = this.startColor;

			this.progressTime = Time.realtimeSinceStartup;
		}

		public bool Update ()
		{
			// Uses real time, so timeScale does not slow it. Color.Lerp clamps t: with time 0.5
			// and 0.25 s elapsed the colour is halfway, and from 0.5 s on it holds endColor.
			this.sprite.color = Color.Lerp (startColor, endColor,
			                                (Time.realtimeSinceStartup - this.progressTime) / this.time);

			if (this.time <= Time.realtimeSinceStartup - this.progressTime) {
				return true;
			}

			return false;
		}
	}

}
