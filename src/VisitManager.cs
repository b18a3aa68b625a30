/*
 * Lets the player pick a friend's house from a server-loaded list, load that house's item layout,
 * and reopen the Cage scene in a visiting mode where patting and feeding fill a heart gauge.
 * OpenVisitWindow requests the friend list, and its success handler builds a grid of
 * VisitUserButton clones from a hidden template. A button click calls SetVisitCage, which fetches
 * the house into the static userOuchiInfo, sets VisitMode, logs the visit and loads Cage. Static
 * fields carry the visit across the scene load: GetItemInfo serves the layout,
 * AddFriendStrokeValue feeds the gauge, and Update turns a full gauge into a saved reward while
 * fewer than three have been collected.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// Visitマネージャー.
/// </summary>
public class VisitManager : MonoBehaviour
{
	/// <summary>
	/// Buttons go two per row; the column and row math is in LoadVisitListSuccess.
	/// </summary>
	private const int Row = 2;
	private const float Scale = 1f;
	private const float DistanceX = 210f;
	private const float DistanceY = 180f;
	
	/// <summary>
	/// A full gauge takes ten pats at 100 each, five feedings at 200 each, or a mix such as four
	/// feedings and two pats.
	/// </summary>
	private const float FriendStrokeValueMax = 1000f;	//ハートMAX値

	public MessageWindow visitWindow;
	public MessageWindow visitErrorWindow;
	public MessageWindow visitDesWindow;
	[SerializeField]
	private UILabel visitWindowTitleLabel;			//Visitのタイトル名ラベル
	[SerializeField]
	private UILabel visitWindowNotesLabel;			//Visitの説明文ラベル
	[SerializeField]
	private UILabel visitDesWindowTitleLabel;		//Visitのはじめてタイトルラベル
	[SerializeField]
	private List<VisitUserButton> visitUserButtonList = new List<VisitUserButton>();	
	[SerializeField]
	private VisitUserButton visitUserButton;
	[SerializeField]
	private UISprite levelLockSprite;				//レベルアイコン

	/// <summary>
	/// Set when the friend list is requested and cleared by both of its callbacks, so
	/// OpenVisitWindow ignores repeat taps while a request is in flight.
	/// </summary>
	private bool visitUserLoad;						//Visit情報読み込み中かどうかのフラグ
	/// <summary>
	/// Guards SetVisitCage the same way for the house-info request; cleared at the start of both of
	/// its callbacks.
	/// </summary>
	private bool visitLoad;							//Visit情報読み込み中かどうかのフラグ
	/// <summary>
	/// Static so it survives the Cage scene load; Start reads it to show or hide the visiting
	/// header.
	/// </summary>
	public static bool VisitMode;
	private Vector3 pos;
	private VisitUser visitUser = null;
	/// <summary>
	/// Static house layout of the visited friend; null outside a visit, in which case GetItemInfo
	/// returns null.
	/// </summary>
	public static UserOuchiInfo userOuchiInfo = null;
	/// <summary>
	/// Stored by LoadUserOuchiInfo and sent as action_state01 in both history posts; stays -1 until
	/// a house has been requested.
	/// </summary>
	private static int UserId = -1;
	public static string FriendName = string.Empty;

	/// <summary>
	/// PlayerPrefs key behind the VisitFirstFlag property.
	/// </summary>
	private string VisitFirstFlagKey = "VisitFirstFlagKey";

	//Visitで訪問しているときのフレンドハート関係
	[SerializeField]
	private GameObject friendHeader;				//訪問中の表示ヘッダー
	[SerializeField]
	private UILabel friendName;						//訪問しているフレンドの名前
	[SerializeField]
	private GameObject fliendMeterAndHeartObject;
	[SerializeField]
	private GameObject friendHeartMeterObject;		//ハートゲージ部分
	[SerializeField]
	private UISprite friendStrokeMeterSprite;		//ハートゲージスプライト
	[SerializeField]
	private UISprite friendHeartSprite;				//ハートスプライト
	[SerializeField]
	private GameObject friendHeartParticle;
	[SerializeField]
	private GameObject friendHeartScale;
	[SerializeField]
	private UISprite getItemSprite;
	[SerializeField]
	private UILabel getItemName;
	[SerializeField]
	private MessageWindow getItemWindow;
	/// <summary>
	/// Reset to 0 when a visit loads and after each reward; compared against FriendStrokeValueMax
	/// to drive the gauge.
	/// </summary>
	public static float FriendStrokeValue;
	/// <summary>
	/// Once true, the gauge stops growing and no second reward is given until the next house load
	/// resets it.
	/// </summary>
	private static bool FriendHeartGet;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		// FriendName is written by VisitUserButton.OnClick before the scene reloads.
		friendName.text = FriendName.ToString();
		friendHeader.SetActive(VisitMode);					//訪問しているときはtrue
		// With three hearts already collected, the gauge and heart are hidden for the rest of the
		// visit.
		fliendMeterAndHeartObject.SetActive(SaveData.instance.data.friendStrokeGetNum < 3);

		//レベル制限中のスプライトを表示するか
		levelLockSprite.gameObject.SetActive((SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < 13));

		//最初のフレンドハート取得の場合
		if (!VisitFirstFlag && VisitMode && SaveData.instance.data.friendStrokeGetNum <= 0)
		{
			// The explanation opens only on a first visit with no hearts collected yet; the flag
			// persists in PlayerPrefs, so it shows once.
			VisitFirstFlag = true;
			visitDesWindowTitleLabel.text = (MainManager.instance.GetLanguageIsJapanese(false)) ?
				"お友達のどうぶつをなでると\nハートがもらえるよ！" : "You receive a life when you pat a friend's animals!";
			visitDesWindow.openFlag = true;
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		UpdateFriendHeart();								//Visit中のHeart増減処理
	}
	
	/// <summary>
	/// 訪問画面表示.
	/// </summary>
	public void OpenVisitWindow()
	{
		// Ignored while the list window is open or a list request is pending.
		if (visitWindow.window.gameObject.activeSelf || visitUserLoad)
		{
			return;
		}

		LoadVisitList();									//Visit情報読み込み
	}

	/// <summary>
	/// Visit情報取得.
	/// </summary>
	private void LoadVisitList()
	{
		visitUserLoad = true;

		var paramList = new List<string>();
		paramList.Add("device_id");
		paramList.Add(Global.deviceId);

		var jo = JsonManager.Create(
			"http://203.0.113.10:8080/ForestLife_2Web/rest/friend/loadOuchiUserList"
			, LoadVisitListSuccess, LoadVisitListFailure, null, paramList.ToArray());
		jo.Start();
	}

	/// <summary>
	/// Visit情報読み込み成功.
	/// </summary>
	/// <param name="jo">Jo.</param>
	private void LoadVisitListSuccess(JsonOperation jo)
	{
		//表示する友達がいなかった場合
		visitUser = jo.GetJson<VisitUser>();
		// An empty or missing list is routed to the failure handler, so the player sees the same
		// network error text.
		if (visitUser == null || visitUser.userList == null || visitUser.userList.Count <= 0)
		{
			LoadVisitListFailure(jo);
			return;
		}

		//他の画面から戻ってきた場合、Visitリストを削除
		for (int i = 0, count = visitUserButtonList.Count; i < count; i++)
		{
			// Buttons destroyed along with an earlier scene compare equal to null in Unity and are
			// skipped.
			if (visitUserButtonList[i] == null)
			{
				continue;
			}

			Destroy(visitUserButtonList[i].gameObject);
		}
		
		//ウィンドウタイトル
		visitWindowTitleLabel.text = 
			(MainManager.instance.GetLanguageIsJapanese(false)) ? "お家選択" : "House Select";

		visitWindowNotesLabel.text =
			(MainManager.instance.GetLanguageIsJapanese(false)) ? "1日3人までハートがもらえるよ！" : "You can receive life from upto 3 people each day!";

		//HOUSEポップアップを表示
		visitWindow.text =
			(MainManager.instance.GetLanguageIsJapanese(false)) ? "どのお家に遊びに行きますか？" : "Please select house.";
		visitWindow.openFlag = true;

		visitUserLoad = false;
		// The template is enabled so the clones start active, then disabled again after the loop
		// so only the clones are visible.
		visitUserButton.gameObject.SetActive(true);
		visitUserButtonList.Clear();

		//Visitボタン作成・配置
		VisitUserButton button = null;
		// Starting at -105 puts the two columns at -105 and +105, centred on the template's
		// parent.
		float x = 0f - DistanceX / 2.0f;
		float y = visitUserButton.transform.localPosition.y;
		int length = visitUser.userList.Count;
		for (int i = 0; i < length; i++)
		{
			if (visitUser.userList[i] == null)
			{
				continue;
			}

			button = Instantiate(visitUserButton) as VisitUserButton;
			button.transform.name = "VisitUserButton " + i;
			button.transform.parent = visitUserButton.transform.parent;
			button.transform.localScale = (visitUserButton.transform.localScale * Scale);
			button.transform.localEulerAngles = visitUserButton.transform.localEulerAngles;
			pos = visitUserButton.transform.localPosition;
			// Column comes from i % Row and row from i / Row, so i = 3 lands at x = 105, y =
			// template y - 180. Skipped null entries still take their grid slot.
			pos.x = x + DistanceX * (i % Row);
			pos.y = y - DistanceY * (i / Row);
			button.transform.localPosition = pos;
			button.userName.text = visitUser.userList[i].userName;
			button.userId = visitUser.userList[i].userId;
			// An out-of-range catId or bedId leaves the value cloned from the template.
			if (visitUser.userList[i].catId > 0 && visitUser.userList[i].catId <= CatManager.CatMax)
			{
				button.catId = visitUser.userList[i].catId;
			}
			if (visitUser.userList[i].bedId > 0 && visitUser.userList[i].bedId <= BuyDiamondWindow.BedMax)
			{
				button.bedId = visitUser.userList[i].bedId;
			}
			visitUserButtonList.Add(button);
		}

		visitUserButton.gameObject.SetActive(false);
		Debug.Log("訪問List取得成功");
	}

	/// <summary>
	/// Visit情報読み込み失敗.
	/// </summary>
	/// <param name="jo">Jo.</param>
	private void LoadVisitListFailure(JsonOperation jo)
	{
		visitUserLoad = false;
		
		visitErrorWindow.text = 
			(MainManager.instance.GetLanguageIsJapanese(false)) ? "通信エラーです。" : "Network Error.";
		visitErrorWindow.openFlag = true;
		Debug.Log("訪問List取得失敗");
	}

	/// <summary>
	/// Visitを選択.
	/// </summary>
	public void SetVisitCage(int userId)
	{
		// Drops repeat clicks while a house request is still pending.
		if (visitLoad)
		{
			return;
		}

		visitLoad = true;
		LoadUserOuchiInfo(userId);       //Visit情報読み込み
	}

	/// <summary>
	/// 終了選択.
	/// </summary>
	public void SetVisitReturnCage()
	{
		// Clears the visit and restores the dress-up flag saved when the visit began, then reloads
		// Cage as the player's own house.
		VisitMode = false;
		CageManager.DressUpScene = CageManager.DressUpScenePrev;
		SceneManager2.instance.Load("Cage");
	}

	/// <summary>
	/// Visit情報取得.
	/// </summary>
	public void LoadUserOuchiInfo(int userId)
	{
		var paramList = new List<string>();
		// Kept in a static so the reward post in UpdateFriendHeart can send the same friend id.
		UserId = userId;
		paramList.Add("device_id");
		paramList.Add(Global.deviceId);
		paramList.Add("ouchi_user_id");
		paramList.Add(userId.ToString());

		var jo = JsonManager.Create(
			"http://203.0.113.10:8080/ForestLife_2Web/rest/friend/loadUserOuchiInfo"
			, LoadUserOuchiInfoSuccess, LoadUserOuchiInfoFailure, null, paramList.ToArray());
		jo.Start();
	}

	/// <summary>
	/// Visit情報読み込み成功.
	/// </summary>
	/// <param name="jo">Jo.</param>
	public void LoadUserOuchiInfoSuccess(JsonOperation jo)
	{
		visitLoad = false;

	 	userOuchiInfo = jo.GetJson<UserOuchiInfo>();
		// A null body is handled as a failure, which also resets userOuchiInfo to null.
		if (userOuchiInfo == null)
		{
			LoadUserOuchiInfoFailure(jo);
			return;
		}
		
		VisitMode = true;
		// The current dress-up flag is saved so SetVisitReturnCage can restore it on leaving.
		CageManager.DressUpScenePrev = CageManager.DressUpScene;
		CageManager.DressUpScene = false;
		// Each visit starts with an empty gauge and a new chance at one heart.
		FriendStrokeValue = 0f;
		FriendHeartGet = false;
	
		//訪問(ForFriend)
		var jo2 = JsonManager.Create
		(
			"http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction",
			new string[] {
				"device_id", Global.deviceId,
				"action_state01", UserId.ToString(),
				"action_state02", SaveData.instance.data.chancePoint.ToString(),
				"action_state03", SaveData.instance.data.friendStrokeGetNum.ToString(),
				"action_category", "103",
				"app_ver", "1"
			}
		);
		// History post with action_category 103 and no callbacks; the scene load below does not
		// wait for it.
		jo2.Start();

		//こやにシーンに遷移
		SceneManager2.instance.Load("Cage");
		Debug.Log("訪問Load成功");
	}

	/// <summary>
	/// Visit情報読み込み失敗.
	/// </summary>
	/// <param name="jo">Jo.</param>
	public void LoadUserOuchiInfoFailure(JsonOperation jo)
	{
		visitLoad = false;
		userOuchiInfo = null;
		
		visitErrorWindow.text = 
			(MainManager.instance.GetLanguageIsJapanese(false)) ? "通信エラーです。" : "Network Error.";
		visitErrorWindow.openFlag = true;
		Debug.Log("訪問Load失敗");
	}

	/// <summary>
	/// Visit先のアイテム情報取得.
	/// </summary>
	/// <returns>アイテム情報.</returns>
	/// <param name="category">カテゴリー.</param>
	public static Item GetItemInfo(ORMAccess.CategoryType category)
	{
		// Returns null outside a visit, so callers must handle a missing item.
		if (userOuchiInfo == null)
		{
			return null;
		}
		
		// Bed reads house, Pool reads trimmer, Ground reads floor, BackGround reads wall, Fence
		// reads window, Hurdle reads mat and Toy reads dangle; curtain, toy, decoration and cats
		// are not served here, and any other category returns null.
		switch (category)
		{
			case ORMAccess.CategoryType.Bed:
				return userOuchiInfo.house;
			case ORMAccess.CategoryType.Bowl:
				return userOuchiInfo.bowl;
			case ORMAccess.CategoryType.Pool:
				return userOuchiInfo.trimmer;
			case ORMAccess.CategoryType.Ground:
				return userOuchiInfo.floor;
			case ORMAccess.CategoryType.Food:
				return userOuchiInfo.food;
			case ORMAccess.CategoryType.BackGround:
				return userOuchiInfo.wall;
			case ORMAccess.CategoryType.Fence:
				return userOuchiInfo.window;
			case ORMAccess.CategoryType.Hurdle:
				return userOuchiInfo.mat;
			case ORMAccess.CategoryType.Toy:
				return userOuchiInfo.dangle;
			case ORMAccess.CategoryType.Wheel:
				return userOuchiInfo.wheel;
			case ORMAccess.CategoryType.Slide:
				return userOuchiInfo.slider;
			case ORMAccess.CategoryType.Swing:
				return userOuchiInfo.swing;
			default:
				return null;
		}
	}

	/// <summary>
	/// フレンドハートゲージを追加する
	/// </summary>
	public static void AddFriendStrokeValue(StrokeType strokeType)
	{
		//1日限界値
		if (SaveData.instance.data.friendStrokeGetNum >= 3)
		{
			// No gain once the daily limit of three hearts is reached.
			return;
		}

		//訪問中、フレンドハート取得済みの場合
		if (FriendHeartGet)
		{
			// No gain after this visit's heart has already been collected.
			return;
		}

		// Pats add 100 and feedings add 200; other values add nothing.
		switch (strokeType)
		{
			case StrokeType.Stroke:		//撫でた場合
				FriendStrokeValue += 100f;
				break;
			case StrokeType.Eat:	//ご飯あげたとき
				FriendStrokeValue += 200f;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// フレンドハートを更新
	/// </summary>
	private void UpdateFriendHeart()
	{
		//1日限界値
		if (SaveData.instance.data.friendStrokeGetNum >= 3)
		{
			// At the daily limit, the gauge is left as it is and no reward can trigger.
			return;
		}
		
		//ハートゲージ表示更新
		if (!FriendHeartGet)
		{
			// For example, a value of 700 shows 0.7 of the gauge; a reward fires once the ratio
			// reaches 1.
			friendStrokeMeterSprite.fillAmount = FriendStrokeValue / FriendStrokeValueMax;
		}
		
		//ハート取得
		if (friendStrokeMeterSprite.fillAmount >= 1f && !FriendHeartGet)
		{
			// Set first so later frames skip both the gauge refresh and this reward block.
			FriendHeartGet = true;
			// The reward adds one chancePoint and one to today's count, then saves before the
			// post, so the post sends the updated values.
			SaveData.instance.data.chancePoint++;
			SaveData.instance.data.friendStrokeGetNum++;
			SaveData.instance.Save();
			FriendStrokeValue = 0f;

			//取得記録送信
			var jo = JsonManager.Create
				(
					"http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction",
					new string[] {
						"device_id", Global.deviceId,
						"action_state01", UserId.ToString(),
						"action_state02", SaveData.instance.data.chancePoint.ToString(),
						"action_state03", SaveData.instance.data.friendStrokeGetNum.ToString(),
						"action_category", "104",
						"app_ver", "1"
					}
				);
			jo.Start();
			
			// The item icon is hidden while the heart flies to its position.
			getItemSprite.gameObject.SetActive(false);
			friendHeartParticle.SetActive(true);

			// For example, an item icon 100 wide and a heart 50 wide give 2, so the heart grows to
			// the icon's size during the 1.25 s flight; when the move finishes, TweenEnd is called
			// on this object.
			float scaleRate = (float)getItemSprite.width / (float)friendHeartSprite.width;
			iTween.MoveTo(friendHeartSprite.gameObject, iTween.Hash("x", getItemSprite.gameObject.transform.position.x,
																	"y", getItemSprite.gameObject.transform.position.y,
			                                                        "time", 1.25f,
																	"oncomplete", "TweenEnd",
																	"oncompletetarget", gameObject,
																	"easetype", iTween.EaseType.easeInOutCubic));
			iTween.ScaleTo(friendHeartScale.gameObject, iTween.Hash("x", scaleRate,
			                                                        "y", scaleRate,
			                                                        "z", scaleRate,
			                                                        "time", 1.25f,
			                                                        "easetype", iTween.EaseType.easeInOutCubic));
		}
	}

	private void TweenEnd()
	{
		// Opens the item popup after the heart reaches the icon.
		getItemWindow.openFlag = true;
		getItemName.text = (MainManager.instance.GetLanguageIsJapanese(false)) ? "アイテムゲット！" : "Get Item!";
	}

	/// <summary>
	/// ポップアップを開いた後に
	/// </summary>
	private void OpenFinish()
	{
		// The heart is swapped for the item icon, and the particle is moved under the icon so it
		// stays there; the meter then shrinks to zero after waiting autoCloseTime and over the
		// same duration.
		this.getItemSprite.gameObject.SetActive(true);
		friendHeartParticle.transform.parent = getItemSprite.gameObject.transform;
		this.friendHeartSprite.gameObject.SetActive(false);
		//ゲージのスケールを小さくする
		iTween.ScaleTo(friendHeartMeterObject, iTween.Hash("x", 0f,
		                                                   "y", 0f,
		                                                   "z", 0f,
		                                                   "delay", this.getItemWindow.autoCloseTime,
		                                                   "time", this.getItemWindow.autoCloseTime,
		                                                   "easetype", iTween.EaseType.easeInBack));
	}

	/// <summary>
	/// スペシャル広告を再生する
	/// </summary>
	/// <param name="indexString">Index string.</param>
	public void PlaySpecialAd(string indexString)
	{
		// int.Parse throws FormatException on a non-numeric string.
		int index = int.Parse(indexString);
		MainManager.instance.PlaySpecialAd(index);
	}

	/// <summary>
	/// JSON shape of the friend-list response read in LoadVisitListSuccess.
	/// </summary>
	public class VisitUser
	{
		public List<UserInfo> userList;
		
		public class UserInfo
		{
			public int userId;
			public string userName;
			public int catId;
			public int bedId;
		}
	}

	public class Cats
	{
		public int id;
		public int s;
	}
	
	public class Item
	{
		public int id;
		public int x;
		public int y;
	}

	/// <summary>
	/// JSON shape of one friend's house; GetItemInfo maps item categories onto these fields.
	/// </summary>
	public class UserOuchiInfo
	{
		public Cats[] cats;
		public Item bowl;
		public Item curtain;
		public Item dangle;
		public Item floor;
		public Item food;
		public Item house;
		public Item mat;
		public Item toy;
		public Item trimmer;
		public Item wall;
		public Item window;
		public Item[] decoration;
		public Item wheel;
		public Item slider;
		public Item swing;
	}

	/// <summary>
	/// Effort kinds passed to AddFriendStrokeValue.
	/// </summary>
	public enum StrokeType
	{
		Stroke = 0,
		Eat,
	}

	/// <summary>
	/// True once PlayerPrefs holds 1 under the key; setting false writes nothing, so the flag
	/// cannot be cleared through this property.
	/// </summary>
	private bool VisitFirstFlag
	{
		get
		{
			return (PlayerPrefs.GetInt(VisitFirstFlagKey, 0) == 1);
		}
		set
		{
			if (value)
			{
				PlayerPrefs.SetInt(VisitFirstFlagKey, 1);
			}
		}
	}
}
