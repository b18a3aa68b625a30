using UnityEngine;

/// <summary> ルーレット盤の1マス (CollectionRoulette が複製して並べる) </summary>
public class RouletteTarget : MonoBehaviour
{
	public UISprite frameSprite;	// マスの扇形 (fillAmount で広さ)
	public GameObject itemObject;	// 景品 (当たりで大きくなる)
	public UISprite itemSprite;		// 景品の画像
	public UILabel itemNum;			// 景品の数
}
