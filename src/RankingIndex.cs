/*
 * Holds only the labels and flag sprite of one ranking row.
 */
using UnityEngine;

/// <summary>
/// イベントランキングの1行
/// </summary>
public class RankingIndex : MonoBehaviour
{
	public UILabel rank;
	public UILabel playerName;
	public UILabel point;
	public UILabel date;
	public UILabel country;
	public UISprite countrySprite;
}
