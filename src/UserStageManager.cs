/*
 * Lists user-made stages fetched from a server. LoadUserStage highlights the chosen category
 * button, clears the shown stages, and requests that category's list, filtered to new or total
 * stages. On success, each entry becomes a clone of a template UserStage in a two-column layout,
 * filled with its stage data, author name and id, and initialized. Update shows hint balloons
 * based on the daily created-stage count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユーザーステージマネージャー
/// </summary>
public class UserStageManager : MonoBehaviour {
	
	/// <summary> ステージベースPrefab </summary>
	public UserStage stageBase;
	/// <summary> ステージオフセット</summary>
	float OffsetY = 260f;
	public GameObject baloon;
	public GameObject baloon2;
	
	public UISprite goodButton;
	public UISprite hardButton;
	public UISprite randomButton;
	public UILabel goodButtonLabel;
	public UILabel hardButtonLabel;
	public UILabel randomButtonLabel;
	public UISprite NewButton;
	public UILabel NewButtonLabel;
	public UISprite totalButton;
	public UILabel totalButtonLabel;
	
	public Color offButtonColor;
	public Color offButtonLabelColor;
	public Color onButtonColor;
	public Color onButtonLabelColor;
	public Color offButtonLabelEffectColor;
	public Color onButtonLabelEffectColor;
	
	public GameObject arrow;
	/// <summary>
	/// The shown category: "0", "1" and "2" match the random, good and hard buttons, and the value
	/// is sent as list_id.
	/// </summary>
	string listId = "0";
	/// <summary>
	/// Selects the new list over the total list; sent as is_weekly "1" or "0".
	/// </summary>
	bool is_new = true;
	
	void Start () {
		LoadUserStage("0");
	}
	
	void Update()
	{
		// Each balloon shows only while the daily count is below
		// DiamondShop.CreatesStageAddHaertNum; the second also needs at least five stageStars
		// entries and the arrow hidden.
		baloon.SetActive(DiamondShop.CreatesStageAddHaertNum > SaveData.instance.data.stageCreateDaily);
		baloon2.SetActive(DiamondShop.CreatesStageAddHaertNum > SaveData.instance.data.stageCreateDaily
			 && SaveData.instance.data.stageStars.Count >= 5 && !arrow.activeSelf);
}
	
	//ユーザーステージリストを作る
	List<UserStage> stageList = new List<UserStage>();
	void LoadUserStage(string num)
	{
		listId = num;
		if (randomButton)
			randomButton.color = listId == "0" ? onButtonColor:offButtonColor;
		if (randomButtonLabel)
			randomButtonLabel.color = listId == "0" ? onButtonLabelColor:offButtonLabelColor;
		if (goodButton)
			goodButton.color = listId == "1" ? onButtonColor:offButtonColor;
		if (goodButtonLabel)
			goodButtonLabel.color = listId == "1" ? onButtonLabelColor:offButtonLabelColor;
		if (hardButton)
			hardButton.color = listId == "2" ? onButtonColor:offButtonColor;
		if (hardButtonLabel)
			hardButtonLabel.color = listId == "2" ? onButtonLabelColor:offButtonLabelColor;

		//以前のステージリストを消す
		for (int i = 0; i < stageList.Count; i++)
		{
			GameObject.Destroy(stageList[i].gameObject);
		}
		// The list stays empty until a response arrives.
		stageList.Clear();
		
		// The request sends the device id, weekly flag and category; the response is handled in
		// LoadWebDataSuccess or LoadWebDataFailure.
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/losdPostingStageList",
			LoadWebDataSuccess,LoadWebDataFailure,
			null,"device_id",Global.deviceId,"is_weekly",is_new ? "1":"0","list_id", listId);
		jo.Start();
	}
	void LoadUserStageisNew(string num)
	{
		// Any argument other than "1" selects the total list; the two tab sprites and label effect
		// colors swap, then the current category reloads.
		is_new = num == "1";
		if (NewButton)
			NewButton.spriteName = is_new ? "frame_event" : "frame_event_2";
		if (NewButtonLabel)
			NewButtonLabel.effectColor = is_new ? onButtonLabelEffectColor : offButtonLabelEffectColor;
			
		if (totalButton)
			totalButton.spriteName = is_new ? "frame_event_2" : "frame_event";
		if (totalButtonLabel)
			totalButtonLabel.effectColor = is_new ? offButtonLabelEffectColor :onButtonLabelEffectColor ;
		
		LoadUserStage(listId);
	}
	
	//ステージデータ比較順位、取得時間順位
	[System.Serializable]
	public class StageDataList{
		public StageData[] stageList;
	}
	
	/// <summary>
	/// One server record; this code reads only id, user_name and stage_data.
	/// </summary>
	public class StageData{
		public int id;		// ID
		public int user_id;	// ユーザーID
		public string user_name;	// ユーザーネーム
		public int play_count;	// プレイしたカウント
		public int star3;	// 星3個もらえるの回数
		public int star2;	// 星2つもらえるを数える
		public int star1;	// 星1個もらえるの回数
		public int good;	// いいねの回数
		public string stage_data;	// ブロックデータ
	}
	
	private void LoadWebDataSuccess(JsonOperation jo){
		var stageDataList = jo.GetJson<StageDataList>();
		
		// A null result leaves the earlier cleared list empty.
		if(stageDataList == null) return;
		
		//先に届いたリストを消す
		for (int i = 0; i < stageList.Count; i++) GameObject.Destroy(stageList[i].gameObject);
		// Clearing again here drops rows an earlier response may have added, so only this
		// response's stages remain.
		stageList.Clear();
		// The template is active only during cloning, so clones start active, and it is hidden
		// again afterward.
		stageBase.gameObject.SetActive(true);
		for (int i = 0; i < stageDataList.stageList.Length; i++) {
			UserStage clone = GameObject.Instantiate(stageBase.gameObject).GetComponent<UserStage>();
			clone.transform.parent = stageBase.transform.parent;
			Vector3 localPos = clone.transform.localPosition;
			
			// 偶数番目は基準位置、奇数番目は左右反転した位置に並べる
			localPos.x =  i%2 == 0 ? stageBase.transform.localPosition.x:-stageBase.transform.localPosition.x;
			// Integer division pairs entries into rows; with OffsetY 260, entries 4 and 5 sit on
			// row 2, 520 below the template.
			localPos.y = stageBase.transform.localPosition.y - OffsetY * (i/2);
			clone.transform.localPosition = localPos;
			clone.transform.localScale = stageBase.transform.localScale;
			
			clone.data = stageDataList.stageList[i].stage_data;
			clone.userName = stageDataList.stageList[i].user_name;
			clone.id = stageDataList.stageList[i].id;
			clone.Init();
			// Rank badges show only for the good and hard lists, numbered from 1 in response
			// order.
			clone.rank.SetActive(listId != "0");
			clone.rank_num.text = (i+1).ToString();
			stageList.Add(clone);
		}
		stageBase.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Failure does nothing, so the list stays empty.
	/// </summary>
	private void LoadWebDataFailure(JsonOperation jo){
	}
}
