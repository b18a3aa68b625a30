using LitJson;

namespace Cross
{
	/// <summary>
	/// FBResult の JSON を FacebookResult にする
	/// </summary>
	public static class FBResultCustom
	{
		/// <summary>エラーや JSON でない時は null</summary>
		public static FacebookResult Deserialize(FBResult fbr)
		{
			if (fbr == null || !string.IsNullOrEmpty(fbr.Error) || string.IsNullOrEmpty(fbr.Text))
			{
				return null;
			}
			try
			{
				return JsonMapper.ToObject<FacebookResult>(fbr.Text);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
