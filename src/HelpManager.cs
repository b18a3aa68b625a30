using UnityEngine;

/// <summary>
/// The help paper on how to look after the animals. It opens by itself for a new player; once it
/// has been closed, HelpFlag stays set (kept in PlayerPrefs).
/// </summary>
public class HelpManager : MonoBehaviour {

	private const string HelpFlagKey = "HelpFlagKey";

	public GameObject helpPaper;		// ヘルプの紙

	/// <summary> ヘルプを見たか (false を入れても消えない) </summary>
	public bool HelpFlag {
		get {
			return PlayerPrefs.GetInt(HelpFlagKey, 0) == 1;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt(HelpFlagKey, 1);
			}
		}
	}

	/// <summary> ヘルプを開く </summary>
	public void OpenHelp () {
		helpPaper.SetActive(true);
	}

	/// <summary> ヘルプを閉じる </summary>
	public void CloseHelp () {
		helpPaper.SetActive(false);
		HelpFlag = true;
	}
}
