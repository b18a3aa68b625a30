/// <summary>
/// 旧アプリのユーザーテーブルの1行
/// </summary>
public class tbl_user
{
	public string user_name;
	public int user_current_cash;
	public int user_current_level;
}
