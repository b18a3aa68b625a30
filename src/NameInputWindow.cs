using UnityEngine;

/// <summary>
/// The name input window: the player's own name (Start, once, until a name has been given) or an
/// animal's name (OpenCatName). Decide checks the typed name and saves it.
/// </summary>
public class NameInputWindow : MonoBehaviour {

	private const string AlreadyNameInputFlagKey = "AlreadyNameInputFlagKey";

	public MessageWindow window;
	public UIInput input;
	public UILabel titleLabel;

	private bool openFlag;
	private int catNo = -1;			// -1 はプレイヤーの名前
	private int identityNo = -1;

	/// <summary> プレイヤーの名前を入力したか (PlayerPrefs、false を入れても消えない) </summary>
	public static bool AlreadyNameInputFlag {
		get {
			return PlayerPrefs.GetInt(AlreadyNameInputFlagKey, 0) == 1;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt(AlreadyNameInputFlagKey, 1);
			}
		}
	}

	/// <summary>
	/// Opens the player's name input unless a name was already given. Also runs as Unity's Start
	/// when the window object first becomes active, so an open window is left as it is.
	/// </summary>
	public void Start () {
		if (AlreadyNameInputFlag || openFlag) {
			return;
		}
		Open(SaveData.instance.data.userName, -1, -1);
	}

	/// <summary> 猫ちゃんの名前入力を開く </summary>
	public void OpenCatName (string name, int catNo, int identityNo) {
		Open(name, catNo, identityNo);
	}

	private void Open (string name, int catNo, int identityNo) {
		openFlag = true;
		this.catNo = catNo;
		this.identityNo = identityNo;
		input.value = name;
		if (catNo < 0) {
			titleLabel.text = !MainManager.Japanese(false) ? "Please input your name." : "あなたのなまえを入力してね";
		} else {
			titleLabel.text = !MainManager.Japanese(false) ? "Please input the name." : "なまえを入力してね";
		}
		window.Open();
	}

	/// <summary> 決定: 保存してサーバーへ送る (空か使えない文字があれば、直した名前を見せて閉じない) </summary>
	public void Decide () {
		string typed = input.value;
		string name = typed;
		UIInputCheckIllegal.CheckIllegalReflect(ref name);
		input.value = name;
		if (name.Length == 0 || name != typed) {
			return;
		}
		if (catNo < 0) {
			SaveData.instance.data.userName = name;
			AlreadyNameInputFlag = true;
		} else {
			SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, name);
		}
		SaveData.instance.Save();
		MainManager.instance.SaveUserStatus();
		Close();
	}

	/// <summary> 閉じる </summary>
	public void Close () {
		openFlag = false;
		window.Close();
	}
}
