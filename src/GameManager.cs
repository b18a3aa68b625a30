/*
 * Sets up and coordinates a play scene. Init runs on both OnEnable and Start: it initializes the
 * block manager and result window, registers a release bonus with the block manager, and opens an
 * information dialog. Each block release adds releaseScore × comboCount to the score, plays the
 * combo effect, and tries to unlock score-locked doors. Escape toggles a pause menu, and
 * Stop/StopFinish pause the blocks and the time gauge.
 */
using UnityEngine;

/// <summary>ゲームマネージャー</summary>
public class GameManager : MonoBehaviour
{
	/// <summary>ブロックマネージャー</summary>
	public BlockManager blockManager;
	/// <summary>リザルトウィンドウ</summary>
	public ResultWindow resultWindow;
	/// <summary>リザルトロゴ</summary>
	public UISprite resultLogo;
	/// <summary>ステージＮｏ</summary>
	public UILabel stageNoLabel;
	/// <summary>メニューウィンドウ</summary>
	public MessageWindow menuWindow;
	/// <summary>
	/// Stores the gauge's stop flag from before Stop, so StopFinish restores it instead of forcing
	/// the gauge to run.
	/// </summary>
	private bool timeStopTemp;

	public TimeGauge timeGauge;
	public UILabel timeInfLabel;
	public Score score;
	public Effect effect;
    public float timeBonus = 0.175f;

	/// <summary>リザルトが出ているならtrue</summary>
	[HideInInspector]
	public bool resultFlag;

	private void OnEnable()
	{
		Init();
	}

	private void Start()
	{
		Init();
	}

	/// <summary>初期</summary>
	protected void Init()
	{
		InitBlockManager();
		InitWindow();
		InitBlockReleaseBonus();
		
		MainManager.instance.OpenInformationDialog( 1 );
	}

	/// <summary>毎フレーム処理</summary>
	protected void Update()
	{
		UpdateMenuWindow();
	}

	/// <summary>ブロックマネージャー初期</summary>
	private void InitBlockManager()
	{
		blockManager.Init();
	}
	
	/// <summary>ウィンドウ初期</summary>
	private void InitWindow()
	{
		resultWindow.InitOpenAnimation();
		resultLogo.gameObject.SetActive(true);
		resultLogo.alpha = 0;
		if( StageData.EndlessEventFlag )
		{
			stageNoLabel.text = "Event";
		}
		else
		{
			stageNoLabel.text = "stage" + WorldManager.GetStageNumber();
		}
	}
	
	protected void Stop()
	{
		blockManager.stopFlag = true;
		timeStopTemp = timeGauge.stop;
		timeGauge.stop = true;
	}

	protected void StopFinish()
	{
		blockManager.stopFlag = false;
		timeGauge.stop = timeStopTemp;
	}

	/// <summary>ブロック解放ボーナスの初期</summary>
	private void InitBlockReleaseBonus()
	{
		// Removing first keeps a single registration even though Init runs on both OnEnable and
		// Start.
		blockManager.blockReleaseFuncs.Remove( BlockReleaseBonus );
		blockManager.blockReleaseFuncs.Add( BlockReleaseBonus );
		score.currentValue = 0;
		// The gauge starts stopped, and the saved flag in Stop/StopFinish preserves that state
		// across the menu.
		timeGauge.stop = true;
	}
	
	/// <summary>ブロック解放ボーナス</summary>
	private void BlockReleaseBonus()
	{
		// スコアボーナス
		score.currentValue += blockManager.releaseScore*blockManager.comboCount;
		effect.TweenEffect(blockManager.comboCount);

		// ロックされたドアを解放する
		blockManager.BreakDoor( null, score.currentValue, LockDoor.LockType.Score );
	}

	/// <summary>メニュウィンドの有無毎フレーム更新</summary>
	private void UpdateMenuWindow()
	{
		// Escape is ignored while results show. It closes an open menu; otherwise it opens the
		// menu and pauses, but only if the blocks are not already stopped.
		if( Input.GetKeyDown( KeyCode.Escape ) && !resultWindow.gameObject.activeSelf && !resultFlag )
		{
			if( menuWindow.openFlag )
			{
				menuWindow.Close();
			}
			else if( !blockManager.stopFlag )
			{
				menuWindow.Open();
				Stop();
			}
		}
	}
}
