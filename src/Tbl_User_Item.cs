/// <summary>
/// ユーザーの持ち物テーブルの1行（どうぶつ・家具）
/// どうぶつ: state01 なでた回数, state02 ごはんの回数, state03 個体番号, state04 大きさ(%),
/// state05 ミックスの残り時間, state06 スキルのクールタイム, state07 スキル解放, state08 きぶんの時間
/// 家具: state01 x, state02 y, state05 配置(ORMAccess.State05Type)
/// </summary>
public class Tbl_User_Item
{
	public int category;	// ORMAccess.CategoryType
	public int item_id;
	public string name = string.Empty;
	public int state01;
	public int state02;
	public int state03;
	public int state04;
	public int state05;
	public int state06;
	public int state07;
	public int state08;
	public int state09;
	public int state10;
	public int use_flag;	// ORMAccess.UseFlagType (0以上はケージ番号)
}
