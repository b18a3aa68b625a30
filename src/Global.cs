/*
 * Holds static values any script can read: MonoBehaviour, scene, device id, country.
 */
using UnityEngine;

public class Global : MonoBehaviour 
{
	public static MonoBehaviour mono;
	public static SceneManager scene;
	public static string deviceId;
	public static string country;
}
