/*
 * Drives the stage editor screen. On start it loads any saved stage text into StageData's try slot
 * before building the grid, so StartCreate reads that saved layout. It also loads the move count
 * and five color counts from that stage. Each frame it mirrors the shared goal counters and the
 * entered values into labels. The stage is serialized into quoted text either by ExportStage,
 * after validation, or by End, without validation, and stored in StageData, PlayerPrefs and a
 * static field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ObveZa.MonoBehaviour.WWW.Json;

public class CreateStageModeManager : MonoBehaviour {
	/// <summary>
	/// The PlayerPrefs key under which the last exported stage text is stored and from which Start
	/// reloads it.
	/// </summary>
	public const string ReadCreateStageKey = "read_create_stage_key";

	public enum GameMode {
		Init = 0,
		Game,
		Clear,
		Result,
		GameOver,
		Miss,
		Stop,
		End,
	}

	static private bool firstClearFlag = false;
	public static GameMode gameMode = GameMode.Init;
	GameMode initMode = GameMode.Init;

	private List<Tbl_Stage> listStage;
	[SerializeField]
	private UILabel blockNumLabel;
	[SerializeField]
	private UILabel restTouchLabel;
	[SerializeField]
	private UIInput inputRestTouchLabel;
	[SerializeField]
	private MessageWindow inputRestTouchWindow;
	[SerializeField]
	private MessageWindow inputColorWindow;

	[SerializeField]
	private GameObject clearPanelNum;
	[SerializeField]
	private GameObject clearBlockNum;
	[SerializeField]
	private GameObject clearFlowerNum;
	[SerializeField]
	private UILabel clearPanelNumLabel;
	[SerializeField]
	private UILabel clearBlockNumLabel;
	[SerializeField]
	private UILabel clearFlowerNumLabel;

	[SerializeField]
	private UILabel clearColor1NumLabel;
	[SerializeField]
	private UILabel clearColor2NumLabel;
	[SerializeField]
	private UILabel clearColor3NumLabel;
	[SerializeField]
	private UILabel clearColor4NumLabel;
	[SerializeField]
	private UILabel clearColor5NumLabel;

	[SerializeField]
	private UIInput inputBlockNumLabel;


	private int selectColor = 1;
	private int deleteColor1;
	private int deleteColor2;
	private int deleteColor3;
	private int deleteColor4;
	private int deleteColor5;

	/** 残りタッチ回数 */
	public int restTouchTotal = 0;
	private float restTouchValue = 0f;
	/** 残り時間 */
	public float gametimer = 0f;

	/** クリア成功フラグ */
	public bool clearCondition;

	/** ブロックマネージャー */
	public CreateBlockManager blockManager;

	/** ゲームオーバーフラグ */
	private bool gameOver;


	public UILabel errorLabel;
	public MessageWindow errorWindow;
	public MessageWindow tryMessageWindow;

	private int objBlock = 0;


	static CreateStageModeManager() {
	}

	/// <summary>
	/// A usage report with category 1 is sent on every load of this screen.
	/// </summary>
	private void Awake () {
		if(BannerObject.bannerviewCount > 0) {
			BannerObject.bannerviewCount--;
			BannerObject.controller.Close();
		}
		gameMode = GameMode.Init;
		SendAction(true);
	}

	private void Start () {
		var readData = PlayerPrefs.GetString(ReadCreateStageKey, string.Empty);
		if(readData != string.Empty) {
			StageData.SetTryStageData(readData);
		}

		// This must follow SetTryStageData, because StartCreate reads the stage data.
		BlocksInstantiate();

		// int.Parse requires the stage fields to be plain integers, otherwise Start throws before
		// the color counts are read.
		restTouch = int.Parse(StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.TouchTotal));

		deleteColor1 = int.Parse(StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.ReleaseColor1));
		deleteColor2 = int.Parse(StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.ReleaseColor2));
		deleteColor3 = int.Parse(StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.ReleaseColor3));
		deleteColor4 = int.Parse(StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.ReleaseColor4));
		deleteColor5 = int.Parse(StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.ReleaseColor5));
	}

	private void BlocksInstantiate () {
		// The 11 rows give nine editable rows, because StartCreate skips the first and last rows.
		blockManager.numX = 9;
		blockManager.numY = 11;
		blockManager.StartCreate ();
	}

	private void Update () {
		// Each goal panel is hidden while its counter is zero or below.
		if(CreateBlock.clearPanelNum > 0) {
			clearPanelNum.SetActive(true);
			clearPanelNumLabel.text = "X" + CreateBlock.clearPanelNum.ToString();
		}else {
			clearPanelNum.SetActive(false);
		}

		if(CreateBlock.clearBlockNum > 0) {
			clearBlockNum.SetActive(true);
			clearBlockNumLabel.text = "X" + CreateBlock.clearBlockNum.ToString();
		}else {
			clearBlockNum.SetActive(false);
		}

		if(CreateBlock.clearFlowerNum > 0) {
			clearFlowerNum.SetActive(true);
			clearFlowerNumLabel.text = "X" + CreateBlock.clearFlowerNum.ToString();
		}else {
			clearFlowerNum.SetActive(false);
		}

		clearColor1NumLabel.text = "X" + deleteColor1.ToString();
		clearColor2NumLabel.text = "X" + deleteColor2.ToString();
		clearColor3NumLabel.text = "X" + deleteColor3.ToString();
		clearColor4NumLabel.text = "X" + deleteColor4.ToString();
		clearColor5NumLabel.text = "X" + deleteColor5.ToString();

		restTouchLabel.text = restTouch.ToString ();
	}

	public float restTouch {
		get {
			return restTouchValue;
		}
		set {
			restTouchValue = value;
		}
	}

	private void UpdateRestTouch () {
	}
	
	/// <summary>
	/// restTouch is a float, so it is exported through string concatenation, where 15 becomes "15".
	/// </summary>
	private void RestTouchDecrement () {
		restTouch -= 1f;
	}
	


	private void InitAnalytics () {
	}

	private void StageBack() {
		// The flag is cleared before the scene load, so the next-stage motion is requested only
		// once.
		if(firstClearFlag) {
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load ("StageSelect000");
	}

	private void Stop () {
		gameMode = GameMode.Stop;
	}

	private void CloseMenu () {
		gameMode = GameMode.Game;
	}

	private void SetResultFooterIconAd (List<GameObject> list, int percentage, int dispNum) {
		// Random.Range with int bounds returns 0 to 99, so a percentage of 30 passes about 30% of
		// the time. Only non-null entries below dispNum are turned on, and the others keep their
		// state.
		if(Random.Range (0, 100) < percentage) {
			for(int i=0, length = list.Count; i < length; ++i) {
				if(list[i] == null) continue;
				if(i < dispNum) list[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Holds the last text saved by ExportStage or End.
	/// </summary>
	public static string createStageData;
	private void ExportStage()
	{
		objBlock = 0;

		// The total of mode-23 cells, mode-19 cells and plated cells must be at least 1 to export.
		var goalCount = CreateBlock.clearBlockNum + CreateBlock.clearFlowerNum + CreateBlock.clearPanelNum;

		string field = string.Empty;

		// Each inner row becomes one quoted run of nine mode characters followed by a plus sign,
		// so a blank row is "000000000" in quotes.
		for (int i = 1; i < blockManager.numY-1; ++i) {
			field += "\"";
			for (int j = 0; j < blockManager.numX; ++j) {
				field += CreateBlock.ModeString[blockManager.blocks[i, j].blockmode];
			}
			field += "\"+\n";
		}

		// 読み込むCVSの形式振り分け用
		string csvPatternType = "\"5\",\n";
		csvPatternType += "\"" + restTouch + "\",\n";
		csvPatternType += "\"0\",\n";
		csvPatternType += "\"1000\",\n";
		csvPatternType += "\"2000\",\n";
		csvPatternType += "\"0\",\n";
		csvPatternType += "\"0\",\n";
		csvPatternType += "\"0\",\"0\",\"0\",\n";
		csvPatternType += "\"" + deleteColor1 + "\",\"" + deleteColor2 + "\",\"" + deleteColor3 + "\",\"" + deleteColor4 + "\",\"" + deleteColor5 + "\",\"0\",\n";
		// The fixed rows of g surround the nine written rows and line up with the grid rows
		// StartCreate never builds.
		csvPatternType += "\"ggggggggg\"+\n";
		csvPatternType += field;
		csvPatternType += "\"ggggggggg\",";

		// The text is built before these checks, but it is stored only when all three pass. Each
		// failure shows one localized message and returns.
		if (restTouch <= 0) {
			errorLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Please arrage more than one Moves." : "移動回数は1以上で設定してください。";
			errorWindow.Open();
			return;
		}
		if (goalCount <= 0) {
			errorLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Please arrage more than one clearblock." : "クリアブロックを１つ以上配置してください。";
			errorWindow.Open();
			return;
		}
		if (blockManager.CheckClearBlock()) {
			errorLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Please be arranged so as not to drop the clear block." : "クリアブロックを落とさないように配置してください。";
			errorWindow.Open();
			return;
		}


		// A valid stage is saved in three places, and then the try window opens.
		createStageData = csvPatternType;
		StageData.SetTryStageData(csvPatternType);
		PlayerPrefs.SetString(ReadCreateStageKey, csvPatternType);
		
		StageModeManager.TryFlag = true;
		tryMessageWindow.Open();
	}

	private void End () {
		// This produces the same text as ExportStage but skips all validation, so an unplayable
		// layout can still be saved before leaving.
		string field = string.Empty;
		
		for (int i = 1; i < blockManager.numY - 1; ++i) {
			field += "\"";
			for (int j = 0; j < blockManager.numX; ++j) {
				field += CreateBlock.ModeString[blockManager.blocks[i, j].blockmode];
			}
			field += "\"+\n";
		}

		// 読み込むCVSの形式振り分け用
		string csvPatternType = "\"5\",\n" ;
		csvPatternType += "\"" + restTouch + "\",\n";
		csvPatternType += "\"0\",\n";
		csvPatternType += "\"1000\",\n";
		csvPatternType += "\"2000\",\n";
		csvPatternType += "\"0\",\n";
		csvPatternType += "\"0\",\n";
		csvPatternType += "\"0\",\"0\",\"0\",\n";
		csvPatternType += "\"" + deleteColor1 + "\",\"" + deleteColor2 + "\",\"" + deleteColor3 + "\",\"" + deleteColor4 + "\",\"" + deleteColor5 + "\",\"0\",\n";
		csvPatternType += "\"ggggggggg\"+\n";
		csvPatternType += field;
		csvPatternType += "\"ggggggggg\",";

		createStageData = csvPatternType;
		StageData.SetTryStageData(csvPatternType);
		PlayerPrefs.SetString(ReadCreateStageKey, csvPatternType);
		SceneManager2.instance.Load("StageSelect000");
	}


	public void SendActionTestStage() {
		SendAction(false);
	}

	/// <summary>
	/// The parameters are alternating key and value entries: device_id, action_category (1 for
	/// create, 2 for test) and app_ver.
	/// </summary>
	public void SendAction(bool createStage) {
		List<string> param = new List<string>();
		param.Add("device_id");
		param.Add(Global.deviceId);
		param.Add ("action_category");
		string actionCategory = createStage ? "1" : "2";
		param.Add(actionCategory);
		param.Add ("app_ver");
		param.Add ("1");

		JsonOperation json = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction_2", param.ToArray());
		json.Start();
	}

	public void RestTouchWindowOpen() {
		inputRestTouchLabel.value = restTouch.ToString();
		inputRestTouchWindow.Open();
	}
	public void RestTouchWindowClose() {
		// Empty or non-numeric input keeps the count as it was.
		int value;
		if (int.TryParse(inputRestTouchLabel.value, out value)) restTouch = value;
		inputRestTouchWindow.Close();
	}
	/// <summary>
	/// color must be an integer string. A value outside 1 to 5 leaves the input empty, and
	/// selectColor is kept for ColorNumWindowClose.
	/// </summary>
	public void ColorNumWindowOpen(string color) {
		selectColor = int.Parse (color);
		 string strno = string.Empty;
		switch (selectColor) {
		case 1:
			strno = deleteColor1.ToString();
			break;
		case 2:
			strno = deleteColor2.ToString();
			break;
		case 3:
			strno = deleteColor3.ToString();
			break;
		case 4:
			strno = deleteColor4.ToString();
			break;
		case 5:
			strno = deleteColor5.ToString();
			break;
		}
		inputBlockNumLabel.value = strno;
		inputColorWindow.Open();
	}
	public void ColorNumWindowClose() {
		// Goes to the field chosen by the last ColorNumWindowOpen; values outside 1-5 are ignored.
		// Empty or non-numeric input chooses no field, so the count stays.
		int inputno;
		if (!int.TryParse (inputBlockNumLabel.value, out inputno)) selectColor = 0;
		switch (selectColor) {
		case 1:
			deleteColor1 = inputno;
			break;
		case 2:
			deleteColor2 = inputno;
			break;
		case 3:
			deleteColor3 = inputno;
			break;
		case 4:
			deleteColor4 = inputno;
			break;
		case 5:
			deleteColor5 =  inputno;
			break;
		}
		inputColorWindow.Close();
	}



}
