/*
 * Holds the game's single save state in a singleton that survives scene loads. It reads user data
 * from SaveData.json, items and stage stars from ORMAccess, and masters from ORMAccessMst, and
 * Save writes SaveData.json back. Three timer lists (mix, skill cool time and feeling) are read
 * from the animal rows at load, advanced in memory each frame, and written into the rows' state
 * fields on quit or when a caller passes save. In the dress lists a minus sign marks the worn
 * item. SendGetCatData and SaveServerDressList send data to the server through JsonManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LitJson;
using ObveZa.MonoBehaviour.WWW.Json;

// <summary>
// セーブデータ
// ユーザーデータは Application.persistentDataPath の SaveData.json、持ち物とステージの星は ORMAccess、
// マスターは ORMAccessMst から読む。最初のシーンに置き、シーンをまたいで残る
// </summary>
public class SaveData : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so all code shares this one object.
	/// </summary>
	public static SaveData instance { get; private set; }

	// スタミナ1つの回復時間[秒]
	public const int StaminaTime = 300;
	// きぶんが出るまでの時間[秒]
	private const float FeelingTime = 600f;
	// ミックスにかかる時間[秒]
	public const int CouplingTime = 3600;

	// きぶん（吹き出し ham_feeling_1～4）
	public enum FeelingType {
		/// <summary>
		/// Slider to Disease are 1 to 4, the same numbers stored negated in state08; None is 0 and
		/// means no feeling is shown.
		/// </summary>
		None,
		Slider,
		Water,
		Food,
		Disease
	}

	// ステージ制限の解除方法
	public enum PlayUnlockType {
		/// <summary>
		/// Stored as an int in playUnlockList by AddPlayLockStage.
		/// </summary>
		Time,
		Facebook,
		Diamond
	}

	// ユーザーデータ
	[Serializable]
	public class Data {
		public string deviceId = string.Empty;
		public int user_id;
		public string userName = string.Empty;
		public string resisteredId = string.Empty;
		public int newUser;
		public int adUser;
		public int isPurchase;
		/// <summary>
		/// Starts at 1; SetLevelFromStar derives it from stageStars.
		/// </summary>
		public int level = 1;
		/// <summary>
		/// One entry per normal stage; JoinNormalStageStars joins them as digits and
		/// SetLevelFromStar counts them.
		/// </summary>
		public List<int> stageStars = new List<int>();

		// 通貨とアイテム
		public int diamondPoint;
		public int coinNum;
		public int tapJoyPoints;
		/// <summary>
		/// chancePoint 5, addChanceTimer 1800 and the other set values are first-run defaults; a
		/// value in a loaded file replaces them.
		/// </summary>
		public int chancePoint = 5;
		public int addChance;
		public float addChanceTimer = 1800f;
		public int continuePoint;
		public int eventContinueTicket;
		public int hammerPoint;
		public int rainbowPoint;
		public int bombPoint;
		public int crossPoint;
		public int movePlus;
		public int shuffleNum;
		public int wheelGameReStartOne;
		public int wheelGameSlow;
		public int gachaFree;
		public float stageFreeTimer;
		public float strokeFreeTimer;

		// どうぶつ
		public int catCapacityCurrent = 3;
		public int babyCatCapacityCurrent = 5;
		public int dressCapacity;
		public string couplingTime = string.Empty;	// 最後に始めたミックスの時間と確率
		public int bornPercent = 30;
		public int trainingExp;
		public float trainingStaminaTimer;
		public int dustNum;
		public float dustTimer;
		public bool cageStartFlag;
		public bool oldanimalsLoadFlag;

		// ログインとプレイ時間
		public long logoutTime = DateTime.Now.Ticks;
		public double playTime;
		public int loginTotal;
		public int totalLoginDay;
		/// <summary>
		/// Load compares it with today's date in yyyy-MM-dd form, and a change starts a new login
		/// day.
		/// </summary>
		public string loginDate = string.Empty;		// 最後に起動した日
		public int incentiveParam;

		// 設定
		public bool muteFlag;
		public bool muteSEFlag;
		public bool notificationFlag;
		public bool pushNotificationFlag = true;
		public bool babyNotificationFlag = true;
		public bool trainingNotificationFlag;

		// イベント・友達
		public int eventId;
		public int eventScore;
		public int badgeNum;
		public int facebookInviteNum;
		public int friendStrokeGetNum;
		public bool inviteCodeFlag;
		public int stageCreateDaily;

		// 実績
		public int itemUseTotal;
		public int stageClearTotal;
		public int stageGameOverTotal;
		public int badgeAchieveId;
		public int catNumAchieveId;
		public int eatAchieveId;
		public int itemUseAchieveId;
		public int levelAchieveId;
		public int loginDayAchieveId;
		public int loveAchieveId;
		public int playTimeAchieveId;
		public int stageClearAchieveId;
		public int stageGameOverAchieveId;
		public int stageNumAchieveId;
		public int strokeAchieveId;
	}

	// 難関・イベントステージの星
	[Serializable]
	public class StageStarsData {
		public List<int> difficult = new List<int>();
		public List<int> eventStage1 = new List<int>();
	}

	// ファイルに保存する内容
	private class SaveFile {
		/// <summary>
		/// The JSON layout of SaveData.json. Load copies its lists into fields, and Save packs the
		/// same fields back.
		/// </summary>
		public Data data = new Data();
		public List<int> collectionNumList = new List<int>();
		public List<int> headDressList = new List<int>();
		public List<int> clothesDressList = new List<int>();
		public List<int> faceDressList = new List<int>();
		public List<int> dialogOkIdList = new List<int>();
		public List<int> dialogNoIdList = new List<int>();
		public List<int> playUnlockList = new List<int>();
	}

	// どうぶつごとの残り時間
	private class CatTimer {
		/// <summary>
		/// catNo and identityNo pick the row (item_id and state03); time counts down in seconds.
		/// </summary>
		public int catNo;
		public int identityNo;
		public float time;
		public FeelingType feeling;
	}

	/// <summary>
	/// Shared by reference with the file model, so changes here are written on the next Save.
	/// </summary>
	public Data data;
	/// <summary>
	/// Not part of SaveFile, so Save does not write it to SaveData.json.
	/// </summary>
	public StageStarsData stageStarsData = new StageStarsData();

	/// <summary>
	/// Created in Load, so they are null until the first Awake has run.
	/// </summary>
	public ORMAccess oRMAccess;
	public ORMAccessMst oRMAccessMst;
	public ORMAccessDeviceId oRMAccessDeviceId;

	// マスター
	public List<Mst_Cat> mst_catList;
	public List<Mst_Training> trainingList;
	public List<Mst_Collection> mst_collectionList;
	/// <summary>
	/// Read by GetSkillDescription, where index 0 is the first master row.
	/// </summary>
	private List<Mst_Skill> skillList;

	// 持っているどうぶつ（手放したものを除く）
	public List<Tbl_User_Item> tbl_user_catList = new List<Tbl_User_Item>();

	// コレクションの数（種類の順）
	public List<int> collectionNumList;
	// おめかし（アイテム番号-1の位置に持っている数、使用中はマイナス）
	public List<int> headDressList;
	/// <summary>
	/// Example for these lists: [0, 2, -1] means item 2 is owned twice and item 3 is owned once and
	/// worn.
	/// </summary>
	public List<int> clothesDressList;
	public List<int> faceDressList;
	/// <summary>
	/// Each ID is added once; Save writes the lists with the rest of SaveFile.
	/// </summary>
	private List<int> dialogOkIdList;
	private List<int> dialogNoIdList;
	/// <summary>
	/// One entry per unlock, holding the PlayUnlockType number; repeats are kept.
	/// </summary>
	private List<int> playUnlockList;

	// 旧アプリのデータ（この端末にはない）
	[NonSerialized] public tbl_user oldUser;
	[NonSerialized] public List<tbl_user_hamster> oldanimalsList;
	[NonSerialized] public List<tbl_user_goods> oldItemList;

	// 今回の起動でなでた回数、ごはんをあげた回数
	public int loginStrokeNum;
	public int loginEatNum;

	/// <summary>
	/// Copies of the timers kept in state05, state06 and state08; a row changes only when its timer
	/// ends or a Save...Cat method runs.
	/// </summary>
	private List<CatTimer> couplingCatList = new List<CatTimer>();
	private List<CatTimer> skillCoolTimeCatList = new List<CatTimer>();
	private List<CatTimer> feelingTimeCatList = new List<CatTimer>();

	// どうぶつを連れてくる通信中
	private bool sendGetCatData;

	private static string FilePath {
		// persistentDataPath/SaveData.json, in the same folder as ORMAccess.json.
		get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); }
	}

	// 今のスタミナ
	public int TrainingStamina {
		// Whole stamina points from the timer; 1499 / 300 gives 4 with integer division.
		get { return (int)(data.trainingStaminaTimer / StaminaTime); }
	}

	private void Awake()
	{
		// A second SaveData is disabled and destroyed before it can load or overwrite anything.
		if (instance != null) {
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}

		instance = this;
		// Load runs only here, in the first Awake, and the object then stays across scene loads.
		DontDestroyOnLoad(gameObject);
		Load();
	}

	private void Update()
	{
		// Timers advance in memory each frame with save false; a row is written only when its
		// timer ends, and the rest are stored on quit.
		InitCouplingCat(Time.deltaTime, false);
		InitSkillCoolTimeCat(Time.deltaTime, false);
		InitFeelingTimeCat(Time.deltaTime, false);
	}

	private void OnApplicationQuit()
	{
		// The timer values go into the item rows before Save, because Save writes only
		// SaveData.json; ORMAccess writes its own file on each update.
		SaveCouplingCat();
		SaveSkillCoolTimeCat();
		SaveFeelingTimeCat();
		Save();
	}

	// 読み込み（はじめての起動は初期データ）
	private void Load()
	{
		// The masters must load before the file, because a first run needs trainingList[0] to fill
		// the stamina.
		oRMAccess = new ORMAccess();
		oRMAccessMst = new ORMAccessMst();
		oRMAccessDeviceId = new ORMAccessDeviceId();

		mst_catList = oRMAccessMst.GetTable<Mst_Cat>();
		trainingList = oRMAccessMst.GetTable<Mst_Training>();
		mst_collectionList = oRMAccessMst.GetTable<Mst_Collection>();
		skillList = oRMAccessMst.GetTable<Mst_Skill>();

		SaveFile file = new SaveFile();
		// First run: a level-1 stamina of 5 gives 5 × 300 = 1500 seconds, so TrainingStamina reads
		// 5.
		if (File.Exists(FilePath)) {
			file = JsonMapper.ToObject<SaveFile>(File.ReadAllText(FilePath));
		} else {
			// スタミナは満タンから
			file.data.trainingStaminaTimer = trainingList[0].stamina * StaminaTime;
		}

		data = file.data;
		// 日付が変わったら、ログイン日数を数えて1日ごとの数を戻す
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		// Runs on the first launch of each calendar day; later launches on the same day leave the
		// counters alone.
		if (data.loginDate != today) {
			data.loginDate = today;
			data.totalLoginDay++;
			data.friendStrokeGetNum = 0;
			data.stageCreateDaily = 0;
			// お知らせの非表示日数を1日進める
			if (MainManager.NewsLaterDay > 0) MainManager.NewsLaterDay--;
		}
		// The fields take the loaded lists themselves, so Save later writes back whatever was
		// changed in them.
		collectionNumList = file.collectionNumList;
		headDressList = file.headDressList;
		clothesDressList = file.clothesDressList;
		faceDressList = file.faceDressList;
		dialogOkIdList = file.dialogOkIdList;
		dialogNoIdList = file.dialogNoIdList;
		playUnlockList = file.playUnlockList;
		// Pads with zeros so every master collection row has a count; 3 saved counts and 5 master
		// rows add two zeros.
		while (collectionNumList.Count < mst_collectionList.Count) {
			collectionNumList.Add(0);
		}

		// サーバーに登録された端末ID、なければ端末のID
		string deviceId = oRMAccessDeviceId.GetDeviceId();
		// An ID stored through ORMAccessDeviceId wins; an empty or missing one falls back to the
		// device's own ID.
		Global.deviceId = string.IsNullOrEmpty(deviceId) ? Cross.Android.UserData.DeviceId : deviceId;
		Global.country = Cross.Utility.CountryCodeSim;

		// ステージの星
		foreach (Tbl_Stage stage in oRMAccess.GetStageList()) {
			// Pads the mode's star list with zeros up to stage_no, then sets that stage's slot;
			// stage_no 4 on an empty list gives [0, 0, 0, star]. stage_no must be 1 or more.
			List<int> stars = WorldManager.GetStageStars((WorldManager.Mode)stage.stage_type);
			while (stars.Count < stage.stage_no) {
				stars.Add(0);
			}
			stars[stage.stage_no - 1] = stage.star;
		}

		// Must run before the totals and the skill and feeling timers, which all read
		// tbl_user_catList.
		LoadUserCat();
		// 撫で総数・食事総数
		CatManager.StrokeNum = tbl_user_catList.Sum(cat => cat.state01);
		// The sums over all owned animals seed CatManager's totals.
		CatManager.EatNum = tbl_user_catList.Sum(cat => cat.state02);
		// The mix timers query ORMAccess directly rather than tbl_user_catList.
		LoadCouplingCat();
		LoadSkillCoolTimeCat();
		LoadFeelingTimeCat();
	}

	// 保存
	public void Save()
	{
		// Rebuilds the file model from the current fields; data and the lists are the live
		// objects, not copies.
		SaveFile file = new SaveFile() {
			data = data,
			collectionNumList = collectionNumList,
			headDressList = headDressList,
			clothesDressList = clothesDressList,
			faceDressList = faceDressList,
			dialogOkIdList = dialogOkIdList,
			dialogNoIdList = dialogNoIdList,
			playUnlockList = playUnlockList
		};
		Directory.CreateDirectory(Application.persistentDataPath);
		// The whole file is rewritten; stageStarsData, the timers and the per-launch counts are
		// not part of it.
		File.WriteAllText(FilePath, JsonMapper.ToJson(file));
	}

	// ステージの星を記録 (mode 0:通常 1:難関 2:イベント)
	public void StageSave(int mode, int stageNo, int star)
	{
		// Goes only to ORMAccess, which writes at once; data.stageStars is left as it is.
		oRMAccess.UpdateStage(mode, stageNo, star);
	}

	// 星があるステージの数からレベルを決める
	public void SetLevelFromStar(bool levelUpOnly)
	{
		// Example: stageStars [3, 0, 2] gives 1 + 2 = 3. With levelUpOnly the level only rises;
		// without it, a lower count can lower the level.
		int level = 1 + data.stageStars.FindAll(star => star > 0).Count;
		if (!levelUpOnly || level > data.level) {
			data.level = level;
		}
	}

	// サーバーへ送る星（1ステージ1文字）
	public string JoinNormalStageStars()
	{
		// Joins with no separator, so [3, 0, 2] gives "302".
		return string.Join(string.Empty, data.stageStars);
	}

	public string JoinDifficultStageStars()
	{
		return string.Join(string.Empty, stageStarsData.difficult);
	}

	public string JoinEventStageStars()
	{
		return string.Join(string.Empty, stageStarsData.eventStage1);
	}

	// サーバーへ送る所持アイテム（_区切り、SetUserItems と同じ順）
	public string JoinUserItems()
	{
		// The order matches SetUserItems' indexes; "1_0_2_0_0_0_0_0" means 1 continue and 2
		// rainbow.
		return string.Join("_", new int[] {
			data.continuePoint, data.hammerPoint, data.rainbowPoint, data.bombPoint,
			data.crossPoint, data.movePlus, data.shuffleNum, data.eventContinueTicket
		});
	}

	public void SetUserItems(int index, int num)
	{
		// An index outside 0 to 7 changes nothing.
		switch (index) {
		case 0: data.continuePoint = num; break;
		case 1: data.hammerPoint = num; break;
		case 2: data.rainbowPoint = num; break;
		case 3: data.bombPoint = num; break;
		case 4: data.crossPoint = num; break;
		case 5: data.movePlus = num; break;
		case 6: data.shuffleNum = num; break;
		case 7: data.eventContinueTicket = num; break;
		}
	}

	// 持っているどうぶつを読み直す
	public void LoadUserCat()
	{
		// Builds a new list on each call, so a reference kept to the old list does not see later
		// changes.
		tbl_user_catList = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat).FindAll(cat => cat.use_flag != (int)ORMAccess.UseFlagType.Sell);
	}

	public Mst_Cat SearchCat(int catNo)
	{
		// Returns null when no master row has that id.
		return mst_catList.Find(mst => mst.id == catNo);
	}

	public bool CheckHaveCat(int catNo)
	{
		// True while any row for that animal is not sold, whatever its cage or mix state.
		return oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat, catNo).Exists(cat => cat.use_flag != (int)ORMAccess.UseFlagType.Sell);
	}

	// こども（大きさ1～99%）の数
	public int GetBabyCatNum()
	{
		// state04 is the size in percent; 0, and 100 or more, are not counted.
		return tbl_user_catList.FindAll(cat => cat.state04 > 0 && cat.state04 < 100).Count;
	}

	public void UpdateItemUseFlag(ORMAccess.CategoryType category, int itemNo, int identityNo, ORMAccess.UseFlagType useFlag)
	{
		oRMAccess.UpdateDataItem(category, itemNo, identityNo, useFlag);
		// Reloads the owned list, so a change such as selling drops the animal from it.
		LoadUserCat();
	}

	// 手に入れたどうぶつをサーバーへ送る（通信中ならfalse）。callback には成功で catNo、失敗で-1
	public bool SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType category, Action<int> callback)
	{
		// One request at a time: the flag is set here and cleared by the third delegate given to
		// JsonManager.Create.
		if (sendGetCatData) return false;
		sendGetCatData = true;

		// action_category 101 and the action_state values carry the gained animal's number,
		// identity, size and category.
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction",
			j => { if (callback != null) callback(catNo); },
			j => { if (callback != null) callback(-1); },
			j => { sendGetCatData = false; },
			"device_id", Global.deviceId,
			"action_state01", catNo.ToString(),
			"action_state02", identityNo.ToString(),
			"action_state03", scale.ToString(),
			"action_state04", ((int)category).ToString(),
			"action_category", "101",
			"app_ver", "1");
		jo.Start();
		return true;
	}

	public void SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType category)
	{
		SendGetCatData(catNo, identityNo, scale, category, null);
	}

	// スキルの説明（index は Mst_Skill の id - 1）
	public string GetSkillDescription(int index)
	{
		// An index out of range gives an empty string. The language key defaults to 0, so Japanese
		// is used until a setting is stored.
		if (index < 0 || index >= skillList.Count) return string.Empty;
		// MainManager.Japanese(false) と同じ言語設定
		return PlayerPrefs.GetInt("Setting_Language_Key") == 0 ? skillList[index].description : skillList[index].description_en;
	}

	// ミックス（state05 に残り時間）

	public void LoadCouplingCat()
	{
		// Clearing first keeps a second call from duplicating timers; only rows with use_flag
		// Coupling are read, with state05 as the seconds left.
		couplingCatList.Clear();
		foreach (Tbl_User_Item cat in oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat, ORMAccess.UseFlagType.Coupling)) {
			couplingCatList.Add(new CatTimer() { catNo = cat.item_id, identityNo = cat.state03, time = cat.state05 });
		}
	}

	// timer 秒進める。終わったどうぶつはミックス終了にする
	public void InitCouplingCat(float timer, bool save)
	{
		// Walks backward so that RemoveAt does not skip the next timer.
		for (int i = couplingCatList.Count - 1; i >= 0; i--) {
			CatTimer cat = couplingCatList[i];
			cat.time -= timer;
			if (cat.time <= 0) {
				// A finished mix gets state05 set to 0 and use_flag set to CouplingFinish, written
				// at once.
				oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 0, ORMAccess.UseFlagType.CouplingFinish);
				couplingCatList.RemoveAt(i);
			}
		}
		// With save set, the remaining times are also stored into the rows.
		if (save) SaveCouplingCat();
	}

	public void SaveCouplingCat()
	{
		foreach (CatTimer cat in couplingCatList) {
			// Rounds up so that a fraction left is not stored as 0; 12.2 seconds becomes 13.
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 5, Mathf.CeilToInt(cat.time));
		}
	}

	// いちばん早く終わるミックスまでの時間（なければ0）
	public float CalcCouplingRestTime()
	{
		float rest = 0;
		foreach (CatTimer cat in couplingCatList) {
			// The first timer is taken while rest is still 0, and after that the smaller time
			// wins; times of 120 and 45 give 45.
			if (rest <= 0 || cat.time < rest) rest = cat.time;
		}
		return rest;
	}

	// スキルのクールタイム（state06）

	public void LoadSkillCoolTimeCat()
	{
		skillCoolTimeCatList.Clear();
		foreach (Tbl_User_Item cat in tbl_user_catList) {
			// Only owned animals with a positive state06 get a timer.
			if (cat.state06 > 0) {
				skillCoolTimeCatList.Add(new CatTimer() { catNo = cat.item_id, identityNo = cat.state03, time = cat.state06 });
			}
		}
	}

	public void InitSkillCoolTimeCat(float timer, bool save)
	{
		for (int i = skillCoolTimeCatList.Count - 1; i >= 0; i--) {
			CatTimer cat = skillCoolTimeCatList[i];
			cat.time -= timer;
			if (cat.time <= 0) {
				// A finished cool time is stored as 0 and dropped from the list.
				oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 6, 0);
				skillCoolTimeCatList.RemoveAt(i);
			}
		}
		if (save) SaveSkillCoolTimeCat();
	}

	public void SaveSkillCoolTimeCat()
	{
		foreach (CatTimer cat in skillCoolTimeCatList) {
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 6, Mathf.CeilToInt(cat.time));
		}
	}

	public float GetSkillCoolTime(int catNo, int identityNo)
	{
		CatTimer cat = FindCat(skillCoolTimeCatList, catNo, identityNo);
		// Returns 0 when the animal has no running cool time.
		return cat == null ? 0 : cat.time;
	}

	// きぶん（ケージにいるどうぶつ、state08 に残り時間、きぶんが出ている間はマイナスのきぶん）

	public void LoadFeelingTimeCat()
	{
		feelingTimeCatList.Clear();
		foreach (Tbl_User_Item cat in tbl_user_catList) {
			// Only animals in a cage (use_flag 0 or more) get a feeling timer.
			if (cat.use_flag < (int)ORMAccess.UseFlagType.Cage1) continue;
			// state08 is read three ways: a positive value is the seconds left, 0 starts a fresh
			// 600 seconds, and a negative value is a shown feeling, so -2 gives Water with time 0.
			feelingTimeCatList.Add(new CatTimer() {
				catNo = cat.item_id, identityNo = cat.state03,
				time = cat.state08 > 0 ? cat.state08 : (cat.state08 == 0 ? FeelingTime : 0),
				feeling = cat.state08 < 0 ? (FeelingType)(-cat.state08) : FeelingType.None
			});
		}
	}

	public void InitFeelingTimeCat(float timer, bool save)
	{
		foreach (CatTimer cat in feelingTimeCatList) {
			// A shown feeling stops the countdown until ResetFeelingTime.
			if (cat.feeling != FeelingType.None) continue;
			cat.time -= timer;
			if (cat.time <= 0) {
				// Random.Range excludes the upper bound, so the result is Slider, Water, Food or
				// Disease.
				cat.feeling = (FeelingType)UnityEngine.Random.Range((int)FeelingType.Slider, (int)FeelingType.Disease + 1);
			}
		}
		if (save) SaveFeelingTimeCat();
	}

	public void SaveFeelingTimeCat()
	{
		foreach (CatTimer cat in feelingTimeCatList) {
			// A shown feeling is stored negated (Water becomes -2); otherwise the seconds are
			// rounded up to at least 1, so a running timer is never stored as 0, which Load would
			// read as a fresh 600 seconds.
			int state08 = cat.feeling != FeelingType.None ? -(int)cat.feeling : Mathf.Max(1, Mathf.CeilToInt(cat.time));
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 8, state08);
		}
	}

	public void CageInFeelingTimeCat(int catNo, int identityNo)
	{
		// Adding the same animal twice keeps the first timer.
		if (FindCat(feelingTimeCatList, catNo, identityNo) != null) return;
		feelingTimeCatList.Add(new CatTimer() { catNo = catNo, identityNo = identityNo, time = FeelingTime });
	}

	public void CageOutFeelingTimeCat(int catNo, int identityNo)
	{
		// For an unknown animal FindCat gives null, and Remove then finds nothing to take out.
		feelingTimeCatList.Remove(FindCat(feelingTimeCatList, catNo, identityNo));
	}

	public FeelingType GetFeelingType(int catNo, int identityNo)
	{
		CatTimer cat = FindCat(feelingTimeCatList, catNo, identityNo);
		// Returns None for animals without a timer, such as those not in a cage.
		return cat == null ? FeelingType.None : cat.feeling;
	}

	// きぶんを消して、また最初から
	public void ResetFeelingTime(int catNo, int identityNo)
	{
		CatTimer cat = FindCat(feelingTimeCatList, catNo, identityNo);
		if (cat == null) return;
		cat.feeling = FeelingType.None;
		// Restarts the full 600-second countdown.
		cat.time = FeelingTime;
	}

	private static CatTimer FindCat(List<CatTimer> list, int catNo, int identityNo)
	{
		return list.Find(cat => cat.catNo == catNo && cat.identityNo == identityNo);
	}

	// おめかし（type は DressUp.Type: head, clothes, face）

	private List<int> GetDressList(Enum type)
	{
		// 0 is head, 1 is clothes, and any other number is face.
		switch (Convert.ToInt32(type)) {
		case 0: return headDressList;
		case 1: return clothesDressList;
		default: return faceDressList;
		}
	}

	// おめかしアイテムを1つ手に入れる
	public void GetDressItem(Enum type, int itemNo)
	{
		List<int> list = GetDressList(type);
		// Grows the list with zeros up to itemNo; itemNo 4 on [1] gives [1, 0, 0, 0] before
		// counting.
		while (list.Count < itemNo) {
			list.Add(0);
		}
		// Adds one away from zero so the worn sign stays: -2 becomes -3, 2 becomes 3 and 0 becomes
		// 1. itemNo must be 1 or more.
		list[itemNo - 1] += list[itemNo - 1] < 0 ? -1 : 1;
	}

	// 持っている数
	public int GetDress(Enum type, int itemNo)
	{
		List<int> list = GetDressList(type);
		// The absolute value is used, so worn items still count; an out-of-range number gives 0.
		return itemNo > 0 && itemNo <= list.Count ? Mathf.Abs(list[itemNo - 1]) : 0;
	}

	// 使用中のアイテム番号（なければ0）
	public int GetUseDress(Enum type)
	{
		// FindIndex gives -1 when nothing is worn, so the result is 0; [2, -1, 3] gives 2.
		return GetDressList(type).FindIndex(num => num < 0) + 1;
	}

	// 着る（同じ種類で着ていたものは脱ぐ）。着ているものを選ぶと脱ぐ
	public void UseDressItem(Enum type, int itemNo)
	{
		List<int> list = GetDressList(type);
		// wear is true only for an owned item that is not worn now; GetDress is checked first, so
		// list[itemNo - 1] is in range when it is read.
		bool wear = GetDress(type, itemNo) > 0 && list[itemNo - 1] > 0;
		for (int i = 0; i < list.Count; i++) {
			// Every item is taken off first, so at most one item of the type stays worn.
			list[i] = Mathf.Abs(list[i]);
		}
		// Example: [2, -1] with itemNo 1 gives [-2, 1]; with itemNo 2 it gives [2, 1], with
		// nothing worn.
		if (wear) list[itemNo - 1] = -list[itemNo - 1];
	}

	// 使用中のおめかしの数
	public int GetDressUseNum()
	{
		// Counts the worn items in head, clothes and face.
		return headDressList.FindAll(num => num < 0).Count + clothesDressList.FindAll(num => num < 0).Count + faceDressList.FindAll(num => num < 0).Count;
	}

	// サーバーの値（_区切り）から戻す
	public void RestoreDressList(Enum type, string dress)
	{
		List<int> list = GetDressList(type);
		// The list is emptied first, so null or empty input leaves it empty; int.Parse throws on a
		// piece that is not a number.
		list.Clear();
		if (string.IsNullOrEmpty(dress)) return;
		foreach (string num in dress.Split('_')) {
			list.Add(int.Parse(num));
		}
	}

	public void SaveServerDressList()
	{
		// Sends the three lists in the same _-joined form that RestoreDressList reads back, signs
		// included.
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateUserDress",
			"device_id", Global.deviceId,
			"h", string.Join("_", headDressList),
			"c", string.Join("_", clothesDressList),
			"f", string.Join("_", faceDressList));
		jo.Start();
	}

	// お知らせダイアログで「はい」「いいえ」を押したID

	public bool GetDialogOkIdList(int id)
	{
		return dialogOkIdList.Contains(id);
	}

	public void SaveDialogOkIdList(int id, bool save)
	{
		// Each id is stored once; save false lets a caller make several changes before one Save.
		if (!dialogOkIdList.Contains(id)) dialogOkIdList.Add(id);
		if (save) Save();
	}

	public bool GetDialogNoIdList(int id)
	{
		return dialogNoIdList.Contains(id);
	}

	public void SaveDialogNoIdList(int id)
	{
		// Unlike SaveDialogOkIdList, this always saves at once.
		if (!dialogNoIdList.Contains(id)) dialogNoIdList.Add(id);
		Save();
	}

	// ステージ制限を解除した記録
	public void AddPlayLockStage(PlayUnlockType type)
	{
		// Appends even when the type is already listed, then saves.
		playUnlockList.Add((int)type);
		Save();
	}
}
