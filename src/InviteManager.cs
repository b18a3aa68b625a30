/*
 * Fetches this device's invite reward list from a web service, builds one row per reward under a
 * scrolling panel, and sends an invite code the player types in. Start triggers the load, and the
 * success callback stores the parsed reply in loadRewardList. InitRewardWindow clones a row for
 * each entry and then calls SetRewardIndex, which fills the rows from that shared list and
 * maxInviteNum. A code goes from SubmitInviteOkButton to SubmitInviteCode, and an accepting reply
 * saves a flag that stops OpenInviteCodeWindow from opening again.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteManager : MonoBehaviour {

	[System.Serializable]
	public class RewardList
	{
		public int id;
		public int invite_needed_num;
		public int present_cat_id;
		public int present_id;
		public int present_volume;
		public string description;
		public string description_en;
	}

	[System.Serializable]
	public class ErrorCode
	{
		public int error_code;
	}

	[System.Serializable]
	public class LoadRewardList
	{
		public int invite_num;
		public List<RewardList> reward_list = new List<RewardList>();
	}

	LoadRewardList loadRewardList;

	public UIInput input;
	public MessageWindow messageWindow;
	public UILabel titleText;
	public UILabel defaultText;
	public UILabel errorLabel;
	[SerializeField]
	private UILabel inviteNumLabel;
	[SerializeField]
	private InviteRewardIndex rewardIndexBase;
	[SerializeField]
	private List<InviteRewardIndex> rewardList = new List<InviteRewardIndex>();
	[SerializeField]
	private GameObject draggablePanel;
	[SerializeField]
	private UISprite inviteMeter;
	[SerializeField]
	private UILabel inviteDescriptionLabel;
	[SerializeField]
	private MessageWindow inviteRewardWindow;

	/// <summary>
	/// Vertical step between rows: row i sits i times 80 units below the template, so the third row
	/// (i = 2) is 160 lower.
	/// </summary>
	private const float IndexOffsetY = -80f;
	[SerializeField]
	private int maxInviteNum;

	// Use this for initialization
	void Start () 
	{
		LoadInviteReward();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void LoadInviteReward()
	{
		// Parameters go as a flat list of alternating names and values.
		List<string> paramater = new List<string>();
		paramater.Add("device_id");
		paramater.Add(Global.deviceId);
		JsonOperation jo = JsonManager.Create( "http://203.0.113.10:8080/ForestLife_2Web/rest/user/loadInviteRewardList", LoadInviteRewardSuccess, LoadInviteRewardFailure, null, paramater.ToArray() );
		jo.Start();
	}

	void LoadInviteRewardSuccess( JsonOperation jo )
	{
		loadRewardList = jo.GetJson<LoadRewardList>();
		// A reply that cannot be parsed, or has no list, goes to the failure handler so no rows
		// are built.
		if(loadRewardList == null || loadRewardList.reward_list == null)
		{
			LoadInviteRewardFailure(jo);
			return;
		}
		InitRewardWindow();
	}
	
	void LoadInviteRewardFailure( JsonOperation jo )
	{
	}

	public void SubmitInviteCode(string inviteCode)
	{
		List<string> paramater = new List<string>();
		paramater.Add("device_id");
		paramater.Add(Global.deviceId);
		paramater.Add("invite_code");
		paramater.Add (inviteCode);
		JsonOperation jo = JsonManager.Create( "http://203.0.113.10:8080/ForestLife_2Web/rest/user/submitInviteCode", SubmitInviteCodeSuccess, SubmitInviteCodeFailure, null, paramater.ToArray() );
		jo.Start();
	}
	
	void SubmitInviteCodeSuccess( JsonOperation jo )
	{
		ErrorCode ec = jo.GetJson<ErrorCode>();
		if( ec == null )
		{
			SubmitInviteCodeFailure(jo);
			return;
		}
		if( errorLabel )
		{
			errorLabel.gameObject.SetActive(true);
			// Codes 1 to 4 are rejections that only show a message. Any other value, including 0,
			// counts as accepted: it saves the flag and closes the input window.
			switch(ec.error_code)
			{
			case 1:
				errorLabel.text = MainManager.Japanese() ? "自身のIDです" : "It's your ID";
				break;
			case 2:
				errorLabel.text = MainManager.Japanese() ? "存在しないIDです" : "Invalid ID";
				break;
			case 3:
				errorLabel.text = MainManager.Japanese() ? "入力済みのIDです" : "Previously entered ID";
				break;
			case 4:
				errorLabel.text = MainManager.Japanese() ? "存在しないIDです" : "Invalid ID";
				break;
			default:
				errorLabel.text = MainManager.Japanese() ? "IDを送りました" : "Success";
				SaveData.instance.data.inviteCodeFlag = true;
				SaveData.instance.Save();
				messageWindow.Close();
				break;
			}
		}
	}
	
	void SubmitInviteCodeFailure( JsonOperation jo )
	{
	}

	void SubmitInviteOkButton()
	{
		// An empty input sends nothing.
		if(0 < input.value.Length) 
			SubmitInviteCode( input.value );
	}

	void OpenInviteCodeWindow()
	{
		// After a code has been accepted, the flag keeps this window from opening at all.
		if(!SaveData.instance.data.inviteCodeFlag)
		{
			if(titleText)	
				titleText.text = MainManager.instance.GetLanguageIsJapanese() ? "シリアルコードを入力してください。" : "Please enter the serial code.";
			if(defaultText)	
				defaultText.text = MainManager.instance.GetLanguageIsJapanese() ? "入力しなくてもプレイできます" : "You can play without entering";
			if(input)		
				input.value = string.Empty;
			if(errorLabel)	
				errorLabel.gameObject.SetActive(false);
			
			messageWindow.openFlag = true;
		}
	}

	public void InitRewardWindow()
	{
		if(loadRewardList == null || loadRewardList.reward_list == null || loadRewardList.reward_list.Count <= 0) return;
		if(rewardIndexBase == null) return;

		for( int i = 0, n = loadRewardList.reward_list.Count; i < n; ++i)
		{
			if(loadRewardList.reward_list[i] == null) continue;
			// Each row is a clone of the template. The template is hidden after the loop, so it
			// serves only as a pattern.
			InviteRewardIndex rewardIndex = Instantiate(rewardIndexBase);
			rewardIndex.transform.parent = draggablePanel.transform;
			rewardIndex.transform.localScale = rewardIndexBase.transform.localScale;
			rewardIndex.transform.localPosition = new Vector3(rewardIndexBase.transform.localPosition.x, rewardIndexBase.transform.localPosition.y + i * IndexOffsetY, rewardIndexBase.transform.localPosition.z);
			rewardList.Add(rewardIndex);

			// For rewards needing 1, 3 and 5 invites, maxInviteNum ends at 5 unless the inspector
			// value was already higher.
			if(maxInviteNum < loadRewardList.reward_list[i].invite_needed_num)
				maxInviteNum = loadRewardList.reward_list[i].invite_needed_num;
		}

		rewardIndexBase.gameObject.SetActive(false);
		SetRewardIndex();
	}

	void SetRewardIndex()
	{
		if(loadRewardList == null || loadRewardList.reward_list == null || loadRewardList.reward_list.Count <= 0) return;

		for( int i = 0, n = rewardList.Count; i < n; ++i)
		{
			if(rewardList[i] == null) continue;
			rewardList[i].itemNameLabel.text = MainManager.Japanese() ? loadRewardList.reward_list[i].description : loadRewardList.reward_list[i].description_en;
			rewardList[i].getCountLabel.text = loadRewardList.reward_list[i].present_volume.ToString();
			// The count label is shown only when more than one item is given.
			rewardList[i].getCountLabel.gameObject.SetActive(1 < loadRewardList.reward_list[i].present_volume);
			rewardList[i].getRankLabel.text = ( MainManager.Japanese() ? "招待人数 " : "Invite Number " ) + loadRewardList.reward_list[i].invite_needed_num;
			// A reward is cleared once invite_num reaches its threshold. With 3 invites, the
			// rewards at 1 and 3 are cleared and the one at 5 is not. Uncleared rewards get their
			// icon with the last argument set to true.
			bool clearFlag = loadRewardList.invite_num >= loadRewardList.reward_list[i].invite_needed_num;
			BuyDiamondWindow.SetSpriteName(rewardList[i].icon, (BuyDiamondWindow.Category)loadRewardList.reward_list[i].present_cat_id, loadRewardList.reward_list[i].present_id, !clearFlag);
			rewardList[i].clearLabel.gameObject.SetActive( clearFlag );
		}

		if(inviteMeter != null)
			inviteMeter.fillAmount = (float)loadRewardList.invite_num / maxInviteNum;

		if(inviteNumLabel != null)
			inviteNumLabel.text = loadRewardList.invite_num + " / " + maxInviteNum;

		if(inviteDescriptionLabel != null)
			inviteDescriptionLabel.text = MainManager.Japanese() ? "友達を招待して、招待報酬を受け取ろう！" : "Invite your friends, you are going to receive an invitation reward!";
	}

	void OpenRewardWindow()
	{
		if (inviteRewardWindow != null && loadRewardList != null && loadRewardList.reward_list != null && loadRewardList.reward_list.Count > 0 ) 
		{
			inviteRewardWindow.openFlag = true;
			// The rows are refilled on each opening, so they use the language that is current at
			// that moment.
			SetRewardIndex();
		}
	}
}
