/*
 * Starts a server call that records a LINE send for one device and send type, and returns the
 * running operation.
 */
namespace Cross
{
	using System;

	/// <summary>
	/// LINE 送信をサーバに記録する。答えはその日の送信回数（UtilityJsonObject.count）
	/// </summary>
	public static class LineService
	{
		public static JsonOperation SendMessage(string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Parameters follow the callbacks as name and value pairs, and the type goes as text.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/line/sendMessage", success, failure, @finally,
				"device_id", deviceId,
				"type", type.ToString()
			);

			operation.Start();

			return operation;
		}
	}
}
