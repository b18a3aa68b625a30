/*
 * Runs as the one app-wide controller that keeps persistent state moving across sessions and
 * frames, with all shared data held in SaveData.instance. Start calls a fixed chain of Init steps,
 * Update calls the matching Update steps each frame, and OnApplicationPause saves on suspend and
 * repeats the Init steps on resume. The Init steps use the logout tick count saved at the last
 * pause or quit to credit offline time to chance points, stamina, dust and animal cooldowns. User
 * status is loaded from the server once, merged into local tables, and then uploaded together with
 * per-category item payloads. It also plays BGM and SE, runs the chain of version, news and rate
 * dialogs, schedules Android notifications, swaps Japanese and English sprites, and starts
 * referrer and special ads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using Cross;

// <summary>
// 全体管理コントローラー
// </summary>
public class MainManager : MonoBehaviour {
	/// <summary>
	/// Set once in InitInstance during Awake. A later copy of this component destroys itself, so
	/// every method that reaches through instance acts on the first manager created.
	/// </summary>
	public static MainManager instance { get; private set; }

	// ロード＆セーブのキー
	private const string loadUserStatusJewel12Key = "LoadUserStatusJewel12Key";
	/// <summary>
	/// PlayerPrefs key for NewsLaterDay. While the stored value is above zero,
	/// LoadIncentiveFlagSuccess skips news dialogs.
	/// </summary>
	private const string NewsLaterDayKey = "NewsLaterDayKey";
	// お知らせ後に再度オープンするまでの期間(日)
	private const int NewsLaterDayDefault = 3;
	// 放置時間しきい値
	private const long PlayNowTime = 259200000L;
	// 放置時間しきい値
	private const long MorePlayNowTime = 604800000L;

	// 再生中のBGM
	public AudioSource bgm;
	public CatAtlasList catAtlasList;

	// TapJoyポイントゲット画面
	public GameObject tapJoyMessageObject;
	/// <summary>
	/// Filled and shown by OpenTapJoyMessage and hidden again by FinishTapJoyMessage through
	/// tapJoyMessageObject.
	/// </summary>
	public MessageWindow tapJoyMessageWindow;
	public UILabel tapJoyMessageWindowTitle;

	/// <summary>
	/// Optional. Start initializes it only when it is assigned in the inspector.
	/// </summary>
	[SerializeField]
	protected FacebookManager facebookManager;

	// 新規ユーザーか
	public static bool FirstUserFlag;

	/// <summary>
	/// Set by ApplicationQuit before it saves, so SaveUserStatusFinish ignores any server reply
	/// that arrives while the app is closing.
	/// </summary>
	private bool appEnd;
	/// <summary>
	/// Dirty flag shared by the server merge in LoadUserStatusSuccess and by LoadCatAsServer and
	/// LoadItemAsServer. When it is true after the merge, the level is recomputed from stars and
	/// local data is saved.
	/// </summary>
	private bool save;
	/// <summary>
	/// Set by LoadDataForcing. The next LoadUserStatusSuccess first wipes local stage stars, and
	/// items when catFlag is set, and then finishes through InitDeleteFlg instead of InitData.
	/// </summary>
	private bool overwrite;

	// Androidの戻るボタンで開くURL
	[HideInInspector]
	public string backButtonNeutralUrl;

	// 開封Dialog
	private IncentiveFlag incentiveFlag;
	/// <summary>
	/// The disp_type of the latest OpenInformationDialog request. LoadIncentiveFlagSuccess reads it
	/// when the returned list is empty, to decide which dialog in the chain to request next.
	/// </summary>
	private int incentiveDispType;
	/// <summary>
	/// Countdown in seconds. When UpdateInformationDialog takes it from above zero to zero or
	/// below, the dialog is opened once.
	/// </summary>
	private float dialogOpenTimer;
	/// <summary>
	/// Index into incentiveFlag.incentive_list of the entry chosen for display, or -1 when none
	/// passed. The positive and negative button handlers read the entry through this index.
	/// </summary>
	private int attributeIndex;
	/// <summary>
	/// UI pieces of the shared information dialog. LoadIncentiveFlagSuccess rewrites their text,
	/// their visibility and the button positions for each entry it shows.
	/// </summary>
	public MessageWindow informationDialog;
	public UILabel informationDialogTitle;
	public TouchMessage positiveMessage;
	public TouchMessage positiveMessageVerCheck;
	public GameObject informationDialogPositiveObject;
	public GameObject informationDialogNegativeObject;
	public UILabel informationDialogPositiveLabel;
	public UILabel informationDialogNegativeLabel;
	public GameObject informationDialogCloseObject;
	/// <summary>
	/// Captured in InitInformationDailog and restored before each display, because a one-button
	/// layout moves the remaining button to x = 0.
	/// </summary>
	public Vector3 positivePos;
	public Vector3 negativePos;
	/// <summary>
	/// Parts of the hide-news-for-some-days checkbox. The object is shown only when the chosen
	/// entry is a news dialog.
	/// </summary>
	[SerializeField]
	private GameObject informationCheckObject;
	[SerializeField]
	private UISprite informationCheckSprite;
	[SerializeField]
	private UILabel informationCheckLabel;
	/// <summary>
	/// Background and frame are resized to fixed heights for news dialogs and restored to the
	/// heights captured at init for all other dialogs.
	/// </summary>
	[SerializeField]
	private UISprite informationBackground;
	[SerializeField]
	private UISprite informationFrame;
	/// <summary>
	/// Original heights read in InitInformationDailog. They stay 0 when the matching sprite is not
	/// assigned.
	/// </summary>
	private int informationBackgroundHeight;
	private int informationFrameHeight;

	public static bool sendTimePlayUnlockFlag;

	public FacebookInviteManager facebookInviteManager;

	// 広告
	public UnityAdsManager unityAdsManager;
	/// <summary>
	/// Ad components kept inactive until SetUnityAdsManager switches them on.
	/// </summary>
	public AdColonyManager adColonyManager;
	public ChartboostCustom chartboostCustom;

	// 初回の動物を取得済みか
	private static bool FirstanimalsGetFlag;

	// BGMとSE
	public List<AudioSource> bgmList = new List<AudioSource>();
	/// <summary>
	/// bgmList is indexed by BgmType and soundList by SoundType. Null slots and out-of-range
	/// indices are skipped by SetBGM and CheckSoundExist rather than raising errors.
	/// </summary>
	public List<AudioSource> soundList = new List<AudioSource>();

	// 音量のセーブキー
	private string AllBGMVolumeSaveKey = "AllBGMVolumeSaveKey";
	/// <summary>
	/// Volume keys, read with a default of 1 when no volume has been saved.
	/// </summary>
	private string AllSEVolumeSaveKey = "AllSEVolumeSaveKey";

	// 通知パラメータ(日本語、英語の順)
	private readonly Cross.Android.Notification.Parameter[] Parameters = new Cross.Android.Notification.Parameter[] {
		new Cross.Android.Notification.Parameter(0, "体力が全回復したよ♪今すぐどうぶつと遊ぼう！", "どうぶつライフ", "体力が全回復したよ♪今すぐどうぶつと遊ぼう！", 0L),
		new Cross.Android.Notification.Parameter(0, "Life was all recovered.", "forestLife", "Life was all recovered.", 0L),
		new Cross.Android.Notification.Parameter(1, "どうぶつが寂しがってるよ。", "どうぶつライフ", "どうぶつが寂しがってるよ。", PlayNowTime),
		new Cross.Android.Notification.Parameter(1, "animals is lonely.", "forestLife", "animals is lonely.", PlayNowTime),
		new Cross.Android.Notification.Parameter(2, "どうぶつが相当寂しがってるよ。", "どうぶつライフ", "どうぶつが相当寂しがってるよ。", MorePlayNowTime),
		new Cross.Android.Notification.Parameter(2, "animals is extremely alone.", "forestLife", "animals is extremely alone.", MorePlayNowTime),
		new Cross.Android.Notification.Parameter(3, "かわいいこどもが生まれたよ！今すぐなでてみよう！", "どうぶつライフ", "かわいいこどもが生まれたよ！今すぐなでてみよう！", 0L),
		new Cross.Android.Notification.Parameter(3, "Infant was born!", "forestLife", "Infant was born!", 0L),
		new Cross.Android.Notification.Parameter(4, "愛情メーターが全回復したよ♪今すぐどうぶつをなでよう！", "どうぶつライフ", "愛情メーターが全回復したよ♪今すぐどうぶつをなでよう！", 0L),
		new Cross.Android.Notification.Parameter(4, "Love meter was all recovered.", "forestLife", "Love meter was all recovered.", 0L)
	};

	/// <summary>
	/// InitInstance deactivates and destroys a duplicate here, before any Start, so a second
	/// manager never runs its Init steps or its Update.
	/// </summary>
	private void Awake()
	{
		InitInstance();
	}

	/// <summary>
	/// The order matters. InitChancePoint sets initChancePoint, which allows SaveUserLogin to store
	/// a logout time, and InitInformationDailog captures the button positions before the first
	/// dialog request. The user-status load only starts an asynchronous request, and its result is
	/// merged later.
	/// </summary>
	void Start()
	{
		// BGM初期設定
		InitBGM();
		// チャンスポイント処理
		InitChancePoint();
		// プレイ時間処理
		InitPlayTime();
		// スタミナ初期化
		InitTrainingStamina();
		// フン初期化
		InitDustTimer();
		// ユーザーステータス設定
		InitUserStatus();
		// CMソフト
		InitAdvertisement();
		// お知らせダイアログ
		InitInformationDailog();
		// Starts the dialog chain. An unusable version-check reply requests the news dialog, and
		// an unusable news reply requests the rate dialog, through CheckLatestVersion.
		OpenInformationDialog((int)IncentiveParamsType.TitleVerCheck);
		// 初期ログイン
		InitFirstLogin();
		// ログイン
		InitUserLogin();
		// ステージ制限
		InitStagePlayLockTimer();
		// FB
		if (facebookManager != null) { facebookManager.Initialize (null); }
		// プッシュ通知
		InitNotification ();
		// 有償アイテム情報
		DiamondShop.LoadProductInfo();
		// インストールリファラー広告
		InitReferrerAd();
		// ねこidentity
		InitanimalsIdentity();
		// ルーレットデータ
		GachaTest.LoadCollectionRoulette();
	}
	
	/// <summary>
	/// Frame tick. Each Update step advances its own timer in SaveData by Time.deltaTime seconds.
	/// </summary>
	void Update()
	{
		// プレイ時間計算
		UpdatePlayTime();
		// チャンスポイント処理
		UpdateChancePoint();
		// スタミナ処理
		UpdateTrainingStamina();
		// フン処理
		UpdateDustTimer();
		// お知らせダイアログ
		UpdateInformationDialog();
		// ステージ制限
		UpdateStagePlayLockTimer();
		// スクリーンフィルター
		UpdateDisplayFillter();
		// スペシャル広告
		UpdateSpecialAd();
		// FB
		if (FB.IsLoggedIn && facebookInit) {
			// One-shot. The score, which is the number of cleared stages, is posted on the first
			// frame that sees a logged-in Facebook session.
			facebookInit = false;
			FacebookManager.PostScore (SaveData.instance.data.stageStars.Count, null);
		}
		// UnityAdds等
		UpdateUnityAdsManager();

		// Grants the starter animal once, when a new user reaches the Title scene. The gate
		// conditions are in UpdateFirstUser.
		UpdateFirstUser();
		// 戻るボタン: ホーム画面ではアプリを終了
		if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName == "Cage") ApplicationQuit();
	}
	
	void LateUpdate()
	{
		
	}
	
	void FixedUpdate()
	{
		
	}
	
	void OnDestroy()
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	/// <summary>
	/// Public wrapper so other components can run the same save-or-restore path that a real pause
	/// or resume runs.
	/// </summary>
	public void ApplicationPause(bool pause)
	{
		OnApplicationPause(pause);
	}

	/// <summary>
	/// On pause, SaveUserLogin stores the logout ticks first, so that the Init steps on resume can
	/// measure the time spent away. On resume, those Init steps recompute all timers from that
	/// stored value.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause) {
			// 中断時
			SaveUserLogin();
			SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
			SetNotification();		
			if (!WorldManager.DebugUser) {
				GooglePlayGamesInitialize.PostScore();	
			}
		} else {
			// 再開時
			startTime = (int)Time.realtimeSinceStartup;
			InitPlayTime();
			InitChancePoint();
			InitTrainingStamina();
			InitDustTimer();
			// Cancels the notifications scheduled at pause, because the player is back before they
			// fire.
			InitNotification ();
			TapjoyUnity.Tapjoy.GetCurrencyBalance();
		}
	}

	// フォーカス変更時
	private void OnApplicationFocus(bool focus)
	{

	}

	// アプリ終了時
	private void OnApplicationQuit()
	{
	}

	// インスタンスの初期化
	private void InitInstance() {
		// A manager already exists: this copy hides itself and is destroyed, leaving instance
		// unchanged.
		if (instance != null) {
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}

		instance = this;
	}
	
	// BGMの初期設定
	private void InitBGM() {
		// Applies the saved volumes to every source first, and only then starts the map track, so
		// it starts at the saved level.
		SetBGMVolume(BGMVolume);
		SetSEVolume(SEVolume);
		SetBGM(BgmType.BgmMap);
	}
	
	// BGMを変更
	public void SetBGM(BgmType bgmType)
	{
		// Ignores negative, out-of-range or empty slots and keeps the current track. Asking again
		// for the track that is already current neither stops nor restarts it.
		int index = (int)bgmType;
		if (index >= instance.bgmList.Count || index < 0 || instance.bgmList[index] == null) return;
		
		if (bgm != instance.bgmList[index]) {
			if (bgm != null) {
				bgm.Stop();
			}

			bgm = instance.bgmList[index];

			// When muted, the new source is assigned but stays stopped, and the SetNormalVolumeBGM
			// call below then leaves its volume untouched because it is not playing.
			if (!SaveData.instance.data.muteFlag) {
				bgm.Play();
			}
		}

		SetNormalVolumeBGM();
	}

	// BGMを中断
	public void PauseBGM(bool pause) {
		// Returns early when the requested state already holds: pause = true while not playing, or
		// pause = false while playing. Unpausing while muted also leaves the track stopped.
		if (bgm == null || pause == !bgm.isPlaying) return;
		
		if (pause) {
			bgm.Pause();
		} else {
			if (!SaveData.instance.data.muteFlag) {
				bgm.Play();
			}
		}
	}

	// すべてのBGMの音量
	public float BGMVolume {
		get {
			// Returns 1 when no volume has been stored yet.
			return PlayerPrefs.GetFloat(AllBGMVolumeSaveKey, 1);
		}
		set {
			PlayerPrefs.SetFloat(AllBGMVolumeSaveKey, value);
		}
	}

	// すべてのBGMの音量を設定
	public void SetBGMVolume(float volume) {
		// Stores the value and then sets it on every non-null source in bgmList, including tracks
		// that are not playing now.
		BGMVolume = volume;

		for (int i = 0, l = bgmList.Count; i < l; ++i) {
			if (bgmList[i] == null) continue;
			
			bgmList[i].volume = volume;
		}
	}

	// すべてのSEの音量
	public float SEVolume {
		get {
			return PlayerPrefs.GetFloat(AllSEVolumeSaveKey, 1);
		}
		set {
			PlayerPrefs.SetFloat(AllSEVolumeSaveKey, value);
		}
	}

	// すべてのSEの音量を設定
	public void SetSEVolume(float volume) {
		SEVolume = volume;

		for (int i = 0, l = soundList.Count; i < l; ++i) {
			if (soundList[i] == null) continue;
			
			soundList[i].volume = volume;
		}
	}

	// 現在再生中のBGMの音量を下げる
	public void SetHalfVolumeBGM() {
		AudioSource source = bgm;

		if (source == null) return;
		if (!source.isPlaying) return;

		// Quarter of the saved volume. For example, 0.8 becomes 0.2. It applies only while the
		// current track is playing.
		source.volume = BGMVolume / 4;
	}

	// 現在再生中のBGMの音量を元に戻す
	public void SetNormalVolumeBGM() {
		AudioSource source = bgm;
		
		if(source == null) return;
		if(!source.isPlaying) return;

		// 音量を元に戻す
		source.volume = BGMVolume;
	}

	// サウンドを再生
	public void PlaySound(SoundType soundType)
	{
		// Each SoundType owns a single AudioSource, so calling this again for a sound that is
		// still playing restarts it.
		int index = (int)soundType;
		if (!CheckSoundExist(index)) return;
		
		if (!SaveData.instance.data.muteSEFlag) {
			instance.soundList[index].Play();
		}
	}

	// サウンドを再生
	public void PlayDelaydSound(SoundType soundType, float pitch, float delay)
	{
		int index = (int)soundType;
		if (!CheckSoundExist(index)) return;
		
		if (!SaveData.instance.data.muteSEFlag) {
			// The pitch stays on the shared source, so later PlaySound calls for this type also
			// play at this pitch.
			instance.soundList[index].pitch = pitch;
			instance.soundList[index].PlayDelayed(delay);
		}
	}
	
	// サウンドを再生
	public void PlaySound(SoundType soundType, bool checkIsPlay)
	{
		int index = (int)soundType;
		if (!CheckSoundExist(index)) return;
		// With checkIsPlay set, a sound that is still playing is left alone instead of being
		// restarted.
		if (checkIsPlay && instance.soundList[index].isPlaying) return;
		
		if (!SaveData.instance.data.muteSEFlag) {
			instance.soundList[index].Play();
		}
	}
	
	// サウンドを停止
	public void StopSound(SoundType soundType)
	{
		int index = (int)soundType;
		if (!CheckSoundExist(index)) return;
		
		if (!SaveData.instance.data.muteSEFlag) {
			instance.soundList[index].Stop();
		}
	}

	// サウンドを全停止
	public void StopSoundAll()
	{
		// Walks every SoundType value below Max. Slots missing from soundList are skipped by
		// CheckSoundExist.
		for (int i = 0, l = (int)SoundType.Max; i < l; ++i) {
			StopSound((SoundType)i);
		}
	}

	// サウンドが存在しているかチェック
	private bool CheckSoundExist(int index)
	{
		// False for negative indices, for indices past the end of soundList and for null entries.
		if (index >= instance.soundList.Count || index < 0 || instance.soundList[index] == null) return false;
		return true;
	}

	// アプリケーションを終了
	public void ApplicationQuit()
	{
		// appEnd is set first, so the asynchronous status reply is ignored. Login data is saved
		// and uploaded, and notifications are scheduled, before the process exits.
		appEnd = true;
		SaveUserLogin();
		SaveUserStatus();
		SetNotification();
		Application.Quit();
	}

	// チャンスポイント処理

	private bool initChancePoint = false; // 初期値設定済みのクリア

	// 放置時間分の回復
	private void InitChancePoint()
	{
		// 減っていく時間
		initChancePoint = true;
		// Whole seconds since the saved logout. The long tick difference is divided by
		// TicksPerSecond as an integer before it becomes a float.
		float timer = (DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond;
		
		// Only positive elapsed time is credited. When the clock reads earlier than the logout, no
		// timer moves.
		if (timer > 0) {
			SaveData.instance.data.addChanceTimer -= timer;
			SaveData.instance.InitCouplingCat(timer, false);		//　発情処理
			SaveData.instance.InitSkillCoolTimeCat(timer, false);	// スキルクールタイム
			SaveData.instance.InitFeelingTimeCat(timer, false);	// 気持ち伝えるクールタイム
			// ステージ開始フリータイマー
			SaveData.instance.data.stageFreeTimer -= timer;
			// ストロークフリータイマー
			SaveData.instance.data.strokeFreeTimer -= timer;
		}
		
		// 処理時間内にいくら増えたか
		while (SaveData.instance.data.addChanceTimer < 0) {
			// Grants one point per 1800 seconds owed until the cap of 5 + addChance is reached. At
			// the cap, the timer resets to a full 1800. For example, a timer of 600 with 4000
			// seconds away gives -3400, then +1 point to -1600, then +1 point to 200: two points,
			// 200 seconds left.
			if (SaveData.instance.data.chancePoint < 5 + SaveData.instance.data.addChance) {
				SaveData.instance.data.chancePoint += 1;
				SaveData.instance.data.addChanceTimer += 1800f;
			} else {
				SaveData.instance.data.addChanceTimer = 1800f;
				break;
			}
		}
	}

	// チャンス時間
	private void UpdateChancePoint()
	{
		// Below the cap, the timer counts down by frame time. When it passes zero, one point is
		// added and the timer restarts at 1800, dropping any overshoot. At or above the cap, the
		// timer stays at 1800.
		if (SaveData.instance.data.chancePoint < 5 + SaveData.instance.data.addChance) {
			SaveData.instance.data.addChanceTimer -= Time.deltaTime;
			if (SaveData.instance.data.addChanceTimer < 0) {
				SaveData.instance.data.chancePoint += 1;
				SaveData.instance.data.addChanceTimer = 1800f;
			}
		} else {
			// Keeps the interval full while capped, so after a point is spent the next one takes
			// the whole 1800 seconds.
			SaveData.instance.data.addChanceTimer = 1800f;
		}
		
		// ステージ開始フリータイマー
		if (SaveData.instance.data.stageFreeTimer > 0) {
			// Counts down to zero and is clamped there. The clamp also catches a negative value
			// left by InitChancePoint after a long absence. The stroke timer below follows the
			// same rule.
			SaveData.instance.data.stageFreeTimer -= Time.deltaTime;
		}
		
		if (SaveData.instance.data.stageFreeTimer < 0) {
			SaveData.instance.data.stageFreeTimer = 0;
		}
		
		// ストロークフリータイマー
		if (SaveData.instance.data.strokeFreeTimer > 0) {
			SaveData.instance.data.strokeFreeTimer -= Time.deltaTime;
		}
		
		if (SaveData.instance.data.strokeFreeTimer < 0) {
			SaveData.instance.data.strokeFreeTimer = 0;
		}
	}

	// プレイ時間

	// ゲームのトータルプレイ時間[秒]
	public double playTimeTotal { get; private set; }

	// プレイ時間初期設定
	private void InitPlayTime()
	{
		// Reloads the running total from the saved playTime, which SaveUserLogin increases at each
		// pause or quit.
		playTimeTotal = SaveData.instance.data.playTime;
	}

	
	// ゲームを開始してからのプレイ時間計測内部処理
	private void UpdatePlayTime()
	{
		// Frame-time total kept only in memory. The saved playTime is updated separately from
		// realtimeSinceStartup in SaveUserLogin.
		playTimeTotal += Time.deltaTime;
	}

	// トレーニングスタミナ

	// トレーニングスタミナ初期化
	private void InitTrainingStamina()
	{
		// Needs the training table and save data. Without them, stamina is not touched.
		if (SaveData.instance == null || SaveData.instance.data == null || SaveData.instance.trainingList == null || SaveData.instance.trainingList.Count <= 0 ) {
			return;
		}

		// Converts the 1-based training level to a trainingList index. A level past the end of the
		// table returns without changes.
		int index = TrainingLevelManager.ChangeLevelNum() - 1;
		if (index >= SaveData.instance.trainingList.Count) {
			return;
		}

		// Offline seconds are added to the stamina timer, which counts up. It is then clamped
		// between 0 and StaminaTime × stamina. For example, with stamina 5 the ceiling is five
		// StaminaTime periods.
		float timer = (DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond;
		int stamina = SaveData.instance.trainingList[index].stamina;

		// トレーニング時間更新
		SaveData.instance.data.trainingStaminaTimer += timer;
		
		if (SaveData.instance.data.trainingStaminaTimer > SaveData.StaminaTime * stamina) {
			SaveData.instance.data.trainingStaminaTimer = SaveData.StaminaTime * stamina;
		} else if (SaveData.instance.data.trainingStaminaTimer < 0) {
			SaveData.instance.data.trainingStaminaTimer = 0;
		}
	}

	// トレーニングスタミナ
	private void UpdateTrainingStamina()
	{
		if (SaveData.instance == null || SaveData.instance.data == null || SaveData.instance.trainingList == null || SaveData.instance.trainingList.Count <= 0 ) {
			return;
		}

		int index = TrainingLevelManager.ChangeLevelNum() - 1;
		if (index >= SaveData.instance.trainingList.Count) {
			return;
		}

		int stamina = SaveData.instance.trainingList[index].stamina;
		// Below the ceiling the timer grows by frame time and is clamped. Above the ceiling, for
		// example after the level's stamina drops, it is cut back to the ceiling.
		if (SaveData.instance.data.trainingStaminaTimer < SaveData.StaminaTime * stamina) {
			SaveData.instance.data.trainingStaminaTimer += Time.deltaTime;
			if (SaveData.instance.data.trainingStaminaTimer > SaveData.StaminaTime * stamina) {
				SaveData.instance.data.trainingStaminaTimer = SaveData.StaminaTime * stamina;
			} else if (SaveData.instance.data.trainingStaminaTimer < 0) {
				SaveData.instance.data.trainingStaminaTimer = 0;
			}
		} else if (SaveData.instance.data.trainingStaminaTimer > SaveData.StaminaTime * stamina) {
			SaveData.instance.data.trainingStaminaTimer = SaveData.StaminaTime * stamina;
		}
	}

	// ふん初期化
	private void InitDustTimer()
	{
		if (SaveData.instance == null || SaveData.instance.data == null) return;

		// Subtracts offline seconds and can leave the timer negative. UpdateDustTimer clamps it to
		// 0 on the next frame.
		float timer = (DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond;

		// ふん処理時間更新
		SaveData.instance.data.dustTimer -= timer;
	}
	
	// ふん
	private void UpdateDustTimer()
	{
		if (SaveData.instance == null || SaveData.instance.data == null) return;

		SaveData.instance.data.dustTimer -= Time.deltaTime;
		// Clamped at zero, so the value stays 0 until other code sets a new time.
		if (SaveData.instance.data.dustTimer <= 0) {
			SaveData.instance.data.dustTimer = 0;
		}
	}

	public bool LoadUserStatusFirst {
		get {
			// Stored inverted: true is written as 0 and false as 1, so a missing key reads as true
			// and a fresh install starts with a server load.
			return PlayerPrefs.GetInt(loadUserStatusJewel12Key, 0) == 0;
		}
		set {
			PlayerPrefs.SetInt(loadUserStatusJewel12Key, value ? 0 : 1);
		}
	}

	// ユーザーステータス設定
	public void InitUserStatus()
	{
		// First run: only the server request starts here, and its success handler later migrates
		// old data and uploads. Later runs migrate at once (this does nothing after the first
		// success) and upload.
		if (LoadUserStatusFirst) {
			LoadUserStatus();
		} else {
			LoadOldanimalsStatus();
			
			// ユーザーステータスセーブ
			SaveUserStatus();
		}
	}

	// ユーザーステータスを取得
	private void LoadUserStatus()
	{
		// Requests the stored status for Global.deviceId. The reply goes to LoadUserStatusSuccess,
		// and a failure is only logged.
		Service.LoadUserStatusJewel12(LoadUserStatusSuccess, LoadUserStatusFailure, null, Global.deviceId);
	}
	
	// ユーザーステータス取得失敗
	private void LoadUserStatusFailure(JsonOperation jo)
	{
		Debug.Log ("ロード失敗");
	}

	// OLDアニマルデータを使ってjewel12サーバーのデータを更新する処理
	private void LoadOldanimalsStatus()
	{
		// One-time migration of old-format data into the local tables. oldanimalsLoadFlag is set
		// and saved at the end, so later calls return here.
		if (SaveData.instance == null || SaveData.instance.data == null) return;
		if (SaveData.instance.data.oldanimalsLoadFlag == true) return;

		// ユーザー情報
		if (SaveData.instance.oldUser != null) {

			// Old currency is carried over but capped at 999.
			SaveData.instance.data.diamondPoint = SaveData.instance.oldUser.user_current_cash;
			if (SaveData.instance.data.diamondPoint > 999) {
				SaveData.instance.data.diamondPoint = 999;
			}

			SaveData.instance.data.userName = SaveData.instance.oldUser.user_name;

			if (SaveData.instance.oldUser.user_current_level > 0) {
				// Sets training experience to the exp of the trainingList entry for the old
				// 1-based level. A level of 0 or below leaves it unchanged.
				SaveData.instance.data.trainingExp = SaveData.instance.trainingList[SaveData.instance.oldUser.user_current_level - 1].exp;
			}

			SaveData.instance.data.cageStartFlag = true;
		}

		// アニマルデータ
		if (SaveData.instance.oldanimalsList != null) {
			int catId = -1;		// アニマルデータID
			int identityNo = -1;	// アニマルデータ数
			int scale = 0;		// アニマル大きさ
			int useFlag = -1;

			// Children are appended after adults, so in the identity numbering below the adults of
			// each type take the lower numbers.
			List<tbl_user_hamster> childList = new List<tbl_user_hamster>();
			List<tbl_user_hamster> oldanimalsList = new List<tbl_user_hamster>();

			// arrayの作成
			List<int> identityNoList = new List<int>();
			
			// One identity counter per new animal id, indexed by catId - 1.
			for (int i = 0, l = CatManager.CatMax; i < l; i++) {
				identityNoList.Add(0);
			}

			// アニマルに大人と子供を分ける
			for (int i = 0, l = SaveData.instance.oldanimalsList.Count; i < l; i++) {
				if (SaveData.instance.oldanimalsList[i] == null) continue;
				// Children are the old ids listed in CheckOldanimalsChild, and everything else
				// counts as an adult.
				if (CheckOldanimalsChild(SaveData.instance.oldanimalsList[i].hamster_id) == true) {
					// 子供
					childList.Add(SaveData.instance.oldanimalsList[i]);
				} else {
					// 大人
					oldanimalsList.Add(SaveData.instance.oldanimalsList[i]);
				}
			}

			// 大人リストに子供リストを突っ込む
			oldanimalsList.AddRange(childList);

			// 資料2分おきアニマル調整
			int chouAnimals = 0;
			int chouCount = 0;

			// Counts old id 101 entries to decide how many to drop.
			for (int i = 0, l = oldanimalsList.Count; i < l; i++) {
				if (oldanimalsList[i] == null) continue;
				if (oldanimalsList[i].hamster_id == 101) {
					chouCount++;
				}
			}

			// Entries to drop: count - 1 when fewer than 6, otherwise 5. For example, 3 gives 2
			// and 8 gives 5, so at least one is always kept.
			if(chouCount < 6) {
				chouAnimals = chouCount - 1;
			} else {
				chouAnimals = 5;
			}

			// ちょうイクオール調整数
			int chouEqualCount = 0;

			// Walks backward so RemoveAt keeps the unvisited indices valid, and stops once
			// chouAnimals entries are gone. With a count of 0 or 1 the first check breaks at once
			// and nothing is removed.
			for (int i = oldanimalsList.Count - 1, l = 0; i >= l; i--) {
				if (oldanimalsList[i] == null) continue;

				// 調整数オーバー以上であれば終了
				if (chouEqualCount > chouAnimals - 1) break;

				// ちょうであれば削除
				if (oldanimalsList[i].hamster_id == 101) {
					oldanimalsList.RemoveAt(i);
					chouEqualCount++;
				}
			}


			// データを作成
			// アニマルのタイプ設定数
			int animalset = 0;

			for (int i = 0, l = oldanimalsList.Count; i < l; i++) {
				
				if (oldanimalsList[i] == null) continue;

				// Unknown old ids map to new id 1 (ChangeOldanimalsId's default), so they still
				// pass the range check.
				catId = ChangeOldanimalsId(oldanimalsList[i].hamster_id);

				// ネコIdがオーバー
				if (catId <= 0 || catId > CatManager.CatMax) continue;

				// サイズが大きい
				scale = OldanimalsScale(oldanimalsList[i].hamster_id);

				// データ数を入力処理
				if (identityNoList[catId - 1] == 0 && CheckParentanimals(scale) == false) {
					// A child that is the first of its type skips identity 0. For example, a lone
					// child gets 1, while adult, adult, child of one type get 0, 1 and 2.
					identityNoList[catId - 1] += 1;
				}

				// Takes the current counter value for this entry, and the line below increments it
				// for the next entry of the same type.
				identityNo = identityNoList[catId - 1];
				
				// ネコID番号加算
				identityNoList[catId - 1] += 1;

				// ネコ使用フラグ
				useFlag = oldanimalsList[i].cage_id - 1;
				// Only old cage 1 maps to placed (0), and every other cage becomes -1.
				if (useFlag != 0) useFlag = -1;
				if (useFlag == 0) {
					// Placed animals beyond catCapacityCurrent are stored as not placed, but they
					// still count toward animalset.
					if (animalset >= SaveData.instance.data.catCapacityCurrent) {
						useFlag = -1;
					}

					animalset++;
				}
				
				// ネコ追加
				LoadCatAsServer(oldanimalsList[i].hamster_name,
				                0, 0,
				                identityNo,
				                scale,
				                0,
				                0,
				                0,
				                0,
				                catId,
				                useFlag,
				                true);
			}
			
			// ネコ数をロード
			SaveData.instance.LoadUserCat();
			SaveData.instance.LoadCouplingCat();
			SaveData.instance.LoadSkillCoolTimeCat();
			SaveData.instance.LoadFeelingTimeCat();
		}

		// アイテムデータ
		if (SaveData.instance.oldItemList != null) {

			//　カテゴリーId
			int categoryType = 0;

			//　アイテムID
			int itemId = 0;

			// 使用フラグ
			int useFlag = 0;

			int x = 0;
			int y = 0;
			int equipFlag = 0;

			// Old positions are in a 900 × 1600 space centered and scaled to 450 × 800. For
			// example, x 600 gives (600 - 450) × 0.5 = 75, and y 200 gives (200 - 800) × 0.5 =
			// -300.
			int screenWidth = 900;
			int screenHeight = 1600;

			for (int i = 0, l = SaveData.instance.oldItemList.Count; i < l; i++) {

				if (SaveData.instance.oldItemList[i] == null) continue;

				// アイテム分類判定
				categoryType = ChangeOldItemCategoryId(SaveData.instance.oldItemList[i].item_id);
				// Old ids whose hundreds digit is outside 1 to 9 have no category and are skipped.
				if (categoryType == -1) continue;

				// アイテム固有番号
				itemId = SaveData.instance.oldItemList[i].item_id % 100;

				// 配置場所判定
				useFlag = SaveData.instance.oldItemList[i].cage_id - 1;
				// The item number is the last two digits of the old id, for example 305 gives 5.
				// Only old cage 1 counts as in use.
				if (useFlag != 0) useFlag = -1;

				if (useFlag == 0) {
					// オブジェクトのローカル座標
					equipFlag = 1;
				} else {
					equipFlag = 0;
				}

				// 特殊分類判定
				if (categoryType == 8 || categoryType == 9 || categoryType == 5) {
					// Categories 8, 9 and 5 are never placed or marked in use.
					equipFlag = 0;
					useFlag = -1;
				}

				// 旧画面サイズ幅
				screenWidth = 900;
				// 旧画面サイズ高
				screenHeight = 1600;

				// 座標設定
				x = (int)((SaveData.instance.oldItemList[i].position_x - screenWidth / 2) * (450f / screenWidth));
				// The divisions by 2 are integer divisions on ints, and the scale factors are
				// float, so the cast truncates toward zero.
				y = (int)((SaveData.instance.oldItemList[i].position_y - screenHeight / 2) * (800f / screenHeight));
          
				// アイテムデータ追加
				LoadItemAsServer(itemId, useFlag + 1, (ORMAccess.CategoryType)categoryType, x, y, equipFlag);
			}
		}

		// Set even when the old user and the old lists are null, so migration is tried once per
		// install.
		SaveData.instance.data.oldanimalsLoadFlag = true;
		SaveData.instance.Save();
	}

	// oldanimalsId判定
	private bool CheckOldanimalsChild(int id)
	{
		// Old ids of child animals. OldanimalsScale gives them child size, and
		// LoadOldanimalsStatus orders them after adults.
		switch (id) {
			// old子供ネコ
		case 108:
		case 114:
		case 109:
		case 110:
		case 121:
		case 122:
		case 126:
		case 134:
		case 138:
			return true;
		}

		return false;
	}

	// oldanimalsIdのnewanimalsId変換
	private int ChangeOldanimalsId(int id)
	{
		// Fixed mapping from old animal ids to new ids. Old ids 137 and 138 both map to 27.
		switch (id) {
			// old大人ネコ
		case 101: 	// オス
			return 1;
		case 103: 	// レッド
			return 3;
		case 102: 	// メス
			return 2;
		case 105: 	// 白猫
			return 6;
		case 107: 	// 三毛
			return 8;
		case 112: 	// 三毛君
			return 9;
		case 104: 	// カリ子
			return 4;
		case 119: 	// ぽんた
			return 15;
		case 111: 	// トラ猫
			return 7;
		case 118: 	// ココ
			return 14;
		case 115: 	// ミケール
			return 11;
		case 120: 	// ポック
			return 16;
		case 117: 	// キャラ
			return 13;
		case 116: 	// チャト
			return 12;
		case 106: 	// パン子
			return 5;
		case 123:	// しっぽん猫
			return 17;
		case 113: 	// アリサ
			return 10;

		case 133: 	// つゆ
			return 26;
		case 125: 	// パンダン
			return 19;
		case 129: 	// ブラ
			return 22;
		case 131: 	// ロサンゼルス
			return 24;
		case 132: 	// ホーリー
			return 25;
		case 130: 	// フレンド
			return 23;
		case 127: 	// ちやみん
			return 20;
		case 124: 	// マルチヨロチルド
			return 18;
		case 128: 	// クリーム
			return 21;
		case 135: 	// たえこ
			return 28;
		case 136: 	// ふゆき
			return 29;
		case 137: 	// 物部
			return 27;
		case 138: 	// 芝
			return 27;
		}
		// Any id not listed becomes new id 1.
		return 1;
	}

	// oldanimalsIdのscale変換
	private int OldanimalsScale(int id)
	{
		// 子供は小さくする
		if (CheckOldanimalsChild(id)) {
			// Children get scale 75, which CheckParentanimals treats as not adult because it is
			// below 100 and not 0.
			return 75;
		}
		
		switch (id) {
			// ぽんた
		case 111:
		case 117:
			return 115;
			// クロマサ
		case 137:
			return 130;
		default:
			return 0;
		}
	}

	// newanimalsIdのscale変換
	public static int NewanimalsScale(int id)
	{
		// Scale for new ids: 115 for ids 3, 10 and 31, 130 for id 7, and 0 for everything else.
		switch (id) {
		case 3:
		case 10:
		case 31:
			return 115;
		case 7:
			return 130;
		}
		
		return 0;
	}
	
	// oldのアイテムIdをカテゴリIdに変換
	// itemId /= 100;
	private int ChangeOldItemCategoryId(int id)
	{
		// Uses the hundreds digit of the old id. For example, 212 gives 2, which maps to category
		// 4. Anything outside 1 to 9 returns -1.
		id /= 100;

		switch (id) {
		case 1:
			// 置き型のおもちゃ
			return 7;
		case 2:
			// おやつ
			return 4;
		case 3:
			// おもちゃ
			return 2;
		case 4:
			// 部屋の草
			return 5;
		case 5:
			// ふすま
			return 9;
		case 6:
			// 畳
			return 11;
		case 7:
			// トイレ廃棄
			return 8;
		case 8:
			// ゲージ棚
			return 3;
		case 9:
			// ラグ
			return 13;
		}

		return -1;
	}

	// サーバーデータが壊れていた場合に個体番号を振り直す
	public void InitanimalsIdentity()
	{
		// 古い猫リスト
		List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);

		// Renumbers child-size cats (CheckParentanimals false) stuck at identity 0. Each gets one
		// more than the highest identity among rows with the same item id. For example, identities
		// 0, 0 (child) and 2 give the child 3.
		int identityNo = -1;
		
		for (int i = 0, l = list.Count; i < l; i++) {
			if (list[i] == null) continue;

			if (CheckParentanimals(list[i].state04) == false && list[i].state03 == 0) {
				identityNo = 1;
				for (int j = 0, k = list.Count; j < k; j++) {
					if (list[j] == null) continue;
					if (list[i].item_id == list[j].item_id && identityNo <= list[j].state03) {
						identityNo = list[j].state03 + 1;
					}
				}
				// Writes identityNo into state column 3 of that row, using the overload that takes
				// the row's current identity and scale.
				SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, list[i].item_id, list[i].state03, list[i].state04, 3, identityNo);
			}
		}
	}

	// 大人かチェック(大きさ0か100以上)
	private bool CheckParentanimals(int scale)
	{
		// Adult means scale 0, the default size, or 100 and above. For example, 75 is a child,
		// while 0, 115 and 130 are adults.
		return scale == 0 || scale >= 100;
	}

	// ユーザーステータス取得成功
	private void LoadUserStatusSuccess(JsonOperation jo)
	{
		// Handles the server's stored status. The merge runs only when status is true, eof is true
		// and the master tables exist. After that, the old-data migration runs and the first-load
		// bookkeeping finishes.
		UserStatusItems statusItems = jo.GetJson<UserStatusItems>();
		if (statusItems.status) {
			// A reply without eof returns before migration and InitData, so LoadUserStatusFirst
			// stays true and later uploads remain blocked.
			if (!statusItems.eof) return;
			// Without the master tables, nothing is merged and the first load is not completed
			// either.
			if (SaveData.instance.oRMAccessMst == null || SaveData.instance.oRMAccessMst.dbManager == null) return;

			save = false;

			// 上書きの場合は現在のデータを消す
			if (overwrite) {
				// Overwrite mode: clears local stage progress and, when catFlag is set, all user
				// items. The device id is cleared as well, so the next status reply stores the
				// server's identity again.
				SaveData.instance.oRMAccess.DeleteStage();
				if (catFlag) {
					SaveData.instance.oRMAccess.DeleteUserItem();
				}
				SaveData.instance.data.stageStars.Clear();
				SaveData.instance.stageStarsData.eventStage1.Clear();
				SaveData.instance.stageStarsData.difficult.Clear();
				SaveData.instance.data.deviceId = string.Empty;
				save = true;
			}

			// 通常ステージの星
			if (!string.IsNullOrEmpty(statusItems.userAchieve)) {
				// Each character of the string is one stage's star count. Local counts are only
				// raised, never lowered, and stages missing locally are appended. For example,
				// local [3, 1] with "232" becomes [3, 3, 2], and StageSave runs for stages 2 and
				// 3.
				int normalMode = 0;
				for (int i = 0, l = statusItems.userAchieve.Length; i < l; i++) {
					// int.Parse raises an exception on any non-digit character, which ends the
					// whole merge.
					int star = int.Parse(statusItems.userAchieve[i].ToString());
					bool changed = false;
					if (SaveData.instance.data.stageStars.Count < i + 1) {
						SaveData.instance.data.stageStars.Add(star);
						changed = true;
					} else if (SaveData.instance.data.stageStars[i] < star) {
						SaveData.instance.data.stageStars[i] = star;
						changed = true;
					}
					if (changed) {
						SaveData.instance.StageSave(normalMode, i + 1, SaveData.instance.data.stageStars[i]);
					}
				}
				save = true;
			}

			// イベントステージの星
			if (!string.IsNullOrEmpty(statusItems.userEvent)) {
				// Same rule for event stages, saved as mode 2. Difficult stages below use mode 1,
				// and normal stages use mode 0.
				int eventMode = 2;
				for (int i = 0, l = statusItems.userEvent.Length; i < l; i++) {
					int star = int.Parse(statusItems.userEvent[i].ToString());
					bool changed = false;
					if (SaveData.instance.stageStarsData.eventStage1.Count < i + 1) {
						SaveData.instance.stageStarsData.eventStage1.Add(star);
						changed = true;
					} else if (SaveData.instance.stageStarsData.eventStage1[i] < star) {
						SaveData.instance.stageStarsData.eventStage1[i] = star;
						changed = true;
					}
					if (changed) {
						SaveData.instance.StageSave(eventMode, i + 1, SaveData.instance.stageStarsData.eventStage1[i]);
					}
				}
				save = true;
			}

			// 難関ステージの星
			if (!string.IsNullOrEmpty(statusItems.userDifficult)) {
				int difficultMode = 1;
				for (int i = 0, l = statusItems.userDifficult.Length; i < l; i++) {
					int star = int.Parse(statusItems.userDifficult[i].ToString());
					bool changed = false;
					if (SaveData.instance.stageStarsData.difficult.Count < i + 1) {
						SaveData.instance.stageStarsData.difficult.Add(star);
						changed = true;
					} else if (SaveData.instance.stageStarsData.difficult[i] < star) {
						SaveData.instance.stageStarsData.difficult[i] = star;
						changed = true;
					}
					if (changed) {
						SaveData.instance.StageSave(difficultMode, i + 1, SaveData.instance.stageStarsData.difficult[i]);
					}
				}
				save = true;
			}

			// 所持アイテム
			if (!string.IsNullOrEmpty(statusItems.userItems)) {
				// Underscore-separated counts, with the position in the list as the slot index
				// passed to SetUserItems.
				string[] items = statusItems.userItems.Split('_');
				for (int i = 0, l = items.Length; i < l; i++) {
					SaveData.instance.SetUserItems(i, int.Parse(items[i]));
				}
				save = true;
			}

			// catFlag gates everything to do with animals and furniture: the merge here, the wipe
			// on overwrite and the upload in UpdateCatStatus.
			if (catFlag) {
				// ネコ
				if (statusItems.userCats != null) {
					for (int i = 0, l = statusItems.userCats.Length; i < l; i++) {
						UserStatusItems.CatState cat = statusItems.userCats[i];
						if (cat == null) continue;

						// A server load, not a migration, so the server's cooldowns, skill unlock
						// and name overwrite what is stored locally.
						LoadCatAsServer(cat.name, cat.st01, cat.st02, cat.st03, cat.st04, cat.st05, cat.st06, cat.st07, cat.st08, cat.no, cat.useFlag, false);
					}
					SaveData.instance.LoadUserCat();
					SaveData.instance.LoadCouplingCat();
					SaveData.instance.LoadSkillCoolTimeCat();
					SaveData.instance.LoadFeelingTimeCat();
				}

				// 家具
				LoadItemListAsServer(statusItems.h1Array, ORMAccess.CategoryType.Bed, statusItems.h1x, statusItems.h1y, statusItems.h1f);
				// Each furniture array holds one use flag per item number. The placement x, y and
				// f are shared by the whole category, and LoadItemAsServer keeps them only for the
				// placed item.
				LoadItemListAsServer(statusItems.b1Array, ORMAccess.CategoryType.Bowl, statusItems.b1x, statusItems.b1y, statusItems.b1f);
				LoadItemListAsServer(statusItems.t1Array, ORMAccess.CategoryType.Pool, statusItems.t1x, statusItems.t1y, statusItems.t1f);
				LoadItemListAsServer(statusItems.f1Array, ORMAccess.CategoryType.Ground, 0, 0, 0);
				LoadItemListAsServer(statusItems.fd1Array, ORMAccess.CategoryType.Food, 0, 0, 0);
				LoadItemListAsServer(statusItems.w1Array, ORMAccess.CategoryType.BackGround, 0, 0, 0);
				LoadItemListAsServer(statusItems.wd1Array, ORMAccess.CategoryType.Fence, 0, 0, 0);
				LoadItemListAsServer(statusItems.m1Array, ORMAccess.CategoryType.Hurdle, statusItems.m1x, statusItems.m1y, statusItems.m1f);
				LoadItemListAsServer(statusItems.d1Array, ORMAccess.CategoryType.Toy, statusItems.d1x, statusItems.d1y, statusItems.d1f);

				// デコレーション
				if (statusItems.userDecos != null) {
					for (int i = 0, l = statusItems.userDecos.Length; i < l; i++) {
						UserStatusItems.DecorationState deco = statusItems.userDecos[i];
						LoadItemAsServer(deco.itemId, deco.useFlag, ORMAccess.CategoryType.Decoration, deco.x, deco.y, deco.f);
					}
				}

				LoadItemListAsServer(statusItems.s1Array, ORMAccess.CategoryType.Slide, statusItems.s1x, statusItems.s1y, statusItems.s1f);
				LoadItemListAsServer(statusItems.wh1Array, ORMAccess.CategoryType.Wheel, statusItems.wh1x, statusItems.wh1y, statusItems.wh1f);
				LoadItemListAsServer(statusItems.sw1Array, ORMAccess.CategoryType.Swing, statusItems.sw1x, statusItems.sw1y, statusItems.sw1f);

				// コレクション
				if (SaveData.instance.collectionNumList.Count > 0) {
					// The collection list is replaced with the server's values and then padded
					// with zeros up to Collection_Type_Num.
					SaveData.instance.collectionNumList.Clear();
				}
				if (statusItems.co1Array != null) {
					for (int i = 0, l = statusItems.co1Array.Length; i < l; i++) {
						SaveData.instance.collectionNumList.Add(statusItems.co1Array[i]);
					}
				}
				for (int i = SaveData.instance.collectionNumList.Count, l = CollectionManager.Collection_Type_Num; i < l; i++) {
					SaveData.instance.collectionNumList.Add(0);
				}

				// おめかし
				if (statusItems.dress != null) {
					SaveData.instance.RestoreDressList(DressUp.Type.head, statusItems.dress.h);
					SaveData.instance.RestoreDressList(DressUp.Type.clothes, statusItems.dress.c);
					SaveData.instance.RestoreDressList(DressUp.Type.face, statusItems.dress.f);
				}
			}

			// Recomputes the level from stars and saves only when at least one merge step changed
			// data.
			if (save) {
				SaveData.instance.SetLevelFromStar(true);
				SaveData.instance.Save();
			}
		}

		// Runs after the server merge. Its own flag keeps the migration to one run.
		LoadOldanimalsStatus();

		// After an overwrite, the server's delete flag must be cleared first. InitDeleteFlg calls
		// InitData only from its success callback.
		if (overwrite) {
			overwrite = false;
			InitDeleteFlg();
		} else {
			InitData();
		}
	}

	// 使用フラグの配列から家具を追加
	private void LoadItemListAsServer(int[] useFlags, ORMAccess.CategoryType categoryType, int x, int y, int f)
	{
		// Array index i becomes item number i + 1, and a null array adds nothing.
		if (useFlags == null) return;

		for (int i = 0, l = useFlags.Length; i < l; i++) {
			LoadItemAsServer(i + 1, useFlags[i], categoryType, x, y, f);
		}
	}

	// ロード完了後の初期化
	private void InitData()
	{
		// Clears the first-load flag before uploading. SaveUserStatus does nothing while that flag
		// is set, so the order matters.
		LoadUserStatusFirst = false;
		SaveUserStatus();
	}

	// 上書き後に削除フラグを戻す
	private void InitDeleteFlg()
	{
		// No failure callback is given, so when the request fails InitData does not run and the
		// first load stays pending.
		Service.UpdateUserStatusDeleteFlg(jo => {
			InitData();
		}, null, null, Global.deviceId);
	}

	/// <summary>
	/// Reply to the status upload, read by SaveUserStatusFinish.
	/// </summary>
	[Serializable]
	public class UserStatus
	{
		public int user_id;
		public string deviceId;
		public string user_name;
		public string user_state01;
		public string user_state02;
		public string user_state03;
		public string user_state04;
		public string user_state05;
		public int user_state09;
		public string resistered_id;
		public int delete_flg;
		public int isFirst;
		public int isSpAd;
		public bool status;
		public bool eof;
	}
	
	
	/// <summary>
	/// Reply to the status load. Each furniture prefix pairs an xArray of use flags with the
	/// matching x, y and f placement fields.
	/// </summary>
	public class UserStatusItems
	{
		public string userAchieve;
		public string userItems;
		public string userEvent;
		public string userDifficult;
		public bool status;
		
		/// <summary>
		/// st01 to st08 are passed in order as stroke, eat, identity, scale, couple time, skill
		/// time, skill unlock and feeling time to LoadCatAsServer, and no is the animal id.
		/// </summary>
		public class CatState
		{
			public string name;
			public int st01;
			public int st02;
			public int st03;
			public int st04;
			public int st05;
			public int st06;
			public int st07;
			public int st08;
			public int no;
			public int useFlag;
		}
		public CatState[] userCats;
		public string[] c1Array;
		public int[] c2Array;
		public int[] c3Array;

		// 家具
		public int[] h1Array;
		public int[] b1Array;
		public int[] t1Array;
		public int[] f1Array;
		public int[] ct1Array;
		public int[] fd1Array;
		public int[] w1Array;
		public int[] wd1Array;
		public int[] m1Array;
		public int[] d1Array;
		public int[] to1Array;
		public int[] wh1Array;
		public int[] s1Array;
		public int[] co1Array;
		public int[] sw1Array;
		/// <summary>
		/// One placed decoration. LoadItemAsServer uses its own item id and placement instead of
		/// the array index.
		/// </summary>
		public class DecorationState
		{
			public int userId;
			public int itemId;
			public int useFlag;
			public int x;
			public int y;
			public int f;
		}
		public DecorationState[] userDecos;

		public int h1x;
		public int h1y;
		public int h1f;
		
		public int b1x;
		public int b1y;
		public int b1f;
		
		public int t1x;
		public int t1y;
		public int t1f;
		
		public int m1x;
		public int m1y;
		public int m1f;
		
		public int d1x;
		public int d1y;
		public int d1f;
		
		public int wh1x;
		public int wh1y;
		public int wh1f;
		
		public int s1x;
		public int s1y;
		public int s1f;
		
		public int sw1x;
		public int sw1y;
		public int sw1f;

		/// <summary>
		/// Three strings, restored into the head, clothes and face dress lists.
		/// </summary>
		public class Dress
		{
			public string h;
			public string c;
			public string f;
		}
		public Dress dress;
		
		/// <summary>
		/// Must be true for LoadUserStatusSuccess to merge the reply and complete the first load.
		/// </summary>
		public bool eof;
	}
	
	/// <summary>
	/// Values index bgmList, so the order must match the inspector list.
	/// </summary>
	public enum BgmType
	{
		BgmMap,		// ステージマップの曲
		BgmGame,	// ゲーム画面の曲
		BgmCage,	// ケージの曲
		BgmRace,	// コンテスト
		
	}

	/// <summary>
	/// Stroke (1) and Eat (2) are used as the state-column numbers passed to UpdateDataState.
	/// </summary>
	public enum CatStatusType {
		Name,	//　名前
		Stroke,	// なでる回数
		Eat,	// 食事回数
		Max		// 猫状態数
	}
	


	/// <summary>
	/// 音 タイプ
	/// </summary>
	public enum SoundType
	{
		/// <summary>
		/// Values index soundList in this order. Max is the count that StopSoundAll walks.
		/// </summary>
		BlockClash,				// ブロック同士がぶつかる音
		Bomb,					// 爆弾
		Damage,					// ダメージ
		EnemyExplosion,			// 敵破壊
		FallFinish,				// 落ちる以下略
		HeatSound,				// ヒール音
		LineRelease,			// トラップ破壊
		Rainbow,				// レイボ
		Star,					// 宝石ゲット
		TouchSound,				// ブロック選択音
		BlockSwap,				// ブロック交換
		SpecialBlockCreate,		// 特殊ブロック作成
		RainbowBlockCreate,		// レインボーブロック作成
		SpecialMixLine,			// ライン特殊交換
		SpecialMixBomb,			// 爆弾系特殊交換
		ClearBlock,				// クリアブロック
		MouseBorn,				// ネズミ発生
		MouseCrush,				// 破壊
		LockCrush,				// ロック破壊
		HinderCrush,			// 障害物破壊
		TimeBomb,				// タイマー
		TimeCountDown,			// タイムカウントダウン
		StageClear,				// ステージクリア
		GameOver,				// ゲームオーバー
		GetNewCat,				//　新しい猫
		GetDiamond,
		BuyItem,
		EatFood,				// ご飯食べている
		StageOpen,				// ステージオープン
		StageLockOpen,			// ステージ解放
		TouchToStart,			// 画面でステージスタート
		Dialog,					// ダイアログ音
		BookFlip,				// 本をめくる音
		GetExp,					// ゲットEXP
		LevelUp,				// レベルアップして練習完了
		UseHammer,				// 猫の画面にある間使用できるツール
		Stroke,					// をなでる
		RestTouchBonus,			// 休憩を誘うタイミング
		Cry,					// 泣く
		FatHouse,				// 体の大きい猫が部屋に座る
		SetFood,				// 食事の置く
		Wheel,					// 猫を走らせるツール
		DrinkWater,				// 水を飲む
		Max
	}

	// 開封ダイアログ推奨度
	public enum IncentiveParamsType {
		/// <summary>
		/// Values are sent as disp_type and index incentiveMessageEndFlags, whose length is Max.
		/// </summary>
		TitleRate,					// タイトル画面移行時の優先度
		StageStartRate,				// ステージにはいる時の優先度
		StageResultRate,			// ステージ終了時の優先度
		TitleVerCheck,				// ver_checkダイアログ
		TitleNews,					// newsダイアログ
		TrainingLevelUp,			// 練習モード初回時
		Max
	}

	// 開封
	[Serializable]
	public class IncentiveFlag
	{
		/// <summary>
		/// List of dialog entries returned for one disp_type. Only entries with activeFlg 1 are
		/// considered.
		/// </summary>
		public Attribute[] incentive_list;

		[Serializable]
		public class Attribute
		{
			/// <summary>
			/// Per entry, intervalVolume sets the login modulus and isOneTimeOnly -1 limits it to
			/// one answer. intervalType is the threshold each type checks. textCode 1 hides the
			/// negative button and 2 the positive one, and incentiveType picks the reward.
			/// </summary>
			public int id;
			public int activeFlg;
			public string startDatetime;
			public string endDatetime;
			public int dispType;
			public int intervalType;
			public int intervalVolume;
			public int stateCode;
			public int textCode;
			public int isOneTimeOnly;
			public int incentiveType;
			public int incentiveVolume;
			public string title;
			public string message;
			public string textOk;
			public string textNg;
			public string imageName;
			public string url;
		}
	}

	// CM拡散
	[Serializable]
	public class AdReferrerType
	{
		/// <summary>
		/// Referrer types returned by the server and compared with the stored install referrer.
		/// </summary>
		public ReferrerTypeList[] referrerTypeList;
		
		[Serializable]
		public class ReferrerTypeList
		{
			public int referrerType;
		}
	}

	// 広告出現リスト
	[Serializable]
	public class AdList
	{
		/// <summary>
		/// Ad entries looked up by id through GetAdFlag.
		/// </summary>
		public Ad[] adList;

		[Serializable]
		public class Ad
		{
			public int id;
			public int appearanceId;
			public int percentage;
			public int state01;
			public int state02;
			public int state03;
			public int state04;
			public int state05;
			public int state06;
			public string string01;
			public string string02;
		}
	}

	// アニマルデータを追加
	private void LoadCatAsServer(string name,
	                             int strokeNum,
	                             int eatNum,
	                             int identityNo,
	                             int scale,
	                             int coupleTime,
	                             int skillTime,
	                             int skillUnlock,
	                             int feelingTime,
	                             int catNo,
	                             int useFlag,
	                             bool oldanimals = false)
	{
		// スキル解放
		skillUnlock = skillUnlock <= 0 ? 0 : 1;
		
		// Inserts or updates one animal row keyed by animal id and identity. skillUnlock is first
		// reduced to 0 or 1, and ids outside 1 to CatMax are ignored without setting save.
		if (catNo > 0 && catNo <= CatManager.CatMax) {

			// A null result means this animal id and identity pair is not stored yet.
			Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
			
			if (item == null) {

				// val check minus
				if(strokeNum >= 0) {
					// A negative stroke count skips the insert entirely.
					SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Cat, catNo, strokeNum, eatNum, identityNo, scale, coupleTime, skillTime, skillUnlock, feelingTime, 0, 0, (ORMAccess.UseFlagType)useFlag);
				}
			} else {
				
				// 新しいなで方以上の値であれば、なで値・生まれた後の成長値を変更
				if (strokeNum > item.state01) {
					// Stroke and eat counts are only raised, so merging an older copy never lowers
					// progress.
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)CatStatusType.Stroke, strokeNum);
				}

				// 新しいご飯食べた回数以上のであれば、ご飯食べた回数を変更
				if (eatNum > item.state02) {
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)CatStatusType.Eat, eatNum);
				}
				
				// Scale is always overwritten with the incoming value.
				SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 4, scale);

				// Oldanimalsからの復旧でない場合の処理
				if (oldanimals == false) {
					// Cooldowns and skill unlock come only from server loads. A migration keeps
					// local values.
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 5, coupleTime);
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 6, skillTime);
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 8, feelingTime);
					if (skillUnlock > 0) {
						SaveData.instance.oRMAccess.UnlockSkill(ORMAccess.CategoryType.Cat, catNo, identityNo);
					}
				}
			}
			
			// 新しいネコ名以上ののものであれば変更
			if (!string.IsNullOrEmpty(name)) {
				// oldanimals判定
				if (oldanimals == true) {
					// 新しく作成されていない場合か、jewel名が''の時のみ
					if (item == null || string.IsNullOrEmpty(item.name)) {
						// A migration sets the name only on a newly inserted row or on a row whose
						// name is empty.
						SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, name);
					}
				} else {
					SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, name);
				}
			}
			// Marked dirty whenever the animal id is in range, even if no value changed.
			save = true;
		}
	}
	
	// アイテムデータを追加
	private void LoadItemAsServer(int itemNo, int useFlagType, ORMAccess.CategoryType categoryType, int x, int y, int f)
	{
		// Maps the table category to the shop category by offset, which puts table value 1 on
		// BuyDiamondWindow.Category.Cat. The shop then gives the number of valid item ids.
		BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)((int)BuyDiamondWindow.Category.Cat + (int)categoryType - 1);
		int itemNum = BuyDiamondWindow.GetItemNum(category);
		// 配置を持たないもの判定(ケージ内の配置と1番目のベット以外は配置しない)
		if (!(f == 1 && useFlagType - 1 == 0) && !(f == 2 && itemNo == 1)) {
			f = 0;
		}
		
		if (itemNo > 0 && itemNo <= itemNum) {
			Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(categoryType, itemNo, 0);
			
			if (item == null) {
				// Incoming use flags are one higher than stored ones. A new row is skipped when
				// the flag is negative, while an existing row is updated whatever the flag.
				if (useFlagType >= 0) {
					SaveData.instance.oRMAccess.InsertDataItem(categoryType, itemNo, x, y, 0, 0, f, 0, 0, 0, 0, 0, (ORMAccess.UseFlagType)(useFlagType - 1));
				}
			} else {
				SaveData.instance.oRMAccess.UpdateDataItem(categoryType, itemNo, 0, (ORMAccess.UseFlagType)(useFlagType - 1), x, y, f);
			}
			
			save = true;
		}
	}
	
	// 猫追加
	public void GetCatGift(ORMAccess.CategoryType category, int itemNo, int scale)
	{
		// Animals are limited to CatMax, and other categories use the shop's item count. The new
		// identity is one more than the highest existing one, or 0 when there is none. For
		// example, existing 0 and 2 give 3.
		int itemNum = BuyDiamondWindow.GetItemNum((BuyDiamondWindow.Category)((int)category + (int)BuyDiamondWindow.Category.Cat - 1));
		if (category == ORMAccess.CategoryType.Cat) itemNum = CatManager.CatMax;
		
		if (itemNo > 0 && itemNo <= itemNum) {
			List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);
			
			if (catList == null || catList.Count <= 0) {
				SaveData.instance.oRMAccess.InsertDataItem(category, itemNo, 0, 0, 0, scale, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Waiting);
				SaveData.instance.SendGetCatData(itemNo, 0, 0, category);
			} else {
				int identityNo = 0;
				for (int i = 0, l = catList.Count; i < l; i++) {
					if (catList[i] == null) continue;
					
					if (identityNo <= catList[i].state03) {
						identityNo = catList[i].state03 + 1;
					}
				}
				SaveData.instance.oRMAccess.InsertDataItem(category, itemNo, 0, 0, identityNo, scale, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Waiting);
				SaveData.instance.SendGetCatData(itemNo, identityNo, scale, category);
			}
		}
	}

	// 個体数を取得
	public int GetIdentityNo(ORMAccess.CategoryType category, int itemNo) {
		// Gives the identity a new copy would receive, computed the same way as in GetCatGift,
		// without inserting anything. Out-of-range ids return 0.
		int identityNo = 0;
		int itemNum = BuyDiamondWindow.GetItemNum((BuyDiamondWindow.Category)((int)category + (int)BuyDiamondWindow.Category.Cat - 1));

		if (category == ORMAccess.CategoryType.Cat) itemNum = CatManager.CatMax;
		if (itemNo > 0 && itemNo <= itemNum) {
			List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);

			if (catList != null && catList.Count > 0) {
				for (int i = 0, l = catList.Count; i < l; i++) {
					if (catList[i] == null) continue;
					
					if (identityNo <= catList[i].state03) {
						identityNo = catList[i].state03 + 1;
					}
				}
			}
		}

		return identityNo;
	}

	// ユーザーステータスをサーバーへ保存
	public void SaveUserStatus()
	{
		// Upload that uses the default reply handlers.
		SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
	}

	// ユーザーステータスをサーバーへ保存
	public void SaveUserStatus(Action<JsonOperation> success, Action<JsonOperation> failure)
	{
		// 実績数を取得
		int numAchieve = WorldManager.getStageStarsNumAll();
		// イベント数を取得
		int numEvent = WorldManager.getStageStarsNum(WorldManager.Mode.Event1);
		// ランキング非参加の場合
		if (WorldManager.DebugUser) {
			// ランキングに参加してないユーザー
			numAchieve = 0;
		}

		// Nothing is uploaded, not even item payloads, until the first server load has completed.
		if (!LoadUserStatusFirst) {
			// The two id arguments are filled only when updateUserOuchiInfo is set and are -1
			// otherwise. The last argument is 1 when old-format user data exists and 2 when it
			// does not.
			Service.UpdateUserStatus(
				success, 
				failure, 
				null, 
				"1", 
				Global.deviceId, 
				Global.country, 
				SaveData.instance.data.userName,
				SaveData.instance.data.stageStars.Count,
				SaveData.instance.data.playTime,
				numEvent,
				numAchieve,
				SaveData.instance.data.level, 
				SaveData.instance.data.tapJoyPoints,
				EventRankingManager.EventId,
				SaveData.instance.data.diamondPoint,
				SaveData.instance.data.coinNum,
				SaveData.instance.JoinNormalStageStars(),
				SaveData.instance.JoinEventStageStars(),
				SaveData.instance.JoinDifficultStageStars(),
				SaveData.instance.JoinUserItems(),
				SaveData.instance.data.pushNotificationFlag,
				Utility.CountryCodeSim,
				updateUserOuchiInfo ? SaveData.instance.oRMAccess.GetDataItemRandomOneId(ORMAccess.CategoryType.Cat, ORMAccess.UseFlagType.Cage1) : -1,
				updateUserOuchiInfo ? SaveData.instance.oRMAccess.GetDataItemOneId(ORMAccess.CategoryType.Bed, ORMAccess.UseFlagType.Cage1) : -1,
				SaveData.instance.oldUser != null ? 1 : 2
			);
			// Sent immediately, without waiting for the status reply.
			UpdateCatStatus();
		}
	}

	// ユーザーセーブ終了
	public void SaveUserStatusFinish(JsonOperation jo)
	{
		// Replies that arrive after ApplicationQuit are ignored.
		if (appEnd) return;
		
		UserStatus userStatus = jo.GetJson<UserStatus>();
		if (userStatus != null) {
			SaveData.instance.data.badgeNum = userStatus.user_state09;

			// 新規ユーザー
			if (userStatus.isFirst == 1) {
				// The server reports a newly registered user. This sets the flags that
				// UpdateFirstUser checks to grant the starter animal.
				GrowthPush.TrackEvent("Register");
				SaveData.instance.data.newUser = 1;
				if (userStatus.isSpAd > 0) {
					SaveData.instance.data.adUser = userStatus.isSpAd;
				}
				FirstUserFlag = true;
			}

			// デバイスIDが変わっていればセーブ
			if (String.IsNullOrEmpty(SaveData.instance.data.deviceId) || SaveData.instance.data.deviceId != userStatus.deviceId) {
				// Takes the server's identity when no device id is stored yet or the stored one
				// differs.
				SaveUserData(userStatus);
			}
			
			// 追加プレイヤー
			if (userStatus.delete_flg == 1) {
				// delete_flg 1 makes the app adopt the server identity and reload everything
				// through LoadDataForcing, overwriting local progress.
				SaveUserData(userStatus);
				// リロード
				LoadDataForcing();
			}
			
			// デバイスIDを飛ばす
			SaveDeviceId(userStatus);
		}
	}

	// ユーザーデータを保存
	private void SaveUserData(UserStatus userStatus)
	{
		// Global.deviceId is updated too, so every later request uses the server's id.
		SaveData.instance.data.user_id = userStatus.user_id;
		SaveData.instance.data.deviceId = userStatus.deviceId;
		SaveData.instance.data.resisteredId = userStatus.resistered_id;
		SaveData.instance.data.userName = userStatus.user_name;

		Global.deviceId = SaveData.instance.data.deviceId;
		SaveData.instance.Save();
	}

	// DeviceIdを飛ばす
	private void SaveDeviceId(UserStatus userStatus)
	{
		// Keeps the separate device-id table in line with the server: insert when empty, update
		// when different.
		string orgDeviceId = SaveData.instance.oRMAccessDeviceId.GetDeviceId();
		if(string.IsNullOrEmpty(orgDeviceId)) {
			SaveData.instance.oRMAccessDeviceId.InsertDeviceId(userStatus.deviceId);
		} else if (orgDeviceId != userStatus.deviceId) {
			SaveData.instance.oRMAccessDeviceId.UpdateDeviceId(userStatus.deviceId);
		}
	}

	// 上書き
	public void LoadDataForcing()
	{
		// Both flags must be set before the request, because LoadUserStatusSuccess reads them when
		// the reply arrives.
		LoadUserStatusFirst = true;
		overwrite = true;
		LoadUserStatus();
		// Returns to the Title scene unless already on Title or Start.
		if (Application.loadedLevelName != "Title" && Application.loadedLevelName != "Start") {
			SceneManager2.instance.Load("Title");
		}
	}
	
	// ユーザーセーブ失敗
	public void SaveUserStatusFailure(JsonOperation jo)
	{
	}

	// 猫のステータスをサーバーへ保存
	private void SaveCatStatusFinish(JsonOperation jo)
	{
	}
	
	// 猫のステータスをサーバーへ保存失敗
	private void SaveCatStatusFailure(JsonOperation jo)
	{
	}

	private void UpdateCatStatus()
	{
		// Rows are joined by '&' and fields by '_' in the order: filtered name, state01 to
		// state07, item id, use flag, state08. For example: "Tama_3_5_0_0_0_0_0_1_0_0".
		if (!catFlag) return;

		// ユーザー猫の更新
		List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		string catName = string.Empty;
		if (catList != null && catList.Count > 0) {
			int length = 11;
			string[] catState = new string[length];
			string catStateString = string.Empty;
		
			// ユーザー猫の状態
			for (int i = 0, l = catList.Count; i < l; i++) {
				if (catList[i] == null) continue;
				
				if (i != 0) catStateString += "&";
				
				catName = catList[i].name;
				// The name is passed by ref through the illegal-text filter, and its return value
				// is what gets sent.
				catState[0] = UIInputCheckIllegal.CheckIllegalReflect(ref catName);
				catState[1] = catList[i].state01.ToString();
				catState[2] = catList[i].state02.ToString();
				catState[3] = catList[i].state03.ToString();
				catState[4] = catList[i].state04.ToString();
				catState[5] = catList[i].state05.ToString();
				catState[6] = catList[i].state06.ToString();
				catState[7] = catList[i].state07.ToString();
				catState[8] = catList[i].item_id.ToString();
				catState[9] = catList[i].use_flag.ToString();
				catState[10] = catList[i].state08.ToString();

				for (int j = 0; j < length; j++) {
					if (j == 0) {
						catStateString += catState[j];
					} else {
						catStateString += "_" + catState[j];
					}
				}
			}
			
			JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateCatStatus3", SaveCatStatusFinish, SaveCatStatusFailure,
			                                       null,
			                                       "device_id", Global.deviceId,
			                                       "cat_state", catStateString);
			
			jo.Start();
		}
		
		// One request per furniture category. The bool says whether a placement position is
		// included in that request.
		UpdateItemStatus(ORMAccess.CategoryType.Bed,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateHouseStatus", true);
		UpdateItemStatus(ORMAccess.CategoryType.Bowl,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateBowlStatus", true);
		UpdateItemStatus(ORMAccess.CategoryType.Pool,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateTrimStatus", true);
		UpdateItemStatus(ORMAccess.CategoryType.Ground,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateFroolStatus", false);
		UpdateItemStatus(ORMAccess.CategoryType.Food,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateFoodStatus", false);
		UpdateItemStatus(ORMAccess.CategoryType.BackGround,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateWallStatus", false);
		UpdateItemStatus(ORMAccess.CategoryType.Fence,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateWindowStatus", false);
		UpdateItemStatus(ORMAccess.CategoryType.Hurdle,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateMatStatus", true);
		UpdateItemStatus(ORMAccess.CategoryType.Toy,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateDangleStatus", true);
		UpdateItemStatusJoin(ORMAccess.CategoryType.Decoration,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateUserDecoration", true);
		UpdateItemStatus(ORMAccess.CategoryType.Slide,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateSliderStatus", true);
		UpdateItemStatus(ORMAccess.CategoryType.Wheel,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateWheelStatus", true);
		UpdateItemStatus(ORMAccess.CategoryType.Swing,"http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateSwingStatus", true);
		
		// ランキング用情報送信
		UpdateUserOuchiInfo();

		// コレクション
		if (SaveData.instance.collectionNumList.Count > 0) {
			string collection = string.Empty;
			// Counts joined with '_', for example [1, 0, 3] gives "1_0_3". The trailing separator
			// is trimmed below.
			for(int i = 0, l = SaveData.instance.collectionNumList.Count; i < l; i++) {
				collection = collection + SaveData.instance.collectionNumList[i] + "";
				collection += "_";
			}
			collection = collection.TrimEnd (new char[]{'_'});

			JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateUserCollection", SaveCatStatusFinish, SaveCatStatusFailure,
			                                       null,
			                                       "device_id", Global.deviceId,
			                                       "coll_state", collection);
			
			jo.Start();
		}
		
		// おめかし
		SaveData.instance.SaveServerDressList();
	}
	
	/// <summary>
	/// Sends one key per item number, from 1 to the shop's data count. The value is the use flag +
	/// 1 of that item's identity-0 row, or "-1" when the item is not owned.
	/// </summary>
	private void UpdateItemStatus(ORMAccess.CategoryType categoryType, string url, bool posUpdate)
	{
		List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
		
		if (itemList != null && itemList.Count > 0) {
			BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)((int)BuyDiamondWindow.Category.Cat + (int)categoryType - 1);
			int itemDataNum = BuyDiamondWindow.GetItemDataNum(category);
			string itemPost = BuyDiamondWindow.GetItemPost(category);
			
			string[] itemUseFlag = new string[itemDataNum];
			
			List<string> saveData = new List<string>();
			saveData.Add ("device_id");
			saveData.Add (Global.deviceId);
			
			// Hamsterの配置情報
			if (posUpdate) {
				// Position source, in order: the first row in use, then the first row with state05
				// 2, otherwise 0, 0, 0.
				bool getUse = false;
				for (int i = 0, l = itemList.Count; i < l; i++) {
					if (itemList[i] == null) continue;
					
					if (itemList[i].use_flag == 0) {
						saveData.Add("x");
						saveData.Add(itemList[i].state01.ToString ());
						saveData.Add("y");
						saveData.Add(itemList[i].state02.ToString ());
						saveData.Add("f");
						saveData.Add(itemList[i].state05.ToString ());
						getUse = true;
						break;
					}
				}
				
				if (!getUse) {
					for (int i = 0, l = itemList.Count; i < l; i++) {
						if (itemList[i] == null) continue;
						
						if (itemList[i].state05 == 2) {
							saveData.Add("x");
							saveData.Add(itemList[i].state01.ToString ());
							saveData.Add("y");
							saveData.Add(itemList[i].state02.ToString ());
							saveData.Add("f");
							saveData.Add(itemList[i].state05.ToString ());
							getUse = true;
							break;
						}
					}
					if (!getUse) {
						saveData.Add("x");
						saveData.Add("0");
						saveData.Add("y");
						saveData.Add("0");
						saveData.Add("f");
						saveData.Add("0");
					}
				}
			}
			
			for (int i = 0; i < itemDataNum; i++) {
				itemUseFlag[i] = "-1";
			}
			
			for (int i = 0, l = itemDataNum; i < l; i++) {
				for (int j = 0, k = itemList.Count; j < k; j++) {
					if (itemList[j] == null) continue;
					
					if (itemList[j].item_id == i + 1 && itemList[j].state03 == 0) {
						itemUseFlag[i] = (itemList[j].use_flag + 1).ToString();
						break;
					}
				}
				
				// The key is the shop's post prefix + item number + "_1". For example, prefix P
				// gives P1_1, P2_1 and so on.
				saveData.Add(itemPost + (i + 1) + "_1");
				saveData.Add(itemUseFlag[i]);
			}
			
			JsonOperation jo = JsonManager.Create(url, SaveCatStatusFinish, SaveCatStatusFailure,
		                                       null, saveData.ToArray ());
			jo.Start();
			
		}
		
	}
	
	private void UpdateItemStatusJoin(ORMAccess.CategoryType categoryType, string url, bool posUpdate)
	{
		List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
		
		if (itemList != null && itemList.Count > 0) {
			BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)((int)BuyDiamondWindow.Category.Cat + (int)categoryType - 1);
			string itemPost = BuyDiamondWindow.GetItemPost(category);
			
			string data = string.Empty;
			
			List<string> saveData = new List<string>();
			saveData.Add ("device_id");
			saveData.Add (Global.deviceId);
			saveData.Add(itemPost);
			
			for (int i = 0, l = itemList.Count; i < l; i++) {
				if (itemList[i] == null) continue;
				
				// Only identity-0 rows are sent, each as id_useflag+1_x_y_f, joined by '&'. With
				// no such rows, an empty value is still sent.
				if (itemList[i].state03 == 0) {
					data += itemList[i].item_id + "_" + (itemList[i].use_flag + 1) + "_" + itemList[i].state01.ToString ()  + "_" + itemList[i].state02.ToString ()  + "_" + itemList[i].state05.ToString () + "&";
				}
			}
			
			if (!string.IsNullOrEmpty (data)) {
				data = data.TrimEnd ('&');
			}
			saveData.Add(data);
			
			JsonOperation jo = JsonManager.Create(url, SaveCatStatusFinish, SaveCatStatusFailure,
			                                      null, saveData.ToArray ());
			jo.Start();
			
		}
		
	}
	
	// CMソフト

	// データ通信スルーチェック用
	public AdList adList;

	// CMソフト広告初期化
	private void InitAdvertisement()
	{
		// The reply fills adList. It stays null until a success arrives, and a failure leaves it
		// null.
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/loadAdStatus", LoadAdvertisementFlagSuccess, LoadAdvertisementFlagFailure,
		                                   null,
		                                   "device_id", Global.deviceId,
		                                   "country_code", Global.country);
		jo.Start();
	}
	
	// 広告表示フラグのロード
	private void LoadAdvertisementFlagSuccess(JsonOperation jo)
	{
		adList = jo.GetJson<AdList>();
	}
	
	// 広告リスト通信用
	public AdList.Ad GetAdFlag(int id)
	{
		// Linear search by id. Returns null when nothing has loaded yet or no entry matches.
		if (adList != null) {
			for (int i = 0; i < adList.adList.Length; i++) {
				if (adList.adList[i].id == id) {
					return adList.adList[i];
				}
			}
		}
		return null;
	}
	
	// 広告表示フラグのロード失敗
	private void LoadAdvertisementFlagFailure(JsonOperation jo)
	{
	}
	
	// 戻るボタンの中間ボタン
	private void AndroidBackButtonNeutral()
	{
		// Opens the URL stored in backButtonNeutralUrl.
		Application.OpenURL(backButtonNeutralUrl);
	}
		


	// 初回起動処理
	private void InitFirstLogin()
	{
		// 放置時間の動物たちに会いに来てくれましたを初期化
		NoLifeWindow.NoLifeFlag = false;
	}

	/// <summary>
	/// Whole seconds of realtimeSinceStartup at login or resume. SaveUserLogin subtracts it to get
	/// the seconds played in the session.
	/// </summary>
	public int startTime { get; private set; }

	// ログイン時
	private void InitUserLogin()
	{
		// Counted once per launch, not per resume. The dialogs' intervalVolume modulus reads this
		// count.
		SaveData.instance.data.loginTotal += 1;
		startTime = (int)Time.realtimeSinceStartup;
	}

	// ログアウト時
	private void SaveUserLogin()
	{
		// プレイ時間
		SaveData.instance.data.playTime = SaveData.instance.data.playTime + (int)Time.realtimeSinceStartup - startTime;
		// The logout time is stored only once InitChancePoint has run. Playtime grows by the
		// session's seconds, for example a start of 100 and a realtime of 460 add 360.
		if (initChancePoint) {
			SaveData.instance.data.logoutTime = DateTime.Now.Ticks;
		}
		SaveData.instance.SaveCouplingCat();	//　発情処理
		SaveData.instance.SaveSkillCoolTimeCat();	// スキルクールタイム
		SaveData.instance.SaveFeelingTimeCat();		// 気持ち伝えるクールタイム
		SaveData.instance.Save();


		// Uploads the session seconds and the stroke and eat counters. The counters are zeroed
		// right after the request starts, not when its reply arrives.
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserLogin", SaveUserLoginSuccess, SaveUserLoginFailure,
		                                      null,
		                                      "device_id", Global.deviceId,
		                                      "total_playtime", ((int)Time.realtimeSinceStartup - startTime).ToString(),
		                                      "user_value01", SaveData.instance.loginStrokeNum.ToString(),
		                                      "user_value02", SaveData.instance.loginEatNum.ToString(),
		                                      "app_ver", "1");
		
		jo.Start();

		// リセット
		SaveData.instance.loginStrokeNum = 0;
		SaveData.instance.loginEatNum = 0;
	}

	// ログイン情報送信成功
	private void SaveUserLoginSuccess(JsonOperation jo)
	{

	}

	// ログイン情報送信失敗
	private void SaveUserLoginFailure(JsonOperation jo)
	{
	}

	// お知らせ後に再度オープンするまでの期間(日)
	public static int NewsLaterDay
	{
		// 0 when the key is not set.
		get {
			return PlayerPrefs.GetInt(NewsLaterDayKey, 0);
		}
		set {
			PlayerPrefs.SetInt(NewsLaterDayKey, value);
		}
	}

	// 開封Dialogの初期化処理
	private void InitInformationDailog()
	{
		// Must run before the first dialog is shown, because later layouts restore these positions
		// and heights.
		positivePos = informationDialogPositiveObject.transform.localPosition;
		negativePos = informationDialogNegativeObject.transform.localPosition;
		if (informationBackground != null) {
			informationBackgroundHeight = informationBackground.height;
		}
		if (informationFrame != null) {
			informationFrameHeight = informationFrame.height;
		}
	}

	// 開封取得と、Dialog表示
	public void OpenInformationDialog(int dispType) {
		// Each disp type is requested at most once per process. The flag is set before the
		// request, so a failed request is not retried.
		Debug.Log ("OpenInformationDialog");
		if (incentiveMessageEndFlags[dispType] == true) return;
		incentiveMessageEndFlags[dispType] = true;

		incentiveDispType = dispType;
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/loadIncentiveFlgResource", LoadIncentiveFlagSuccess, LoadIncentiveFlagFailure,
				null,
	            "device_id", Global.deviceId,
	            "country_code", Global.country.ToLower (),
		        "disp_type", incentiveDispType.ToString ());
		
		jo.Start();
	}

	/// <summary>
	/// One flag per IncentiveParamsType value below Max.
	/// </summary>
	bool[] incentiveMessageEndFlags = new bool[(int)IncentiveParamsType.Max];
	
	// Dialog表示のタイマー更新
	private void UpdateInformationDialog()
	{
		// Opens the dialog once, when the countdown crosses zero.
		if (dialogOpenTimer > 0) {
			dialogOpenTimer -= Time.deltaTime;
			if (dialogOpenTimer <= 0) {
				informationDialog.Open();
			}
		}
	}

	// ロード成功
	private void LoadIncentiveFlagSuccess(JsonOperation jo)
	{
		// Shows the first active entry that passes every gate. A rejected version or news entry
		// ends the handler and requests the next dialog in the chain, while a rejected entry of
		// any other type moves on to the next entry.
		Debug.Log ("LoadIncentiveFlagSuccess");
		incentiveFlag = jo.GetJson<IncentiveFlag>();
		// 開封条件がが一つでなければ処理終了
		if (incentiveFlag == null || incentiveFlag.incentive_list == null || incentiveFlag.incentive_list.Length <= 0) {
			// Empty reply: moves straight to the next dialog in the chain.
			CheckLatestVersion(incentiveDispType == (int)IncentiveParamsType.TitleVerCheck, incentiveDispType == (int)IncentiveParamsType.TitleNews);

			return;
		}

		IncentiveFlag.Attribute attribute = null;
		IncentiveFlag.Attribute attributeToUse = null;
		attributeIndex = -1;

		// 複数ある開封を回す
		for (int i = 0; i < incentiveFlag.incentive_list.Length; i++) {
			attribute = null;

			// Inactive entries are skipped without changing the UI.
			if (incentiveFlag.incentive_list[i].activeFlg == 1) {
				attribute = incentiveFlag.incentive_list[i];
				
				bool verCheck = attribute.dispType == (int)IncentiveParamsType.TitleVerCheck;
				bool newsCheck = attribute.dispType == (int)IncentiveParamsType.TitleNews;

				// お知らせならば非表示チェックを表示
				if (informationCheckObject != null) {
					// The checkbox and close object appear only for news entries. The layout below
					// is resized to match.
					informationCheckObject.SetActive(newsCheck);
					if (informationDialogCloseObject != null) {
						informationDialogCloseObject.SetActive(newsCheck);
					}

					if (newsCheck) {
						// 非表示チェックUIの表示
						if (informationCheckSprite != null) {
							informationCheckSprite.alpha = 0;
						}
						if (informationCheckLabel != null) {
							informationCheckLabel.text = Japanese(false) ? "" + NewsLaterDayDefault + "日間非表示" : "Hide for " + NewsLaterDayDefault + " days.";
						}
						if (informationBackground != null) {
							informationBackground.SetDimensions(informationBackground.width, 275);
						}
						if (informationFrame != null) {
							informationFrame.SetDimensions(informationFrame.width, 128);
						}

						// While NewsLaterDay is above zero, news is suppressed and the chain moves
						// on to the rate dialog.
						if (NewsLaterDay > 0) {
							if (CheckLatestVersion(verCheck, newsCheck) == true) {
								continue;
							} else {
								return;
							}
						}
					} else {
						if (informationBackground != null) {
							informationBackground.SetDimensions(informationBackground.width, informationBackgroundHeight);
						}
						if (informationFrame != null) {
							informationFrame.SetDimensions(informationFrame.width, informationFrameHeight);
						}
					}
				}

				// 開封出現回数指定があれば処理
				if (attribute.intervalVolume > 0 && SaveData.instance.data.loginTotal % attribute.intervalVolume != 0) {
					// Shown only on logins that are a multiple of intervalVolume. For example, 3
					// shows it on logins 3, 6 and 9.
					if (CheckLatestVersion(verCheck, newsCheck) == true) {
						continue;
					} else {
						return;
					}
				}

				// 表示一回のみならば処理
				if (attribute.isOneTimeOnly == -1) {
					// One-time entries already answered, with either yes or no, are not shown
					// again.
					if (SaveData.instance.GetDialogOkIdList(attribute.id)) {
						if (CheckLatestVersion(verCheck, newsCheck) == true) {
							continue;
						} else {
							return;
						}
					}
					if (SaveData.instance.GetDialogNoIdList(attribute.id)) {
						if (CheckLatestVersion(verCheck, newsCheck) == true) {
							continue;
						} else {
							return;
						}
					}
				}
				
				// 開封開始閾値判定(数を比較)
				if (!verCheck && !newsCheck) {
					// incentiveParam holds one decimal digit per entry id, at position id - 1. For
					// example, id 3 gives a border of 100, and an incentiveParam of 120 gives 120
					// / 100 = 1, a digit of 1, so the entry is skipped.
					int incentiveDate = SaveData.instance.data.incentiveParam;
					int idParam = (attribute.id - 1);
					int borderParam = 1;
					if (attribute.isOneTimeOnly == -1 && idParam >= 0) {
						// idの桁を閾値にする
						for (int j = 0; j < idParam; j++) {
							borderParam *= 10;
						}
						
						// 閾値を超えてた場合
						if (incentiveDate >= borderParam) {
							// 閾値以下の部分を取り出す
							incentiveDate = incentiveDate / borderParam;
							//百の位後部取り出す
							if (incentiveDate % 10 == 1) {
								if (CheckLatestVersion(verCheck, newsCheck) == true) {
									continue;
								} else {
									return;
								}
							}
						}
					}
				}

				if (verCheck) {
					// Version entries are shown only when intervalType is above 67.
					if (67 >= attribute.intervalType) {
						if (CheckLatestVersion(verCheck, newsCheck) == true) {
							continue;
						} else {
							return;
						}
					} else {
						// Chooses which positive-button handler is active: the version-check
						// handler for version entries, the normal one for all others.
						positiveMessage.onClickFlag = false;
						positiveMessageVerCheck.onClickFlag = true;
					}
				} else if (newsCheck) {
					if (67 >= attribute.intervalType) {
						if (CheckLatestVersion(verCheck, newsCheck) == true) {
							continue;
						} else {
							return;
						}
					} else {
						positiveMessage.onClickFlag = true;
						positiveMessageVerCheck.onClickFlag = false;
					}
				} else if (attribute.dispType == (int)IncentiveParamsType.TrainingLevelUp) {
					// Shown only once the training level is above intervalType.
					if (attribute.intervalType >= TrainingLevelManager.ChangeLevelNum()) {
						if (CheckLatestVersion(verCheck, newsCheck) == true) {
							continue;
						} else {
							return;
						}
					} else {
						positiveMessage.onClickFlag = true;
						positiveMessageVerCheck.onClickFlag = false;
					}
				} else {	// StageStartRateかStageResultRate
					// intervalType(クリアしたステージ数以上の数値であれば表示しない)
					if (attribute.intervalType >= SaveData.instance.data.stageStars.Count) {
						// Shown only when the number of cleared stages is above intervalType. For
						// example, intervalType 10 needs 11 stages.
						if (CheckLatestVersion(verCheck, newsCheck) == true) {
							continue;
						} else {
							return;
						}
					} else {
						positiveMessage.onClickFlag = true;
						positiveMessageVerCheck.onClickFlag = false;
					}
				}

				attributeToUse = attribute;
				attributeIndex = i;
				break;
			}
		}

		// No entry passed, so no dialog is shown.
		if (attributeToUse == null || attributeIndex < 0) return;

		// Dialog表示
		informationDialogTitle.text = attributeToUse.title;
		informationDialog.text = attributeToUse.message;
		// Restores the captured positions before any single-button centering below.
		informationDialogPositiveObject.transform.localPosition = positivePos;
		informationDialogNegativeObject.transform.localPosition = negativePos;
		
		// The positive button is hidden when it has no text or when textCode is 2, and the
		// negative button is then centered. The negative side below mirrors this with textCode 1.
		if (string.IsNullOrEmpty(attributeToUse.textOk) || attributeToUse.textCode == 2) {
			informationDialogPositiveObject.SetActive(false);
			Vector3 pos = informationDialogNegativeObject.transform.localPosition;
			pos.x = 0;
			informationDialogNegativeObject.transform.localPosition = pos;
		} else {
			informationDialogPositiveObject.SetActive(true);
			informationDialogPositiveLabel.text = attributeToUse.textOk;
		}
		
		if (string.IsNullOrEmpty(attributeToUse.textNg) || attributeToUse.textCode == 1) {
			informationDialogNegativeObject.SetActive(false);
			Vector3 pos = informationDialogPositiveObject.transform.localPosition;
			pos.x = 0;
			informationDialogPositiveObject.transform.localPosition = pos;
		} else {
			informationDialogNegativeObject.SetActive(true);
			informationDialogNegativeLabel.text = attributeToUse.textNg;
		}

		// With the close object active, as it is for news, both buttons are hidden.
		if (informationDialogCloseObject.activeSelf) {
			informationDialogPositiveObject.SetActive(false);
			informationDialogNegativeObject.SetActive(false);
		}

		// Opens only if at least one button qualifies by text and textCode, even when the close
		// object has just hidden both.
		if ((!string.IsNullOrEmpty(attributeToUse.textOk) && attributeToUse.textCode != 2) ||
			(!string.IsNullOrEmpty(attributeToUse.textNg) && attributeToUse.textCode != 1)) {
			informationDialog.Open();
		}
	}
	
	private void LoadIncentiveFlagFailure(JsonOperation jo) {
		// Only logs, so the dialog chain ends here for this request.
		Debug.Log ("LoadIncentiveFlagFailure");
		jo.DebugLog();
	}

	/// <summary>
	/// Returns true to let the caller keep scanning. Version and news entries instead request the
	/// next dialog (version to news, news to rate) and return false. Because OpenInformationDialog
	/// allows each type only once, the chain cannot loop.
	/// </summary>
	private bool CheckLatestVersion(bool verCheck, bool newsCheck)
	{
		// バージョンの更新情報
		if (verCheck) {
			OpenInformationDialog((int)IncentiveParamsType.TitleNews);
			return false;
		} else if (newsCheck) {	// お知らせの情報
			OpenInformationDialog((int)IncentiveParamsType.TitleRate);
			return false;
		}
		return true;
	}

	// お知らせを非表示にしておく
	private bool newsLater = false;
	private void CheckNewsLater()
	{
		// Toggles the hide-news choice and shows it through the check sprite's alpha.
		newsLater = !newsLater;
		if (informationCheckSprite != null) {
			informationCheckSprite.alpha = newsLater ? 1 : 0;
		}
	}
	
	// newsの場合記憶しておく
	private void SetNewsLater(int dispType)
	{
		if (dispType == (int)IncentiveParamsType.TitleNews) {
			if (newsLater) {
				// Stored only for news dialogs when the box is checked. LoadIncentiveFlagSuccess
				// then suppresses news while the value stays above zero.
				NewsLaterDay = 4;
			}
		}
		
	}
	
	// はいを押した
	private void InformationDialogPositive()
	{
		// Records the answer for one-time entries, sets the entry's digit, grants the reward,
		// opens the entry's URL and stores the news choice.
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];
		
		if (attribute.isOneTimeOnly == -1) {
			SaveData.instance.SaveDialogOkIdList(attribute.id, true);
		}

		int incentiveDate = SaveData.instance.data.incentiveParam;
		int idParam = (attribute.id - 1);
		int borderParam = 1;
		// Sets the entry's digit only when it is 0. For example, incentiveParam 20 with id 3 is
		// below the 100 border, so 100 is added to give 120.
		if (idParam >= 0) {
			for (int i = 0; i < idParam; i++) {
				borderParam *= 10;
			}
			
			// 閾値を超えてた場合
			if (incentiveDate >= borderParam) {
				// 閾値以下の部分を取り出す
				incentiveDate = incentiveDate / borderParam;
				
				//百の位後部取り出す
				if (incentiveDate % 10 == 0) {
					SaveData.instance.data.incentiveParam += borderParam;
				}
			} else {
				SaveData.instance.data.incentiveParam += borderParam;
			}
		}
		
		// 報酬の付与
		switch (attribute.incentiveType) {
		// Reward kinds: 1 continue, 2 hammer, 3 chance points and 21 diamonds. Any other type
		// grants nothing.
		case 1: // コンティニュー
			SaveData.instance.data.continuePoint += attribute.incentiveVolume;
			break;
		case 2: // ハンマー
			SaveData.instance.data.hammerPoint += attribute.incentiveVolume;
			break;
		case 3: // チャンスポイント
			SaveData.instance.data.chancePoint += attribute.incentiveVolume;
			break;
		case 21: // ダイアモンド
			SaveData.instance.data.diamondPoint += attribute.incentiveVolume;
			break;
		}
		
		// Opens the entry's URL on every positive answer.
		Application.OpenURL(attribute.url);
		
		SetNewsLater(attribute.dispType);
	}

	// といいえ中間ボタンを押された
	private void InformationDialogNeutral()
	{
	}

	// いいえを押された
	private void InformationDialogNegative()
	{
		// Records a no only for one-time entries, then stores the news choice like the positive
		// path.
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];
		
		if (attribute.isOneTimeOnly == -1) {
			SaveData.instance.SaveDialogNoIdList (attribute.id);
		}
		
		SetNewsLater(attribute.dispType);
	}

	// 通知をセットする
	private void SetNotification()
	{
		// Parameters holds pairs, Japanese at the even index and English at the next. The chance
		// notification fires after the remaining full intervals plus the current timer. For
		// example, cap 5, 2 points and a timer of 600 give (5 - 2 - 1) × 1800 + 600 = 4200
		// seconds, or 4,200,000 ms.
		if (Parameters == null && Parameters.Length <= 0) return;
		Cross.Android.Notification.Parameter param = Parameters[0];
		if (!instance.GetLanguageIsJapanese(false) && Parameters.Length >= 1) {
			param = Parameters[1];
		}
		if (param != null && !SaveData.instance.data.notificationFlag
		    && SaveData.instance.data.chancePoint < (5 + SaveData.instance.data.addChance)) {
			float timer = (5f + SaveData.instance.data.addChance - SaveData.instance.data.chancePoint - 1f) * 1800f;
			timer += SaveData.instance.data.addChanceTimer;
			long timerMill = (long)(timer * 1000);
			Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, timerMill);
		}

		/* 短時間プレイ用通知 */
		if (Parameters.Length <= 2) return;
		param = Parameters[2];
		if (!instance.GetLanguageIsJapanese(false) && Parameters.Length >= 3) {
			param = Parameters[3];
		}
		// The short-play and medium-play reminders need pushNotificationFlag, while the chance
		// reminder above needs notificationFlag to be false.
		if (param != null && SaveData.instance.data.pushNotificationFlag) {
			Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, param.when, param.time);
		}

		/* 中時間プレイ用通知 */
		if (Parameters.Length <= 4) return;
		param = Parameters[4];
		if (!instance.GetLanguageIsJapanese(false) && Parameters.Length >= 5) {
			param = Parameters[5];
		}
		if (param != null && SaveData.instance.data.pushNotificationFlag) {
			Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, param.when, param.time);
		}

		/* アニマル案内用 */
		if (Parameters.Length <= 6) return;
		param = Parameters[6];
		if (!instance.GetLanguageIsJapanese(false) && Parameters.Length >= 7) {
			param = Parameters[7];
		}
		if (param != null && SaveData.instance.data.babyNotificationFlag) {
			// Scheduled only when the remaining coupling time is positive.
			long timerMill = (long)(SaveData.instance.CalcCouplingRestTime() * 1000f);
			if (timerMill > 0) {
				Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, timerMill);
			}
		}
	
		/* トレーニングスタミナ案内 */
		if (Parameters.Length <= 8) return;
		param = Parameters[8];
		if (!instance.GetLanguageIsJapanese(false) && Parameters.Length >= 9) {
			param = Parameters[9];
		}
		// The delay is the missing stamina times StaminaTime seconds, read from the entry for the
		// current training level.
		if (param != null && !SaveData.instance.data.trainingNotificationFlag
		    && SaveData.instance.TrainingStamina < SaveData.instance.trainingList[TrainingLevelManager.ChangeLevelNum() - 1].stamina) {
			float timer = (SaveData.instance.trainingList[TrainingLevelManager.ChangeLevelNum() - 1].stamina - SaveData.instance.TrainingStamina);
			timer *= SaveData.StaminaTime;
			long timerMill = (long)(timer * 1000);
			Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, timerMill);
		}
	}
	
	// 通知のキャンセル
	private void InitNotification()
	{
		// キャンセル
		Cross.Android.Notification.CancelNotificationAll();
		// Cancels every scheduled id from 0 to Parameters.Length - 1. That range covers the ids 0
		// to 4 used by the entries.
		for (int i = 0, l = Parameters.Length; i < l; i++) {
			Cross.Android.Notification.CancelNotificationSchedule(i);
		}
	}

	// Twitterへ
	private void OpenTwitter()
	{
	}

	// 言語設定
	public static readonly string settingLanguageKey = "Setting_Language_Key";
	public static readonly string settingButtonLanguageKey = "Setting_Language_Button_Key";
	public static readonly int languageJapanese = 0;
	public static readonly int languageEnglish = 1;
	public static readonly int languageChinese = 2;
	public static readonly int languageTaiwan = 3;

	private void InitPlayerPrefs()
	{
		// Defaults both language keys to Japanese when Global.country is "JP" and to English
		// otherwise. Keys that already exist are left alone.
		if (!PlayerPrefs.HasKey(settingLanguageKey)) {
			if (Global.country == "JP") {
				PlayerPrefs.SetInt(settingLanguageKey, languageJapanese);	
			} else {
				PlayerPrefs.SetInt(settingLanguageKey, languageEnglish);
			}
		}
		if (!PlayerPrefs.HasKey(settingButtonLanguageKey)) {
			if (Global.country == "JP") {
				PlayerPrefs.SetInt(settingButtonLanguageKey, languageJapanese);	
			} else {
				PlayerPrefs.SetInt(settingButtonLanguageKey, languageEnglish);
			}
		}
	}

	#region 言語リソース

	public void AllSpriteTranslationInit()
	{
		InitPlayerPrefs();
		// Text sprites and button sprites are switched separately, each by its own saved language.
		if (PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese) {
			AllSpriteTranslationJapanese(false);
		} else {
			AllSpriteTranslationEnglish(false);
		}
		if (PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese) {
			AllSpriteTranslationJapanese(true);
		} else {
			AllSpriteTranslationEnglish(true);
		}
	}
	
	public void AllSpriteTranslationJapanese(bool buttonFlag)
	{
		InitPlayerPrefs();
		CheckAndChangeSpriteTable(languageJapanese, buttonFlag);
	}
	
	public void AllSpriteTranslationEnglish(bool buttonFlag)
	{
		InitPlayerPrefs();
		CheckAndChangeSpriteTable(languageEnglish, buttonFlag);
	}

	private void CheckAndChangeSpriteTable(int language, bool buttonFlag)
	{
		// 選んだ言語を次回の起動にも残す
		PlayerPrefs.SetInt(buttonFlag ? settingButtonLanguageKey : settingLanguageKey, language);
		// FindObjectsOfTypeAll also returns inactive sprites, so hidden UI is switched too.
		UISprite[] spriteList = Resources.FindObjectsOfTypeAll(typeof(UISprite)) as UISprite[];
		if (spriteList == null || spriteList.Length <= 0) {
			return;
		}

		if (buttonFlag == true) {
			ChangeSprite(spriteList, spriteButtonTable, language);
		} else {
			ChangeSprite(spriteList, spriteTable, language);
		}
	}

	/// <summary>
	/// Row index equals the language constant: row 0 holds Japanese names and row 1 English names,
	/// paired by column.
	/// </summary>
	private string[,] spriteTable =
		new string[2, 3] {
				{"logo_30_jp","tx_level_up_jp","tx_welcome_jp"},
				{"logo_30","tx_level_up","tx_welcome"}
	};

	/// <summary>
	/// Button sprites, paired by column the same way. A repeated pair is harmless because the
	/// lookup stops at the first match.
	/// </summary>
	private string[,] spriteButtonTable =
		new string[2, 47] {
			{"achieve_jp","event_jp","event_explanation_jp","event_present_jp","event_ranking_jp","go_home_jp","go_out_jp","logo_1_jp","logo_2_jp","logo_3_jp","logo_4_jp","logo_13_jp","logo_14_jp","logo_15_jp","logo_20_jp","logo_24_jp","logo_28_jp","logo_29_jp","logo_32_jp","logo_33_jp","logo_34_jp","logo_36_jp","logo_37_jp","logo_40_jp","logo_41_jp","menu_jp","shop_jp","achieve_jp","bt_t_start_jp","goods_shop_jp","start_jp","gacha_jp","dress_up_jp","invitation_jp","cage_jp","playground_jp","bt_visit_jp","dog_ranking_jp","h_collection_jp","menu_icon_achieve_jp","menu_icon_cat_choice_jp","menu_icon_cat_limit_jp","menu_icon_coupling_jp","menu_icon_help_jp","trainig_ranking_jp","event_f_badge_jp","event_specal_jp"},
			{"achieve","event","event_explanation","event_present","event_ranking","go_home","go_out","logo_1","logo_2","logo_3","logo_4","logo_13","logo_14","logo_15","logo_20","logo_24","logo_28","logo_29","logo_32","logo_33","logo_34","logo_36","logo_37","logo_40","logo_41","menu","shop","achieve","bt_t_start","goods_shop","start","gacha","dress_up","invitation","cage","playground","bt_visit","dog_ranking","h_collection","menu_icon_achieve","menu_icon_cat_choice","menu_icon_cat_limit","menu_icon_coupling","menu_icon_help","trainig_ranking","event_f_badge","event_specal"}
	};

	private void ChangeSprite(UISprite[] spriteList, string[,] table, int language)
	{
		if (spriteList == null || spriteList.Length <= 0) {
			return;
		}

		int secondLanguage;
		// Only sprites that currently show the other language's name are renamed. For example,
		// switching to English turns "logo_1_jp" into "logo_1". Sprites whose names are in neither
		// row are unchanged.
		if (language == languageEnglish) {
			secondLanguage = languageJapanese;
		} else {
			secondLanguage = languageEnglish;
		}

		for (int spriteIndex = 0; spriteIndex < spriteList.Length; spriteIndex++) {
			if (spriteList[spriteIndex] == null) {
				continue;
			}
			for (int nameIndex = 0; nameIndex < table.GetLength(1); nameIndex++) {
				if (spriteList[spriteIndex].spriteName == table[secondLanguage, nameIndex]) {
					spriteList[spriteIndex].spriteName = table[language, nameIndex];
					break;
				}
			}
		}
	}

	/// <summary>
	/// A missing key reads as 0, which equals languageJapanese, so an unset language counts as
	/// Japanese.
	/// </summary>
	public bool GetLanguageIsJapanese(bool buttonCheckFlag = false)
	{
		if (buttonCheckFlag == true) {
			return PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese ? true : false;
		} else {
			return PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese ? true : false;
		}
	}
	#endregion

	#region Facebookラベルの言語設定
	
	// FacebookボタンのLabelを決定して返す

	// Facebookボタンに表示するテキスト
	public string GetFacebookButtonLabel() {

		// Follows the button language, not the text language.
		if (GetLanguageIsJapanese(true)) {
			return "友達招待";
		}
		return "Invitation";
	}
	#endregion
	
	#region Tweetラベルの言語設定
	// TweetボタンのLabelを決定して返す

	// Tweetボタンに表示するテキスト
	public string GetTweetButtonLabel() {
		
		if (GetLanguageIsJapanese(true)) {
			return "つぶやく";
		}
		
		return "Tweet";
	}
	#endregion

	/// <summary>
	/// Static form of GetLanguageIsJapanese for callers that have no instance.
	/// </summary>
	public static bool Japanese(bool buttonCheckFlag = false) {
		if (buttonCheckFlag == true) return PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese ? true : false;
		return PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese ? true : false;
	}

	// ロックタイマー
	private void InitStagePlayLockTimer()
	{
	}

	// ロックタイマーの更新
	private void UpdateStagePlayLockTimer()
	{
	}

	// ゲームを終了
	public void Finish()
	{
		// Same save, notify and quit path as ApplicationQuit.
		ApplicationQuit();
	}
	
	#region TapJoy　タップオン(ポイントゲット)
	// ポイントゲット画面を表示する
	public void OpenTapJoyMessage(int tapPoints)
	{
		// The title language follows the text-language setting, and the label shows the amount as
		// "x" followed by the points.
		tapJoyMessageObject.SetActive(true);
		tapJoyMessageWindowTitle.text = !GetLanguageIsJapanese(false)
			? "You got Nuts!"
			: "どんぐりをゲットしました！";
		tapJoyMessageWindow.text = "x" + tapPoints;
		tapJoyMessageWindow.openFlag = true;
	}
	
	// ポイントゲット画面を終了する
	public void FinishTapJoyMessage()
	{
		tapJoyMessageObject.SetActive(false);
	}
	#endregion

	// インストールリファラーの処理
	private void InitReferrerAd()
	{
		// A type stored earlier is used at once. Otherwise the handler waits for the save event,
		// and the -= before += keeps repeated calls from subscribing twice.
		int type = Cross.Android.InstallReferrer.LoadType();
		if (type != -1) {
			LoadAdReffereType(type);
			return;
		}

		Cross.Android.InstallReferrer.SaveEvent -= LoadAdReffereType;
		Cross.Android.InstallReferrer.SaveEvent += LoadAdReffereType;
	}

	private void LoadAdReffereType(int referrerType)
	{
		// The request sends only the device id. The success handler compares the returned list
		// with the locally stored referrer type.
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/referrer/loadAdReferrerType", LoadAdReffereTypeSuccess, LoadAdReffereTypeFailure,
				null,
				"device_id", Global.deviceId);
		jo.Start();
	}

	// 成功
	private void LoadAdReffereTypeSuccess(JsonOperation jo)
	{
		// Unsubscribes and clears the stored type before checking the reply, so a referrer is
		// handled at most once, even when the reply is empty.
		AdReferrerType adReferrerType = jo.GetJson<AdReferrerType>();
		Cross.Android.InstallReferrer.SaveEvent -= LoadAdReffereType;
		Cross.Android.InstallReferrer.ResetType();
		if (adReferrerType == null || adReferrerType.referrerTypeList == null || adReferrerType.referrerTypeList.Length <= 0) {
			return;
		}

		for (int i = 0, l = adReferrerType.referrerTypeList.Length; i < l; i++) {
			if (Cross.Android.InstallReferrer.ReferrerType == adReferrerType.referrerTypeList[i].referrerType) {
				adReferrerFlag = true;
				referrerInterstitial.gameObject.SetActive(true);
				// 起動だから、はじめてのScene判定できないからInitできないかも
				referrerInterstitial.Play(result => {
					if (result) {
						// Set only when the interstitial reports success. A false result clears
						// both flags through ReferrerInterstitialResult.
						backbuttonAdFlag = true;
					}

					ReferrerInterstitialResult(result);
				});
				break;
			}
		}
	}
	
	public Cross.Android.Ad.AdController referrerInterstitial;
	public bool adReferrerFlag;
	public bool backbuttonAdFlag;

	public void ReferrerInterstitialResult(bool result)
	{
		// A failed interstitial clears both referrer ad flags.
		if (!result) {
			adReferrerFlag = false;
			backbuttonAdFlag = false;
		}
	}

	// 失敗
	private void LoadAdReffereTypeFailure(JsonOperation jo)
	{
	}

	// クーポン回収画面が戻るボタンで出なくなるバグ対応のための表示フィルター禁止
	public bool DisplayFillter {
		// Showing the filter starts a timer, and UpdateDisplayFillter hides it again. Hiding stops
		// the timer.
		set {
			if (displayFillter == null) {
				return;
			}

			displayFillter.SetActive(value);
			if (value) {
				displayFillterTimer = DisplayFillterTime;
			} else {
				displayFillterTimer = 0;
			}
		}
	}
	[SerializeField]
	private GameObject displayFillter;
	/// <summary>
	/// Seconds the filter stays up after being shown.
	/// </summary>
	private const float DisplayFillterTime = 3f;
	private float displayFillterTimer;

	private void UpdateDisplayFillter()
	{
		// Hides the filter once the countdown crosses zero.
		if (displayFillterTimer > 0) {
			displayFillterTimer -= Time.deltaTime;
			if (displayFillterTimer <= 0) {
				DisplayFillter = false;
			}
		}
	}

	// スペシャル広告
	[SerializeField]
	private Cross.Android.Ad.AdController specialAd;

	/// <summary>
	/// Request flag set by PlaySpecialAd and consumed by UpdateSpecialAd once an ad is loaded.
	/// </summary>
	private bool specialAdPlay;

	private void InitSpecialAd()
	{
		// Loads the next ad, called after each show.
		if (specialAd != null) {
			specialAd.Load();
		}
	}

	public void PlaySpecialAd(AdSetting adSetting)
	{
		// 条件を満たしていない
		if (SaveData.instance.data.stageStars.Count < DiamondShop.AdDispStage - 1) {
			// Players with fewer than AdDispStage - 1 cleared stages get no special ad.
			return;
		}
		// Paying users get the purchase variant of the two screen-switching settings. Ad users
		// without a purchase get RewardInterstitial instead of the requested setting.
		specialAdPlay = true;
		specialAd.adSetting = adSetting;
		if (SaveData.instance.data.isPurchase != 0) {
			// 課金対応
			switch (adSetting) {
			case AdSetting.ScreenSwitchingInterstitical:
				specialAd.adSetting = AdSetting.PurchaseScreenSwitchingInterstitical;
				break;
			case AdSetting.PlaygroundSwitchingInterstitical:
				specialAd.adSetting = AdSetting.PurchasePlaygroundSwitchingInterstitical;
				break;
			}
		} else if (DiamondShop.AdUserCheck) {
			specialAd.adSetting = AdSetting.RewardInterstitial;
		}
	}
	
	public void PlaySpecialAd(int index)
	{
		// Maps the index onto AdSetting values starting at 15.
		PlaySpecialAd((AdSetting)(15 + index));
	}

	private void UpdateSpecialAd()
	{
		// Waits until an ad is loaded, then shows it once and reloads when it closes.
		if (!Cross.Android.Ad.AdManager.IsLoaded || specialAd == null || !specialAdPlay) {
			return;
		}
		
		specialAdPlay = false;
		specialAd.Show(r => {
			InitSpecialAd();
		});
	}

	/// <summary>
	/// One-shot flag. It also makes SaveUserStatus send the placed animal and bed ids instead of
	/// -1.
	/// </summary>
	public bool updateUserOuchiInfo;	// ランキング用情報を送信するか

	// ユーザーランキング情報を送信
	public void UpdateUserOuchiInfo()
	{
		// Clears the flag before sending, so each request uploads once.
		if (!updateUserOuchiInfo) {
			return;
		}		
		updateUserOuchiInfo = false;

		List<string> saveData = new List<string>();
		saveData.Add ("device_id");
		saveData.Add (Global.deviceId);
		
		string cats = string.Empty;
		// Sends placed animals as id_scale pairs and pads the list with "-1_-1" up to 15 pairs.
		// For example, animals (3, 0) and (7, 130) give "3_0_7_130" followed by 13 padding pairs.
		// More than 15 placed animals get no padding.
		int setLength = 15;

		SaveData.instance.LoadUserCat();
		for (int i = 0, l = SaveData.instance.tbl_user_catList.Count; i < l; i++) {
			if (SaveData.instance.tbl_user_catList[i] == null) continue;
			
			if (SaveData.instance.tbl_user_catList[i].use_flag == 0) {
				if (!string.IsNullOrEmpty(cats)) {
					cats += "_";
				}
				cats += SaveData.instance.tbl_user_catList[i].item_id + "_";
				cats += SaveData.instance.tbl_user_catList[i].state04;
				setLength--;
			}
		}

		for (int i = 0; i < setLength; i++) {
			if (!string.IsNullOrEmpty(cats)) {
				cats += "_";
			}
			cats += "-1_-1";
		}
		
		saveData.Add("cats");
		saveData.Add(cats);

		saveData.Add("bowl");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Bowl, true, 1));
		saveData.Add("curtain");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.BackGround, false, 1));
		saveData.Add("dangle");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Toy, true, 1));
		saveData.Add("floor");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Ground, false, 1));
		saveData.Add("food");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Food, false, 1));
		saveData.Add("house");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Bed, true, 1));
		saveData.Add("mat");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Hurdle, true, 1));
		saveData.Add("toy");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.BackGround, false, 1));
		saveData.Add("trimmer");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Pool, true, 1));
		saveData.Add("wall");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.BackGround, false, 1));
		saveData.Add("window");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Fence, false, 1));
		saveData.Add("decoration");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Decoration, true, 6));
		saveData.Add("slider");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Slide, true, 1));
		saveData.Add("wheel");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Wheel, true, 1));
		saveData.Add("swing");
		saveData.Add(GetUseFurnitureData(ORMAccess.CategoryType.Swing, true, 1));
		
		JsonOperation jo = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/friend/updateUserOuchiInfo", null, null,
		                                      null, saveData.ToArray ());
		jo.Start();
	}

	// 使われている家具の取得
	private string GetUseFurnitureData(ORMAccess.CategoryType category, bool posSave, int itemNum)
	{
		// Up to itemNum items in cage 1: the id and, when posSave is set, x and y, or -9999 twice
		// when state05 is 0. Padding fills the rest. For example, an empty Bowl with posSave gives
		// "-1_-9999_-9999".
		string data = string.Empty;

		List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(category, ORMAccess.UseFlagType.Cage1);
		for (int i = 0, l = itemList.Count; i < l; i++) {
			if (itemList[i] == null) continue;
			data = data + itemList[i].item_id;
			// 0ならばマイナス2ケタ座標
			if (posSave) {
				if (itemList[i].state05 == 0) {
					data += "_-9999";
					data += "_-9999";
				} else {
					data = data + "_" + itemList[i].state01;
					data = data + "_" + itemList[i].state02;
				}
			}
			data += "_";
			itemNum--;
			if (itemNum <= 0) break;
		}
		
		for (int i = 0; i < itemNum; i++) {
			data += "-1";
			if (posSave) {
				data += "_-9999_-9999";
			}
			data += "_";
		}
		
		// 末尾のアンダースコアを削除
		if (!string.IsNullOrEmpty(data)) {
			data = data.TrimEnd(new char[] {'_'});
		}
		
		return data;
	}

	#region Ads
	private void UpdateUnityAdsManager()
	{
		// Activates the ad components only while Unity Ads or the roulette bonus is active.
		if (!DiamondShop.UnityAdsActive && !RouletteManager.RouletteBonusFlag) return;
		SetUnityAdsManager();
	}

	public void SetUnityAdsManager()
	{
		// Turns on any assigned ad component that is inactive and leaves active ones as they are.
		if (unityAdsManager != null && !unityAdsManager.gameObject.activeSelf) unityAdsManager.gameObject.SetActive(true);
		if (adColonyManager != null && !adColonyManager.gameObject.activeSelf) adColonyManager.gameObject.SetActive(true);
		if (chartboostCustom != null && !chartboostCustom.gameObject.activeSelf) chartboostCustom.gameObject.SetActive(true);
	}
	#endregion

	private bool facebookInit = true;

	private void UpdateFirstUser()
	{
		// Runs once per process (FirstanimalsGetFlag), only for a new user in the Title scene,
		// only after the first default scene and only while no scene change is under way.
		if (!FirstUserFlag || FirstanimalsGetFlag || !DiamondShop.FirstDefaultSceneFlag
		    || Application.loadedLevelName != "Title" || TitleManager.SceneChangeFlag) return;
		SaveData.instance.data.cageStartFlag = true;
		if (!SaveData.instance.CheckHaveCat(1)) {
			// Grants animal 1 only when it is not already owned, and marks the cage as started
			// either way.
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, 1,
			                         1, 0, false);
		}
		FirstanimalsGetFlag = true;
	}

	/// <summary>
	/// When false, animals and furniture are neither merged from the server, wiped on overwrite nor
	/// uploaded.
	/// </summary>
	public bool catFlag = true;

	[SerializeField]
	private BannerAdCheck bannerAdCheck;

	/// <summary>
	/// Does nothing when no banner check is assigned.
	/// </summary>
	public void SetBannerAdCheck()
	{
		if (bannerAdCheck == null) return;
		bannerAdCheck.Set();
	}
}
