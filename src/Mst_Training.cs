/// <summary>
/// 特訓レベルマスターの1行（Resources/Mst.json）。行の順がレベル
/// </summary>
public class Mst_Training
{
	public int exp;			// このレベルを終える経験値
	public int stamina;		// スタミナの上限
	public int item_type;	// レベルアップの報酬 (ORMAccessMst.ItemType)
	public int item_num;
}
