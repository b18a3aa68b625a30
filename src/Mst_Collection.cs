/// <summary>
/// コレクションマスターの1行（Resources/Mst.json）。行の順がコレクションの種類
/// </summary>
public class Mst_Collection
{
	/// <summary>
	/// Japanese and English descriptions of one collection kind.
	/// </summary>
	public string description;
	public string description_en;
}
