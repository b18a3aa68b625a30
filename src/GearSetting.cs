/*
 * Animates a panel that opens and closes. A shared alpha in 0..1 moves toward 1 or 0 over gearTime
 * seconds. At each value, every component's opacity, position and scale are read from its curves,
 * and the gear sprite rotates in proportion. Open toggles the state. Closing runs alpha down to 0,
 * where SetInitSprite hides and resets the components. InitSetting must first record each
 * component's open position, which the animation scales out from the origin.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>歯車表情</summary>
public class GearSetting : MonoBehaviour
{
	/// <summary>
	/// One animated element; pos is captured at start as its fully open local position, and
	/// activeChange decides whether it is deactivated while closed.
	/// </summary>
	[System.Serializable]
	public class GearComponent
	{
		public GameObject target;
		public UISprite sprite;
		public UISprite spriteSub;
		public UILabel label;
		/// <summary>層位置情報</summary>
		public AnimationCurve posCurve;
		/// <summary>層サイズ情報</summary>
		public AnimationCurve sclXCurve;
		public AnimationCurve sclYCurve;
		public Vector3 pos;
		public bool activeChange = true;
	}
	
	[SerializeField] private UISprite gearSprite;
	[SerializeField] private float gearTime;
	/// <summary>
	/// The gear sprite's resting rotation, recorded at start; the sprite turns from zero to this as
	/// alpha goes from 0 to 1.
	/// </summary>
	private Vector3 gearSpriteRot;
	[SerializeField] private GameObject fillter;

	private Vector3 pos;

	[SerializeField] private List<GearComponent> gearComponentList = new List<GearComponent>();
	
	[SerializeField] private bool openFlag = false;
	/// <summary>
	/// Open progress from 0 (closed) to 1 (open); Start sets it to 0 through SetInitSprite.
	/// </summary>
	private float alpha = 1f;
	
	private void Awake()
	{
	}

	private void Start()
	{
		InitSetting();
	}
	
	/// <summary>設定の初期化</summary>
	private void InitSetting()
	{
		openFlag = false;
		// Editor placement is captured as the open position before SetInitSprite moves targets to
		// the origin; in the reverse order every recorded position would be zero.
		for( int i = 0, iMax = gearComponentList.Count; i < iMax; i++ )
		{
			if( gearComponentList[ i ] == null ) continue;
			gearComponentList[ i ].pos = gearComponentList[ i ].target.transform.localPosition;
		}

		if( gearSprite != null )
		{
			gearSpriteRot = gearSprite.transform.localEulerAngles;
			gearSprite.transform.localEulerAngles = Vector3.zero;
		}
		SetInitSprite();
	}
	
	private void Update()
	{
		if( openFlag )
		{
			UpdateSpriteOpen();
		}
		else
		{
			UpdateSpriteClose();
		}
	}
	
	/// <summary>スプライト開く時の毎フレーム処理</summary>
	private void UpdateSpriteOpen()
	{
		if( alpha < 1f )
		{
			// Progress is linear in time, so with gearTime 0.5 the open takes half a second. With
			// gearTime 0 the step is infinite, and alpha jumps straight to its end value.
			alpha += Time.deltaTime/gearTime;
			if( alpha >= 1f )
			{
				alpha = 1f;
			}
			if( gearSprite != null )
			{
				gearSprite.transform.localEulerAngles = alpha*gearSpriteRot;
			}
			SetAlphaAndPos();
		}
	}
	
	/// <summary>スプライト閉じるの毎フレーム処理</summary>
	private void UpdateSpriteClose()
	{
		if( alpha > 0f )
		{
			alpha -= Time.deltaTime/gearTime;
			if( alpha <= 0f )
			{
				// SetInitSprite sets alpha to exactly 0, so this branch stops running on later
				// frames.
				SetInitSprite();
			}
			if( gearSprite != null )
			{
				gearSprite.transform.localEulerAngles = alpha*gearSpriteRot;
			}
			SetAlphaAndPos();
		}
	}
	
	/// <summary>アルファと位置の設定</summary>
	private void SetAlphaAndPos()
	{
		float a = 0f;
		for( int i = 0, iMax = gearComponentList.Count; i < iMax; i++ )
		{
			if( gearComponentList[ i ] == null ) continue;
			// posCurve sets both opacity and distance from the origin; a curve value of 0.5 gives
			// half opacity at half of the recorded position.
			a = gearComponentList[ i ].posCurve.Evaluate(alpha);
			if(gearComponentList[ i ].sprite != null)
			{
				gearComponentList[ i ].sprite.alpha = a;
			}
			if(gearComponentList[ i ].spriteSub != null)
			{
				gearComponentList[ i ].spriteSub.alpha = a;
			}
			if(gearComponentList[ i ].label != null)
			{
				gearComponentList[ i ].label.alpha = a;
			}
			gearComponentList[ i ].target.transform.localPosition = a*gearComponentList[ i ].pos;
			Vector3 t;
			// The scale curves are offsets added to 1, so a curve value of 0 means normal size.
			t.x = 1f + gearComponentList[ i ].sclXCurve.Evaluate(alpha);
			t.y = 1f + gearComponentList[ i ].sclYCurve.Evaluate(alpha);
			t.z = 1f;
			gearComponentList[ i ].target.transform.localScale = t;
		}
	}
	
	/// <summary>歯車の開閉を切り替える</summary>
	public bool Open()
	{
		// Opening activates the components immediately so they can animate in; closing leaves them
		// active until alpha reaches 0. Returns the new state.
		if( !openFlag )
		{
			openFlag = true;
			
			for( int i = 0, iMax = gearComponentList.Count; i < iMax; i++ )
			{
				if( gearComponentList[ i ] == null ) continue;
				
				if( gearComponentList[ i ].activeChange )
				{
					gearComponentList[ i ].target.gameObject.SetActive( true );
				}
			}
			if( fillter != null )
			{
				fillter.SetActive( true );
			}
		}else{
			openFlag = false;
			if( fillter != null )
			{
				fillter.SetActive( false );
			}
		}
		return openFlag;
	}
	
	/// <summary>歯車を閉じる</summary>
	private void Close()
	{
		openFlag = false;
	}

	/// <summary>コンポーネント配置</summary>
	private void SetInitSprite()
	{
		alpha = 0f;
		for( int i = 0, iMax = gearComponentList.Count; i < iMax; i++ )
		{
			if( gearComponentList[ i ] == null ) continue;
			gearComponentList[ i ].target.transform.localPosition = Vector3.zero;
			if( gearComponentList[ i ].activeChange )
			{
				gearComponentList[ i ].target.gameObject.SetActive( false );
			}
			if(gearComponentList[ i ].sprite != null)
			{
				gearComponentList[ i ].sprite.alpha = 0f;
			}
			if(gearComponentList[ i ].spriteSub != null)
			{
				gearComponentList[ i ].spriteSub.alpha = 0f;
			}
			if(gearComponentList[ i ].label != null)
			{
				gearComponentList[ i ].label.alpha = 0f;
			}
		}
	}
}
