/// <summary>
/// どうぶつマスターの1行（Resources/Mst.json）
/// </summary>
public class Mst_Cat
{
	public int id;
	public string name;
	public string name_en;
	public int need_stroke;			// 仲良しMAXに必要ななでる回数
	public int need_eat;			// 仲良しMAXに必要なごはんの回数
	public int skill_id;			// Mst_Skill の id (0はなし)
	public int skill_score_id;		// Mst_Skill の id (0はなし)
	public int skill_value;			// スキル解放のコイン
	public int stage_no;			// 出現ステージ (-1:持っている時だけ表示 -3:ミックスで生まれる)
	public int condition_patterns1;	// ミックスで生まれる確率(千分率)
}
