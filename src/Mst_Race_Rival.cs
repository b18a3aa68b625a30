/// <summary>
/// レースのライバルマスターの1行（Resources/Mst.json）
/// </summary>
public class Mst_Race_Rival
{
	/// <summary>
	/// Dress item numbers for the rival's head, clothes and face.
	/// </summary>
	public int head_item;
	public int clothes_item;
	public int face_item;
}
