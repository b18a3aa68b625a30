/*
 * Shows a combo text effect. TweenEffect picks the sprite of the highest level whose combo
 * threshold the count has reached. It scales the object up from near zero over TIME seconds with
 * iTween, then lets FinishScale re-enable the color tween. effectLevel must be sorted by ascending
 * combo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エフェクト
/// コンボなどで表示される文字エフェクト
/// </summary>
[System.Serializable]
public class Effect : MonoBehaviour {
	/// <summary> 表示時間 </summary>
	public const float TIME = 0.3f;
	/// <summary> 表示前の時間 </summary>
	public const float DELAY = 0.3f;
	
	public List<EffectLevel> effectLevel;
	[System.Serializable]
	public class EffectLevel{
		public int combo;
		public string spriteName;
	}
	
	/// <summary> 表示スプライト </summary>
	public UISprite sprite;
	public TweenColor color;
	public void TweenEffect(int combo){
		if(effectLevel == null) return;
		if(effectLevel[0].combo > combo) return;
		if(sprite == null) return;
		for (int i = 0; i < effectLevel.Count - 1; i++) {
			if(effectLevel[i] == null || effectLevel[i+1] == null) continue;
			// A count falls into bracket i when it lies in [combo i, combo i+1); the last pair
			// also catches counts past the final threshold. With thresholds 3, 5, 10 and a combo
			// of 12, i = 1 matches and level 2's sprite shows.
			if(effectLevel[i].combo <= combo && combo < effectLevel[i+1].combo
				|| (i == effectLevel.Count-2 && effectLevel[i+1].combo <= combo)){
				if(sprite != null){
					color.ResetToBeginning();
					color.enabled = false;
					sprite.spriteName = effectLevel[effectLevel[i+1].combo <= combo ? i+1 : i].spriteName;
					sprite.alpha = 1;
					gameObject.transform.localScale = Vector3.one * 0.0001f;
					Hashtable ht = new Hashtable();
					ht.Add("x", 1);
					ht.Add("y", 1);
					ht.Add("z", 1);
					ht.Add("time", TIME);
					ht.Add("islocal", true);
					// iTween sends the FinishScale message to this object when the scale-up
					// finishes.
					ht.Add("oncomplete", "FinishScale");
					iTween.ScaleTo(gameObject, ht);
				}
				break;
			}
		}
	}
	
	void FinishScale()
	{
		if(color == null)
			return;
		color.enabled = true;
	}
}
