namespace Cross
{
	/// <summary>
	/// 件数だけを返すサーバの答え
	/// </summary>
	public class UtilityJsonObject : CommonJsonObject
	{
		public int count;
	}
}
