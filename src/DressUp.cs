using UnityEngine;

/// <summary>
/// One costume piece on an animal. ItemNo picks the picture: 0 is nothing worn and hides the
/// sprite, any other number shows the piece's base sprite name followed by "_" and the number.
/// </summary>
public class DressUp : MonoBehaviour
{
	public enum Type
	{
		head,
		clothes,
		face,
		Max
	}

	/// <summary> 種類ごとの衣装の最大番号 (0 は何も着ていない) </summary>
	public static int[] TypeItemMax = new int[] { 10, 10, 10 };

	public Type type;

	private UISprite sprite;
	private string baseName;
	private int itemNo;

	public int ItemNo
	{
		get
		{
			return itemNo;
		}
		set
		{
			// Set every frame by the animal, so only a change redraws.
			if (itemNo == value && baseName != null)
			{
				return;
			}
			itemNo = value;
			Set();
		}
	}

	/// <summary> 同じオブジェクトの画像を取り、今の番号の画像にする </summary>
	public void Set()
	{
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}
		if (sprite == null)
		{
			return;
		}
		if (baseName == null)
		{
			baseName = string.IsNullOrEmpty(sprite.spriteName) ? type.ToString() : sprite.spriteName;
		}
		sprite.gameObject.SetActive(itemNo > 0);
		if (itemNo > 0)
		{
			sprite.spriteName = baseName + "_" + itemNo;
		}
	}
}
