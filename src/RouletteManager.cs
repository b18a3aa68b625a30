/// <summary>
/// ルーレット
/// </summary>
public class RouletteManager
{
	/// <summary>ルーレットのボーナス情報が来ているか</summary>
	public static bool RouletteBonusFlag;
}
