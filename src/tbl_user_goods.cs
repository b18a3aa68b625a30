/// <summary>
/// 旧アプリのアイテムテーブルの1行
/// </summary>
public class tbl_user_goods
{
	/// <summary>
	/// Each row places item item_id in cage cage_id at position_x, position_y.
	/// </summary>
	public int item_id;
	public int cage_id;
	public int position_x;
	public int position_y;
}
