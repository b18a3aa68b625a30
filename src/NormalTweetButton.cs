/*
 * Shares a message through Twitter or LINE. When InputFlag is set, Start copies the Inspector text
 * into the input and the label. OnClick checks that the chosen app is installed and sends either
 * the label text or the fixed text. It names TweetSuccses on this object as the callback, and that
 * method forwards to methodName on target.
 */
using UnityEngine;
using Cross.Android;
using System.Collections.Generic;

public class NormalTweetButton : MonoBehaviour {
	public UILabel textLabel;
	public UIInput input;
	public string text;
	public MessageWindow errorWindow;
	public UILabel errorLabel;

	public GameObject target;
	public string methodName;
	public bool twitterOnly = false;

	public bool InputFlag = true;

	public List<UISprite> socialIconList = new List<UISprite>();
	// Use this for initialization
	void Start () {
		if (InputFlag) {
			input.value = text;
			textLabel.text = text;
		}
	}
	
	protected void OnClick(){

		if (!Application.isPlaying) {
			return;
		}

		// twitterOnly picks Twitter; when it is false the message goes to LINE instead, never to
		// both.
		bool twitterFlag = twitterOnly;

		if ( (twitterFlag && !TwitterManager.IsExistApplication) || (!twitterFlag && !LineManager.IsExistApplication)) {
			errorLabel.text = (MainManager.instance.GetLanguageIsJapanese(false)) ? "インストールしてないよ！" : "Not installed!";
			errorWindow.openFlag = true;
			return;
		}

		if (twitterFlag) {
			if (InputFlag) {
				// With InputFlag on, whatever the label shows at click time is sent, not the
				// Inspector text.
				TwitterManager.Tweet (textLabel.text, gameObject, "TweetSuccses");
			} else {
				TwitterManager.Tweet (text, gameObject, "TweetSuccses");
			}
		} else {
			if (InputFlag) {
				LineManager.SendMessage (textLabel.text, gameObject, "TweetSuccses");
			} else {
				LineManager.SendMessage (text, gameObject, "TweetSuccses");
			}
		}
	}

	private void TweetSuccses () {
		if ( target != null && methodName != string.Empty ) {
			target.SendMessage (methodName);
		}
	}
}
