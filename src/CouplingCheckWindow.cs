using UnityEngine;

/// <summary>
/// The mixing window of the animal select screen. Open shows the two animals: to confirm a new mix
/// (with the chance of a baby), while they mix the time left (and the diamond shortening), or once
/// the time is over the button that ends the mix. SaveMagni stores the time and chance of the mix that
/// starts, and StartBabyAnimation shows how the mix ended.
/// </summary>
public class CouplingCheckWindow : MonoBehaviour {

	public MessageWindow window;
	public CatManager leftCat;			// 親の左
	public CatManager rightCat;			// 親の右
	public CatManager babyCat;			// 生まれた子
	public GameObject okButton;			// ミックス開始 (確認の時だけ)
	public GameObject babyButton;		// ミックス終了 (時間が過ぎた時だけ)
	public GameObject shorteningButton;	// ダイヤで時間短縮 (ミックス中だけ)
	public int bornPercent = 30;		// 子どもが生まれる確率 (%)

	/// <summary> 二匹を表示して開く (checkFlag: 開始の確認、false: ミックス中) </summary>
	public void Open (int catNo1, int identityNo1, float scale1, int catNo2, int identityNo2, float scale2, bool checkFlag) {
		SetCat(leftCat, catNo1, identityNo1, scale1);
		SetCat(rightCat, catNo2, identityNo2, scale2);
		babyCat.gameObject.SetActive(false);
		int rest = Mathf.Max(0, (int)SaveData.instance.CalcCouplingRestTime());
		okButton.SetActive(checkFlag);
		babyButton.SetActive(!checkFlag && rest <= 0);
		shorteningButton.SetActive(!checkFlag && rest > 0);
		if (checkFlag) {
			window.text = !MainManager.Japanese(false) ?
				"Mix these animals?\nBaby chance " + bornPercent + "%" : "この二匹をミックスする？\n子どもが生まれる確率 " + bornPercent + "%";
		} else if (rest <= 0) {
			window.text = !MainManager.Japanese(false) ? "The mix is over!" : "ミックスが終わったよ！";
		} else {
			string time = (rest / 3600) + ":" + (rest / 60 % 60).ToString("00") + ":" + (rest % 60).ToString("00");
			window.text = !MainManager.Japanese(false) ? "Mixing...\n" + time : "ミックス中だよ\nあと " + time;
		}
		window.Open();
	}

	/// <summary> これから始めるミックスの時間 (始めた時刻) と確率を保存 </summary>
	public void SaveMagni () {
		SaveData.instance.data.couplingTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		SaveData.instance.data.bornPercent = bornPercent;
		SaveData.instance.Save();
	}

	/// <summary> ミックスの結果を表示 </summary>
	public void StartBabyAnimation (int catNo, int identityNo, float scale, CatIcon left, CatIcon right, bool newFlag, bool born) {
		SetCat(leftCat, left.catManager.catNo, left.catManager.identityNo, left.catManager.scale);
		SetCat(rightCat, right.catManager.catNo, right.catManager.identityNo, right.catManager.scale);
		okButton.SetActive(false);
		babyButton.SetActive(false);
		shorteningButton.SetActive(false);
		babyCat.gameObject.SetActive(born);
		if (born) {
			SetCat(babyCat, catNo, identityNo, scale);
			if (newFlag) {
				window.text = !MainManager.Japanese(false) ? "A new animal was born!" : "新しいどうぶつが生まれたよ！";
			} else {
				window.text = !MainManager.Japanese(false) ? "A baby was born!" : "子どもが生まれたよ！";
			}
		} else {
			window.text = !MainManager.Japanese(false) ? "No baby this time." : "今回は生まれなかったよ。";
		}
		window.Open();
	}

	private void SetCat (CatManager cat, int catNo, int identityNo, float scale) {
		cat.catNo = catNo;
		cat.identityNo = identityNo;
		cat.scale = scale;
		cat.ChangeAtlas(catNo, identityNo);
	}
}
