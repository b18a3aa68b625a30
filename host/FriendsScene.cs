/*
 * Builds the Cage scene's friends and sharing parts as new objects, one manager per part:
 * InviteManager, two FacebookLoginLogoutButtonCustom, FacebookInviteManager, NormalTweetButton,
 * LineSendMessageButtonCustom and ScreenShotButton. Public fields are set directly. Fields not set
 * that way go through Scenes.Set by field name. Label gives a UILabel its fixed text, and Friend
 * builds the picture, name and mark tiles of the Facebook invite list.
 */
using System.Collections.Generic;
using UnityEngine;
using Cross;

/// <summary>
/// The Cage scene's friends and sharing part: the invite code and invite reward windows, the Facebook login button and
/// invite window, the tweet and LINE buttons, the screenshot share button.
/// </summary>
public static class FriendsScene
{
	public static void Build()
	{
		// 招待コードと招待報酬
		InviteManager invite = Scenes.Add<InviteManager>("Invite");
		// The code window is the manager's messageWindow; its body holds the message, note, input
		// and error labels.
		MessageWindow code = Scenes.Window("CodeWindow", invite.transform, true);
		invite.messageWindow = code;
		invite.titleText = Scenes.Add<UILabel>("Message", code.window.transform);
		invite.defaultText = Scenes.Add<UILabel>("Note", code.window.transform);
		invite.input = Scenes.Add<UIInput>("Input", code.window.transform);
		invite.errorLabel = Scenes.Add<UILabel>("Error", code.window.transform);
		MessageWindow reward = Scenes.Window("RewardWindow", invite.transform, true);
		Scenes.Set(invite, "inviteRewardWindow", reward);
		// The reward window's body gets a plain "Panel" object, handed over as draggablePanel, and
		// the one row under it is set as rewardIndexBase.
		Transform panel = new GameObject("Panel").transform;
		panel.parent = reward.window.transform;
		Scenes.Set(invite, "draggablePanel", panel.gameObject);
		InviteRewardIndex row = Scenes.Add<InviteRewardIndex>("Row", panel);
		row.icon = Scenes.Add<UISprite>("Icon", row.transform);
		row.itemNameLabel = Scenes.Add<UILabel>("Name", row.transform);
		row.getRankLabel = Scenes.Add<UILabel>("Rank", row.transform);
		row.getCountLabel = Scenes.Add<UILabel>("Count", row.transform);
		// Of the row's labels, only the clear label starts with text, the fixed "CLEAR!".
		row.clearLabel = Label("Clear", row.transform, "CLEAR!");
		Scenes.Set(invite, "rewardIndexBase", row);
		Scenes.Set(invite, "inviteMeter", Scenes.Add<UISprite>("Meter", reward.window.transform));
		Scenes.Set(invite, "inviteNumLabel", Scenes.Add<UILabel>("Num", reward.window.transform));
		Scenes.Set(invite, "inviteDescriptionLabel", Scenes.Add<UILabel>("Description", reward.window.transform));
		// The share button is kept in no field; only its child label, reading "Share", is made
		// here.
		Label("Label", Scenes.Add<InviteShareButton>("Share", reward.window.transform).transform, "Share");

		// Facebook: ログイン中は「ログアウト」、ログアウト中は「ログイン」が出る
		FacebookLoginLogoutButtonCustom login = Scenes.Add<FacebookLoginLogoutButtonCustom>("FacebookButton");
		// The outer button's target list holds just the sign-in label.
		Scenes.Set(login, "target", new List<MonoBehaviour> { Label("SignIn", login.transform, "Facebook ログイン") });
		UILabel logout = Label("SignOut", login.transform, "Facebook ログアウト");
		// The sign-out label carries its own FacebookLoginLogoutButtonCustom, with "switch" set
		// false and a target list of only that label.
		FacebookLoginLogoutButtonCustom shown = logout.gameObject.AddComponent<FacebookLoginLogoutButtonCustom>();
		Scenes.Set(shown, "switch", false);
		Scenes.Set(shown, "target", new List<MonoBehaviour> { logout });

		// Facebook 招待: 友達の一覧と、選んだ友達を置く枠
		FacebookInviteManager facebook = Scenes.Add<FacebookInviteManager>("FacebookInvite");
		MessageWindow list = Scenes.Window("InviteWindow", facebook.transform, true);
		Scenes.Set(facebook, "facebookInviteWindow", list);
		Scenes.Set(facebook, "facebookInviteWindowTitleLabel", Scenes.Add<UILabel>("Heading", list.window.transform));
		Scenes.Set(facebook, "facebookInviteWindowNotesLabel", Scenes.Add<UILabel>("Notes", list.window.transform));
		// Friend and Slot come from the same helper, so both tiles have the same parts and point
		// back to the same manager.
		Scenes.Set(facebook, "facebookInviteButton", Friend("Friend", list.window.transform, facebook));
		Scenes.Set(facebook, "facebookInviteButtonDecision", Friend("Slot", list.window.transform, facebook));
		Scenes.Set(facebook, "okButton", Label("OK", list.window.transform, "OK").gameObject);
		MessageWindow success = Scenes.Window("SuccessWindow", facebook.transform, true);
		// When the success window finishes closing, Success is called on the
		// FacebookInviteManager's object.
		success.closeFinishMethodList.Add(new CallMethod(facebook.gameObject, "Success"));
		Scenes.Set(facebook, "facebookInviteSuccessWindow", success);
		Scenes.Set(facebook, "facebookInviteErrorWindow", Scenes.Window("ErrorWindow", facebook.transform, true));

		// ツイートと LINE
		NormalTweetButton tweet = Scenes.Add<NormalTweetButton>("TweetButton");
		// The tweet and LINE buttons send the same text.
		tweet.twitterOnly = true;
		tweet.text = "いっしょにあそぼう！！";
		tweet.textLabel = Scenes.Add<UILabel>("Text", tweet.transform);
		tweet.errorWindow = Scenes.Window("ErrorWindow", tweet.transform, true);
		// The error label is the error window's own textMesh, so error text is written into that
		// window.
		tweet.errorLabel = tweet.errorWindow.textMesh;
		LineSendMessageButtonCustom line = Scenes.Add<LineSendMessageButtonCustom>("LineButton");
		line.message = "いっしょにあそぼう！！";
		// The LINE button's "limit" is set to 1 by field name.
		Scenes.Set(line, "limit", 1);
		line.buttonLabel = Scenes.Add<UILabel>("Label", line.transform);
		line.errorWindow = Scenes.Window("ErrorWindow", line.transform, true);
		line.errorLabel = line.errorWindow.textMesh;

		// スクリーンショットのシェア
		ScreenShotButton shot = Scenes.Add<ScreenShotButton>("ScreenShotButton");
		MessageWindow shotWindow = Scenes.Window("ScreenShotWindow", shot.transform, true);
		Scenes.Set(shot, "screenShotWindow", shotWindow);
		// The Photo texture inside the screenshot window is the button's targetTexture.
		Scenes.Set(shot, "targetTexture", Scenes.Add<UITexture>("Photo", shotWindow.window.transform));
		ScreenShotShareButton share = Scenes.Add<ScreenShotShareButton>("Share", shotWindow.window.transform);
		Scenes.Set(shot, "screenShotShareButton", share);
		Scenes.Set(shot, "screenShotShareButtonLabel", Scenes.Add<UILabel>("Label", share.transform));
	}

	/// <summary>
	/// Returns the label so callers can hand it on as a target, a field value or a button's object.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel l = Scenes.Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>A friend's tile (or a slot for a chosen friend): picture, name, check mark and the empty picture.</summary>
	static FacebookInviteButton Friend(string name, Transform parent, FacebookInviteManager manager)
	{
		// Each tile sits under its own group named with an added "s", for example "Friends" or
		// "Slots", placed under the given parent.
		Transform group = new GameObject(name + "s").transform;
		group.parent = parent;
		FacebookInviteButton b = Scenes.Add<FacebookInviteButton>(name, group);
		b.facebookInviteManager = manager;
		b.friendIcon = Scenes.Add<MeshRenderer>("Picture", b.transform);
		b.friendName = Scenes.Add<UILabel>("Name", b.transform);
		b.checkSprite = Scenes.Add<UISprite>("Check", b.transform);
		// The check and empty-picture sprites get the fixed sprite names "check" and "no_friend".
		b.checkSprite.spriteName = "check";
		b.dummySprite = Scenes.Add<UISprite>("Dummy", b.transform);
		b.dummySprite.spriteName = "no_friend";
		return b;
	}
}
