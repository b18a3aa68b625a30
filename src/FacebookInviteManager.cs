/*
 * Runs the friend-invite window. An Open method checks login and busy state, then requests the
 * friend list. ReceiveFacebookID sends the friend ids to FacebookService.LoadCanInvite, and
 * LoadFacebookInviteListSuccess keeps only the friends the service returns. It then builds a grid
 * of friend buttons plus a row of needUserNum decision slots. Friend buttons call SetDecision to
 * fill or clear slots, and the OK button appears once every slot is filled. AppRequest sends the
 * Facebook request for checked friends, and AppRequestFinish reports them to the service.
 * needUserNum, successType and timeLimit are set by the caller after the load is started, and
 * every error ends in LoadFacebookInviteListFailure.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;

public class FacebookInviteManager : MonoBehaviour
{
	/// <summary>
	/// Sent to the server as an int in both service calls; Success also uses it to choose the
	/// reward.
	/// </summary>
	public enum SuccessType {
		None,
		StagePlayLock,
		Heart,
	}

	/// <summary>
	/// Number of columns in the friend grid.
	/// </summary>
	const int Row = 3;
	public const float Scale = 0.8f;
	public const float DistanceX = 150f;
	const float DistanceY = 150f;

	/// <summary>
	/// UnderDistanceX is the horizontal spacing between decision slots.
	/// </summary>
	public const float ScaleFacebookIcon = 0.6666f;
	public const float UnderDistanceX = 100f;

	[SerializeField]
	GameObject activeFalse;
	[SerializeField]
	GameObject okButton;

	[SerializeField]
	MessageWindow facebookInviteWindow;

	[SerializeField]
	MessageWindow facebookInviteSuccessWindow;

	[SerializeField]
	MessageWindow facebookInviteErrorWindow;

	[SerializeField]
	MessageWindow facebookInviteDesWindow;

	[SerializeField]
	UILabel facebookInviteWindowTitleLabel;
	[SerializeField]
	UILabel facebookInviteWindowNotesLabel;
	[SerializeField]
	UILabel facebookInviteDesWindowTitleLabel;

	[SerializeField]
	FacebookInviteButton facebookInviteButton;
	[SerializeField]
	List<FacebookInviteButton> facebookInviteButtonList = new List<FacebookInviteButton> ();

	[SerializeField]
	FacebookInviteButton facebookInviteButtonDecision;
	[SerializeField]
	List<FacebookInviteButton> facebookInviteButtonDecisionList = new List<FacebookInviteButton> ();



	/// <summary>
	/// True while a friend list is loading, which blocks a second OpenFacebookInviteWindow until
	/// success or failure clears it.
	/// </summary>
	bool facebookInviteUserLoad;
	Vector3 pos;
	/// <summary>
	/// Number of friends that must be chosen: 3 for a stage unlock, 1 for a heart.
	/// </summary>
	int needUserNum = 1;
	System.Action success;
	/// <summary>
	/// Null for a stage unlock, 24 * 60 = 1440 for a heart. It is passed to both service calls and
	/// picks the notes text.
	/// </summary>
	int? timeLimit;
	/// <summary>
	/// Ids sent in the latest app request; AppRequestFinish checks that the reply has the same
	/// count.
	/// </summary>
	List<string> trueFriendIdList = new List<string> ();

	
	/// <summary>
	/// Friend result kept from ReceiveFacebookID until LoadFacebookInviteListSuccess filters it.
	/// </summary>
	FacebookResult fr;

	SuccessType successType;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
	
	string GetTitleText ()
	{
		return MainManager.instance.GetLanguageIsJapanese (false) ? "どうぶつライフ" : "animals Life";
	}

	string GetMessageText ()
	{
		return MainManager.instance.GetLanguageIsJapanese (false) ? "いっしょにあそぼう！！" : "Let's play together!";
	}




	public void OpenFacebookInviteWindowStagePlayLock ()
	{
		if (OpenFacebookInviteWindow ()) {

			needUserNum = 3;

			successType = SuccessType.StagePlayLock;
			timeLimit = null;
		}
	}

	public void OpenFacebookInviteWindowHeart ()
	{
		// Refuses once the saved invite count reaches 3 and shows the error window instead of
		// loading.
		if (SaveData.instance.data.facebookInviteNum >= 3) {
			activeFalse.SetActive(true);
			LoadFacebookInviteListFailure (null, MainManager.instance.GetLanguageIsJapanese (false) ? "今日はもう招待出来ないよ！" : "You can not invite today.");
            return;
        }
        if (OpenFacebookInviteWindow ()) {

			needUserNum = 1;

			successType = SuccessType.Heart;
			timeLimit = 24 * 60;
		}
	}

	/// <summary>
	/// Returns false, without loading, when the user is not logged in (a login is started instead),
	/// when the window is already open, or when a load is in progress. Returns true once the load
	/// has begun.
	/// </summary>
	public bool OpenFacebookInviteWindow ()
	{
		if (!FB.IsLoggedIn) {

			FacebookManager.Login();
			return false;
		}
		if (facebookInviteWindow.window.gameObject.activeSelf || facebookInviteUserLoad)
			return false;

		LoadFacebookInviteList ();
		return true;
	}
	
	void LoadFacebookInviteList ()
	{
		facebookInviteUserLoad = true;

		activeFalse.SetActive (true);

		List<string> parameters = new List<string> ();
		parameters.Add ("device_id");
		parameters.Add (Global.deviceId);
		
		// Requests up to 100 friends with their first_name field.
		FacebookManager.GetFriends(100, delegate(FBResult fbr) {
			ReceiveFacebookID(FBResultCustom.Deserialize(fbr));

		}, FacebookManager.Fields.first_name);
	}
	
	void ReceiveFacebookID (FacebookResult facebookResult)
	{
		fr = facebookResult;
		if (fr == null) {
			LoadFacebookInviteListFailure (null);
			return;
		}
		if (fr.friends == null || fr.friends.data.Length <= 0) {
			LoadFacebookInviteListFailureNoFriends ();
			return;
		}
		
		// Joins friend ids with "_"; for example, ids a, b and c become "a_b_c".
		string ids = string.Empty;
		for (int i = 0, max = fr.friends.data.Length; i < max; i++) {
			if (fr.friends.data [i] == null)
				continue;
			
			if (i == 0)
				ids += fr.friends.data [i].id;
			else
				ids += "_" + fr.friends.data [i].id;
		}

		// Passing successType and timeLimit lets the service decide which friends may be invited
		// in this mode.
		FacebookService.LoadCanInvite (Global.deviceId, fr.id, (int)successType, ids, timeLimit, LoadFacebookInviteListSuccess, json => LoadFacebookInviteListFailure (json));
	}

	void LoadFacebookInviteListSuccess (JsonOperation json)
	{
		FacebookRecceiver.FacebookInviteList fil = json.GetJson<FacebookRecceiver.FacebookInviteList> ();

		if (fr == null || fil == null) {
			LoadFacebookInviteListFailure (null);
			return;
		}

		if (fr.friends == null || fr.friends.data.Length <= 0 ||
			fil.list == null || fil.list.Count <= 0) {
			LoadFacebookInviteListFailureNoFriends ();
			return;
		}

		bool listed = false;
		// Clears every friend whose id is not in the service's list, so the grid loop below skips
		// them.
		for (int i = fr.friends.data.Length - 1; i >= 0; i--) {

			if (fr.friends.data [i] == null)
				continue;

			listed = false;
			for (int j = 0, max2 = fil.list.Count; j < max2; j++) {
				
				if (fil.list [j] == null)
					continue;
				
				if (fr.friends.data [i].id == fil.list [j].facebookId) {

					listed = true;
				}
			}
			
			if (!listed) {
				fr.friends.data[i] = null;
			}
		}

		// Destroys the buttons from an earlier opening before the lists are cleared and rebuilt.
		for (int i = 0, max = facebookInviteButtonList.Count; i < max; i++) {

			if (facebookInviteButtonList [i] == null)
				continue;
			
			Object.Destroy (facebookInviteButtonList [i].gameObject);
		}

		for (int i = 0, max = facebookInviteButtonDecisionList.Count; i < max; i++) {
			
			if (facebookInviteButtonDecisionList [i] == null)
				continue;
			
			Object.Destroy (facebookInviteButtonDecisionList [i].gameObject);
		}


		facebookInviteWindowTitleLabel.text = MainManager.instance.GetLanguageIsJapanese (false) ? "友達招待" : "Invitation";

		// A null timeLimit compares as false, so stage-unlock mode shows the once-per-friend note.
		if (timeLimit > 0) {
			facebookInviteWindowNotesLabel.text = MainManager.instance.GetLanguageIsJapanese (false) ? "お友達を招待出来るのは一日三回までだよ！" : "Friend can be invited only three times in a day.";
		} else {
			facebookInviteWindowNotesLabel.text = MainManager.instance.GetLanguageIsJapanese (false) ? "お友達を招待出来るのはそれぞれ一回までだよ！" : "Each friend can be invited only once.";
		}

		facebookInviteWindow.text = MainManager.instance.GetLanguageIsJapanese (false) ? "どのお友達を誘いますか？" : "Which friend do you want to invite?";
		facebookInviteWindow.openFlag = true;
		facebookInviteUserLoad = false;

		// The templates are made active so their clones start active; they are hidden again after
		// cloning.
		facebookInviteButton.gameObject.SetActive (true);
		facebookInviteButtonList.Clear ();

		facebookInviteButtonDecision.gameObject.SetActive (true);
		facebookInviteButtonDecisionList.Clear ();

		FacebookInviteButton createFacebookInviteButton = null;

		float startX = -120f;
		float startY = facebookInviteButton.transform.localPosition.y;

		int c = 0;
		for (int i = 0, max = fr.friends.data.Length; i < max; i++) {
			
			if (fr.friends.data [i] == null)
				continue;
			
			createFacebookInviteButton = Object.Instantiate (facebookInviteButton) as FacebookInviteButton;
			createFacebookInviteButton.transform.name = "facebookInviteButton " + c;
			createFacebookInviteButton.transform.parent = facebookInviteButton.transform.parent;
			createFacebookInviteButton.transform.localScale = facebookInviteButton.transform.localScale * Scale;
			createFacebookInviteButton.transform.localEulerAngles = facebookInviteButton.transform.localEulerAngles;
			
			pos = facebookInviteButton.transform.localPosition;
			
			// Buttons fill three per row. For example, c = 4 is column 1, row 1: x = -120 + 150 *
			// 1 * 0.8 = 0, and y = startY - 120.
			pos.x = startX + DistanceX * (c % Row) * Scale;
			
			pos.y = startY - DistanceY * (c / Row) * Scale;
			
			createFacebookInviteButton.transform.localPosition = pos;
			createFacebookInviteButton.friendName.text = fr.friends.data [i].first_name;

            createFacebookInviteButton.userId = fr.friends.data[i].id;
			
			createFacebookInviteButton.InitFriendIcon ();
			
			facebookInviteButtonList.Add (createFacebookInviteButton);

			c++;
		}

		createFacebookInviteButton = null;

		// Centres the slots. For needUserNum 3, startX is -100 and the slots sit at -100, 0 and
		// 100; for 1, the single slot is at 0.
		startX = -(needUserNum - 1) * UnderDistanceX / 2;

		for (int i = 0, max = needUserNum; i < max; i++) {
			
			createFacebookInviteButton = Object.Instantiate (facebookInviteButtonDecision) as FacebookInviteButton;
			createFacebookInviteButton.transform.name = "facebookInviteButtonDecision " + i;
			createFacebookInviteButton.transform.parent = facebookInviteButtonDecision.transform.parent;
			createFacebookInviteButton.transform.localScale = facebookInviteButtonDecision.transform.localScale;
			createFacebookInviteButton.transform.localEulerAngles = facebookInviteButtonDecision.transform.localEulerAngles;
			
			pos = facebookInviteButtonDecision.transform.localPosition;

			pos.x = startX + UnderDistanceX * (i % needUserNum);

            createFacebookInviteButton.transform.localPosition = pos;
			createFacebookInviteButton.friendName.text = string.Empty;
			
			facebookInviteButtonDecisionList.Add (createFacebookInviteButton);
		}

		facebookInviteButton.gameObject.SetActive(false);
		facebookInviteButtonDecision.gameObject.SetActive(false);

		// OK stays hidden until SetDecision sees all slots filled.
		okButton.SetActive (false);
	}
	
	/// <summary>
	/// The json argument is ignored. Clearing the loading flag lets the window be opened again, and
	/// an empty errorText shows the network error.
	/// </summary>
	void LoadFacebookInviteListFailure (JsonOperation json, string errorText = "")
	{
		facebookInviteUserLoad = false;

		if (string.IsNullOrEmpty (errorText))
			facebookInviteErrorWindow.text = MainManager.instance.GetLanguageIsJapanese (false) ? "通信エラーです。" : "Network Error.";
		else
			facebookInviteErrorWindow.text = errorText;

		facebookInviteErrorWindow.openFlag = true;
	}

	void LoadFacebookInviteListFailureNoFriends ()
	{
		LoadFacebookInviteListFailure (null, MainManager.instance.GetLanguageIsJapanese (false) ? "招待出来るお友達が\nいません。" : "No friends to invite.");
	}


	/// <summary>
	/// Collects the ids of checked grid buttons and sends one request; nothing is sent if none are
	/// checked.
	/// </summary>
	void AppRequest ()
	{
		trueFriendIdList = new List<string> ();
		
		for (int i = 0, max = facebookInviteButtonList.Count; i < max; i++) {
			
			if (facebookInviteButtonList [i] == null)
				continue;
			
			if (facebookInviteButtonList[i].checkSprite.gameObject.activeSelf) {
				trueFriendIdList.Add (facebookInviteButtonList [i].userId);
			}
		}
		
		if (trueFriendIdList.Count <= 0) {
			return;
		}

		FacebookManager.AppRequest (GetTitleText(), GetMessageText(), AppRequestFinish, trueFriendIdList.ToArray());

	}

	void AppRequestFinish (FBResult fbr)
	{
		if (fbr == null) {
			LoadFacebookInviteListFailure (null);
			return;
		}

		FacebookResult fr = FBResultCustom.Deserialize(fbr);
		// The request is treated as failed unless it reached exactly as many recipients as were
		// selected.
		if (fr == null || fr.to == null || fr.to.Length <= 0 ||
            trueFriendIdList == null || trueFriendIdList.Count <= 0 ||
            fr.to.Length != trueFriendIdList.Count) {
			LoadFacebookInviteListFailure (null, MainManager.instance.GetLanguageIsJapanese (false) ? "もう一度お試し下さい。" : "Please try again.");
			return;
		}

        string ids = string.Empty;
        for (int i = 0, max = trueFriendIdList.Count; i < max; i++)
        {
            if (trueFriendIdList[i] == null)
                continue;

            if (i == 0)
                ids += trueFriendIdList[i];
            else
                ids += "_" + trueFriendIdList[i];
        }

        // Reports the invited ids to the service with the same mode and time limit used when
        // loading.
        FacebookService.Invite(Global.deviceId, (int)successType, ids, timeLimit, AppRequestSuccess, AppRequestFailure);
	}

	void AppRequestSuccess (JsonOperation json)
	{
		facebookInviteSuccessWindow.text = MainManager.instance.GetLanguageIsJapanese (false) ? "通信が成功しました！" : "Success!";
		facebookInviteSuccessWindow.openFlag = true;
	}

	void AppRequestFailure (JsonOperation json)
	{
		LoadFacebookInviteListFailure (null);
	}
	
	/// <summary>
	/// Closes the window, runs the success callback if set, then grants the reward. Heart adds one
	/// chance point and one invite count, then saves; StagePlayLock records a Facebook play unlock.
	/// </summary>
	void Success ()
	{
		facebookInviteWindow.openFlag = false;

		if (success != null) {
			success ();
		}

		switch (successType) {
		case SuccessType.Heart :
			SaveData.instance.data.chancePoint ++;
			SaveData.instance.data.facebookInviteNum ++;
			SaveData.instance.Save ();
			break;
		case SuccessType.StagePlayLock :
			SaveData.instance.AddPlayLockStage (SaveData.PlayUnlockType.Facebook);
			break;
		}
	}

	/// <summary>
	/// When active is true, the slot holding this button's userId is cleared and OK is hidden. When
	/// false, the friend is copied into the first slot with an empty userId, and false is returned
	/// if no slot is free. The method returns true otherwise.
	/// </summary>
	public bool SetDecision (FacebookInviteButton button, bool active)
	{
		if (active) {

			for (int i = 0, max = facebookInviteButtonDecisionList.Count; i < max; i++) {

				if (facebookInviteButtonDecisionList [i] == null)
					continue;

				if (facebookInviteButtonDecisionList [i].userId == button.userId) {

					// An empty userId marks the slot as free for the search below.
					facebookInviteButtonDecisionList [i].userId = string.Empty;

					facebookInviteButtonDecisionList[i].friendName.gameObject.SetActive(false);
					facebookInviteButtonDecisionList[i].friendIcon.gameObject.SetActive(false);
					facebookInviteButtonDecisionList[i].dummySprite.gameObject.SetActive(true);
					break;
				}
			}
			okButton.SetActive(false);

		} else {

			int emptySlot = -1;
			for (int i = 0, max = facebookInviteButtonDecisionList.Count; i < max; i++) {
				
				if (facebookInviteButtonDecisionList [i] == null ||
					!string.IsNullOrEmpty (facebookInviteButtonDecisionList [i].userId)) {
					continue;
				}
				
				emptySlot = i;
				break;
			}

			if (emptySlot < 0 || emptySlot >= facebookInviteButtonDecisionList.Count) {
				return false;
			}

			if (facebookInviteButtonDecisionList [emptySlot] == null)
				return false;

			facebookInviteButtonDecisionList [emptySlot].userId = button.userId;

			facebookInviteButtonDecisionList [emptySlot].friendName.text = button.friendName.text;
			facebookInviteButtonDecisionList[emptySlot].friendIcon.GetComponent<Renderer>().material.mainTexture
			= button.friendIcon.GetComponent<Renderer>().material.mainTexture;
			
			facebookInviteButtonDecisionList[emptySlot].friendIcon.transform.localScale
			= button.friendIcon.transform.localScale;

			facebookInviteButtonDecisionList[emptySlot].friendName.gameObject.SetActive(true);
			facebookInviteButtonDecisionList[emptySlot].friendIcon.gameObject.SetActive(true);
			facebookInviteButtonDecisionList[emptySlot].dummySprite.gameObject.SetActive(false);

			// OK is shown only when no slot has an empty userId. For example, with three slots and
			// two filled, filling the third shows OK.
			bool isOkButton = true;
			for (int i = 0, max = facebookInviteButtonDecisionList.Count; i < max; i++) {
				
				if (facebookInviteButtonDecisionList [i] == null)
					continue;
				
				if (string.IsNullOrEmpty (facebookInviteButtonDecisionList [i].userId)) {
					isOkButton = false;
					break;
				}
			}

			okButton.SetActive(isOkButton);
		}

		return true;
	}
}
