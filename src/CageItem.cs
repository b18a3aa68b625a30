/*
 * Groups one room's bed, bowl, pool and slide references and holds no logic.
 */
using UnityEngine;

/// <summary> 部屋ごとの家具 (通常の部屋と遊び場で持ち替える) </summary>
public class CageItem : MonoBehaviour
{
	public BedManager bed;
	public BowlManager bowl;
	public FurnitureManager pool;
	public FurnitureManager slide;
}
