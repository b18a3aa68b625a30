using UnityEngine;

/// <summary>ステージのスコア</summary>
public class Score : MonoBehaviour
{
	/// <summary>スコア表示</summary>
	public UILabel label;
	/// <summary>今のスコア</summary>
	public int currentValue;

	private void Update()
	{
		label.text = currentValue.ToString();
	}
}
