/// <summary>
/// レベルによる機能の解放
/// </summary>
public class Unlock
{
	/// <summary>解放される機能（値は解放レベル）</summary>
	public enum Unlocktype
	{
		Event = 10,		// イベント
	}
}
