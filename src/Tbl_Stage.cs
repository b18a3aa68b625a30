/// <summary>
/// ステージの星テーブルの1行
/// </summary>
public class Tbl_Stage
{
	public int stage_type;	// WorldManager.Mode (0:通常 1:難関 2:イベント)
	public int stage_no;	// 1から
	public int star;
}
