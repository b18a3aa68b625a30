/*
 * Keeps one device ID string in PlayerPrefs. GetDeviceId returns an empty string until an ID is
 * stored, and InsertDeviceId and UpdateDeviceId both overwrite it and save at once.
 */
using UnityEngine;

/// <summary>
/// サーバーに登録された端末IDの記録
/// </summary>
public class ORMAccessDeviceId
{
	private const string DeviceIdKey = "ORMAccessDeviceId";

	public string GetDeviceId()
	{
		return PlayerPrefs.GetString(DeviceIdKey, string.Empty);
	}

	public void InsertDeviceId(string deviceId)
	{
		PlayerPrefs.SetString(DeviceIdKey, deviceId);
		PlayerPrefs.Save();
	}

	public void UpdateDeviceId(string deviceId)
	{
		PlayerPrefs.SetString(DeviceIdKey, deviceId);
		PlayerPrefs.Save();
	}
}
