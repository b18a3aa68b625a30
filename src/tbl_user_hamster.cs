/// <summary>
/// 旧アプリのどうぶつテーブルの1行
/// </summary>
public class tbl_user_hamster
{
	public int hamster_id;
	public string hamster_name;
	public int cage_id;
}
