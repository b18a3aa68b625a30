/// <summary>
/// 設定
/// </summary>
public class Setting
{
	/// <summary>どうぶつの名前を表示するか</summary>
	public static bool SettingNameDispFlag = true;
}
