namespace Cross.Mst
{
	/// <summary> 猫のマスタデータ </summary>
	public class CatData
	{
		/// <summary> 着せ替えウィンドウのタブ (DressUp.Type と同じ順) </summary>
		public enum DressUpTabType
		{
			Head,
			Clothes,
			Face,
		}
	}
}
