/// <summary>
/// イベント1（ステージイベント）のステージデータ
/// </summary>
public class Event1StageData
{
	/// <summary>使うイベントデータの番号</summary>
	public static int EventDataNo;
}
