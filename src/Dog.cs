/*
 * Drives one background animal sprite through a small state machine. Each ActionType value indexes
 * two parallel delegate lists: one delegate runs once when the state is set, and the other runs
 * every frame from Update. Start picks a per-scene routine by the loaded level name. In the
 * stage-select scene the animal walks toward the current stage's icon, switching between Walk and
 * StageSelectNeutral; in play scenes it starts hidden as None. InitActionType must run before any
 * SetActionType call, because the lists are empty until then and indexing them would go out of
 * range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>背景動物</summary>
public class Dog : MonoBehaviour
{
	/// <summary>背景動物の動作タイプ</summary>
	public enum ActionType
	{
		/// <summary>
		/// The order here must match the delegate order in InitActionType, because the value is
		/// cast to int to index both lists.
		/// </summary>
		None,
		Neutral,
		StageSelectNeutral,
		Walk,
		ComboAction,
	}

	/// <summary>
	/// Writes go through SetActionType, so the state's run delegate fires on every change.
	/// </summary>
	private ActionType actionTypeValue = ActionType.Neutral;
	/// <summary>背景動物の動作を指定する</summary>
	public ActionType actionType
	{
		get{ return actionTypeValue; }
		set{ SetActionType( value ); }
	}

	/// <summary>動作の初回処理</summary>
	private List<System.Action> actionRunList = new List<System.Action>();
	/// <summary>動作の毎フレーム処理</summary>
	private List<System.Action> actionUpdateList = new List<System.Action>();

	/// <summary>
	/// Assigned in Awake, so the last Dog to wake is the one held here.
	/// </summary>
	public static Dog instance;
	/// <summary>シーンごとの毎フレーム処理</summary>
	private System.Action sceneUpdate;

	/// <summary>動物表示ガジェット</summary>
	public UISprite sprite;
	/// <summary>変形オブジェクト</summary>
	public GameObject animationLayer;

	/// <summary>
	/// Seconds into the current action; each Run method resets it, and the looping actions wrap it
	/// back into 0..1.
	/// </summary>
	private float animationTimer;

	/// <summary>
	/// Starting at -1 makes the first stage-select frame look up an icon, unless the stage number
	/// itself is -1.
	/// </summary>
	private int currentStage = -1;
	private GameObject currentStageIcon;
	private Vector3 movePosition;

	public Camera stageIconCamera;

	private void Awake()
	{
		instance = this;
	}

	private void Start ()
	{
		InitActionType();
		// Unlisted scenes get a no-op scene update so Update needs no null check; the action stays
		// at its initial Neutral without RunNeutral having run.
		switch( Application.loadedLevelName )
		{
		case "StageSelect000":
			InitStageSelect();
			break;
		case "Stage":
		case "Endress":
		case "Classic":
			InitGame();
			break;
		default:
			sceneUpdate = ActionDummy;
			break;
		}
	}

	private void Update()
	{
		sceneUpdate();
		actionUpdateList[ (int)actionTypeValue ]();
	}

	private void InitActionType()
	{
		actionRunList = new List<System.Action>()
			{
				RunNone,
				RunNeutral,
				RunStageSelectNeutral,
				RunWalk,
				RunComboAction,
			};

		actionUpdateList = new List<System.Action>()
			{
				ActionDummy,
				UpdateNeutral,
				UpdateStageSelectNeutral,
				UpdateWalk,
				UpdateComboAction,
			};
	}

	/// <summary>動作設定</summary>
	public void SetActionType( ActionType actionType )
	{
		actionTypeValue = actionType;
		// Alpha and scale are reset before the run delegate, undoing the ComboAction fade and the
		// near-zero scale of None.
		sprite.alpha = 1f;
		animationLayer.transform.localScale = Vector3.one;
		actionRunList[ (int)actionTypeValue ]();
	}

	private void ActionDummy(){}

	/// <summary>動物無効かの時初回処理</summary>
	private void RunNone()
	{
		sprite.spriteName = "animals_1";
		// The sprite shrinks to near zero rather than being deactivated, so Update keeps running
		// on this object.
		animationLayer.transform.localScale = Vector3.one * 0.00001f;
	}

	/// <summary>動物固定状態の時初回処理</summary>
	private void RunNeutral()
	{
		animationTimer = 0f;
		sprite.spriteName = "animals_1";
	}

	/// <summary>動物固定状態の時毎フレーム処理</summary>
	private void UpdateNeutral()
	{
		animationTimer += Time.deltaTime;
		// |sin(2π·3·t)| peaks six times a second, so the height bobs between 1.0 and 1.05; at t =
		// 1/12 s the sine is 1 and y scale is 1.05.
		animationLayer.transform.localScale = new Vector3( 1f, 1f + 0.05f * Mathf.Abs( Mathf.Sin(animationTimer * Mathf.PI*2f*3f) ), 1f );
	}

	/// <summary>ステージセレクトでの動物固定状態の時初回処理</summary>
	private void RunStageSelectNeutral()
	{
		animationTimer = 0f;
		sprite.spriteName = "frame_6_9";
	}
	
	/// <summary>ステージセレクトでの動物固定状態の時毎フレーム処理</summary>
	private void UpdateStageSelectNeutral()
	{
		animationTimer += Time.deltaTime;
		// Wrapping keeps the timer in 0..1; at one cycle per second, |sin| gives two bounces each
		// second.
		if( animationTimer > 1f ){ animationTimer--; }
		animationLayer.transform.localScale = new Vector3( 1f, 1f + 0.05f * Mathf.Abs( Mathf.Sin(animationTimer * Mathf.PI*2f * 1f) ), 1f );
	}

	/// <summary>動物移動時初回処理</summary>
	private void RunWalk()
	{
		animationTimer = 0f;
		sprite.spriteName = "animals_7";
	}

	/// <summary>動物移動時毎フレーム処理</summary>
	private void UpdateWalk()
	{
		// At double speed one 0..1 loop takes 0.5 s, so each of the two walk frames shows for 0.25
		// s.
		animationTimer += Time.deltaTime*2f;
		if( animationTimer > 1f ){ animationTimer--; }
		if( animationTimer > 0.5f )
		{
			sprite.spriteName = "animals_3";
		}
		else
		{
			sprite.spriteName = "animals_7";
		}
	}

	/// <summary>アニメーション再生時初回処理</summary>
	private void RunComboAction()
	{
		animationTimer = 0f;
		// Each trigger advances along a fixed chain of frames; the first step also slides in from
		// a (200, -200) local offset over 0.7 s.
		switch( sprite.spriteName )
		{
		case "animals_1":
			sprite.spriteName = "animals_2";
			iTween.MoveFrom( gameObject, 
				new Hashtable()
			     {
					{ "islocal", true },
					{ "position", gameObject.transform.localPosition + new Vector3( 200f, -200f, 0f ) },
					{ "time", 0.7f },
					{ "easetype", iTween.EaseType.easeInOutBack },
				} );
			break;
		case "animals_2":
			sprite.spriteName = "animals_4";
			break;
		case "animals_4":
			sprite.spriteName = "animals_6";
			break;
		default:
			// Integer Random.Range excludes its upper bound, so this picks a suffix from 1 to 7.
			sprite.spriteName = "animals_" + Random.Range( 1, 8 );
			break;
		}
		// Every combo step also pops in from 110% scale over 0.3 s.
		iTween.ScaleFrom( gameObject, 
			new Hashtable()
			{
				{ "islocal", true },
				{ "scale", new Vector3( 1.1f, 1.1f, 1f )},
				{ "time", 0.3f },
				{ "easetype", iTween.EaseType.easeInOutBack },
			} );
	}

	/// <summary>アニメーション再生時毎フレーム処理</summary>
	private void UpdateComboAction()
	{
		animationTimer += Time.deltaTime;
		// Full opacity is held for 2 s after the last trigger, then alpha falls 2 per second,
		// reaching 0 about 0.5 s later and dropping to None; a new trigger resets both the timer
		// and the alpha.
		if( animationTimer > 2f )
		{
			sprite.alpha -= Time.deltaTime*2f;
		}
		if( sprite.alpha <= 0f )
		{
			SetActionType( ActionType.None );
		}
	}

	/// <summary>ステージセレクトの時</summary>
	private void InitStageSelect()
	{
		sceneUpdate = UpdateStageSelect;
		SetActionType( ActionType.StageSelectNeutral );
		// Snaps to the camera, then zeroes local z so the sprite stays on the UI plane.
		transform.position = stageIconCamera.transform.position;
		transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, 0f );
	}

	/// <summary>ステージセレクトの時毎フレーム処理</summary>
	private void UpdateStageSelect()
	{
		// The icon is looked up only when the stage number changes, by its three-digit name: stage
		// 7 finds the object named 007.
		if( currentStage != WorldManager.GetStageNumber() )
		{
			currentStage = WorldManager.GetStageNumber();
			currentStageIcon = GameObject.Find( currentStage.ToString( "000" ) );
		}

		if( currentStageIcon != null )
		{
			// アイコンの右上に歩いていく
			Vector3 target = currentStageIcon.transform.position + new Vector3( 0.15f, 0.15f, 0f );
			// Each frame moves 10% of the remaining gap, capped at 0.1 units: a target 3 units
			// away gives 0.3, clamped to 0.1, while one 0.05 away gives 0.005.
			movePosition = ( target - transform.position )*0.1f;
			if( Vector3.Distance( Vector3.zero, movePosition ) > 0.1f )
			{
				movePosition = movePosition.normalized*0.1f;
			}
			transform.position += movePosition;
			movePosition *= 0.8f;

			// A distance of 0.01 is the arrival threshold; checking the current state first means
			// SetActionType, with its timer reset, runs only on a real change.
			if( actionType == ActionType.StageSelectNeutral && Vector3.Distance( transform.position, target ) > 0.01f )
			{
				SetActionType( ActionType.Walk );
			}
			if( actionType == ActionType.Walk && Vector3.Distance( transform.position, target ) <= 0.01f )
			{
				SetActionType( ActionType.StageSelectNeutral );
			}
		}
	}

	/// <summary>ゲーム中の時</summary>
	private void InitGame()
	{
		// Play scenes start hidden, and UpdateGame does nothing, so the animal reappears only when
		// its state is changed.
		sceneUpdate = UpdateGame;
		SetActionType( ActionType.None );
	}

	/// <summary>ゲーム中の時毎フレーム</summary>
	private void UpdateGame()
	{}
}
