/*
 * Holds one registered user's device, country, name and resisteredId; the empty constructor lets a
 * JSON mapper fill the fields.
 */
namespace Cross.WebService
{
	/// <summary>
	/// サーバに登録されたユーザ
	/// </summary>
	public class User
	{
		public string deviceId;
		public string countryCode;
		public string userName;
		public string resisteredId;

		// JSON からの読み込み用
		public User()
		{
		}

		public User( string deviceId, string countryCode, string userName, string resisteredId )
		{
			this.deviceId = deviceId;
			this.countryCode = countryCode;
			this.userName = userName;
			this.resisteredId = resisteredId;
		}
	}
}
