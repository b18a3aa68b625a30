/// <summary>
/// スキルマスターの1行（Resources/Mst.json）
/// </summary>
public class Mst_Skill
{
	public string description;
	public string description_en;
}
