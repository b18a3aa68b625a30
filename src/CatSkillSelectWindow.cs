/*
 * Picks one cat from cage cageNo to drive a skill button, remembers that choice across sessions in
 * PlayerPrefs, and can build a vertical list of cat icons. Start runs CheckLoveMax only when at
 * least ten stage stars exist and use is set; it stores the result in the static UseCat and on the
 * button, or hides both skill objects when no cat qualifies. Update then refreshes the button's
 * alpha and the cool-down label each frame from UseCat. Open calls CreateCatIcon, which builds the
 * icons once through CheckAddCatIconList, skipping sold cats and, while loveMaxOnly is true, cats
 * not at max love.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cat skill select window
/// </summary>

public class CatSkillSelectWindow : MonoBehaviour {

#region PlayerPrefsKey
	const string SaveSkillCatNoKey = "SaveSkillCatNoKey";
	const string SaveSkillCatIdentityKey = "SaveSkillCatIdentityKey";
	/// <summary>
	/// A value of -1 means nothing is saved; CheckLoveMax looks for the remembered cat only when
	/// both keys differ from -1.
	/// </summary>
	public int SaveSkillCatNo {
		get {
			return PlayerPrefs.GetInt(SaveSkillCatNoKey, -1);
		}
		set {
			PlayerPrefs.SetInt(SaveSkillCatNoKey, value);
		}
	}
	public int SaveSkillCatIdentity {
		get {
			return PlayerPrefs.GetInt(SaveSkillCatIdentityKey, -1);
		}
		set {
			PlayerPrefs.SetInt(SaveSkillCatIdentityKey, value);
		}
	}
#endregion

	/// <summary>
	/// Row divides the icon count in CheckAddCatIconList, so with Row 1 each icon sits DistanceY
	/// (140) below the one before.
	/// </summary>
	const int Row = 1;
	const float DistanceX = 0;
	const float DistanceY = 140;

	[SerializeField]
	bool use = false;

	public CatIcon catIconBase;
	public MessageWindow catSelectWindow;
	public GameObject catSkillObject;
	public CatManager catSkillButton;
	public List<CatIcon> catIconList = new List<CatIcon>();

	bool create = false;

	public static Tbl_User_Item UseCat;

	public bool coolTime = false;
	public UILabel restTimeLabel;

	int cageNo = 0;

	bool loveMaxOnly = true;

	Vector3 pos;
	Vector3 scl;

	// Use this for initialization
	void Start () {
		// The static is cleared first, so Update stays idle unless a cat is chosen below.
		UseCat = null;
		Tbl_User_Item loveMaxCat = null;
		if ((SaveData.instance.data.stageStars.Count >= 10) &&
		    (use)) {
			loveMaxCat = CheckLoveMax();
		}
		if (loveMaxCat == null) {
			catSkillButton.gameObject.SetActive(false);
			catSkillObject.gameObject.SetActive(false);
		}
		else {
			UseCat = loveMaxCat;
			catSkillButton.SetCat(loveMaxCat, true);
		}
	}

	void Open() {
		CreateCatIcon();
		catSelectWindow.openFlag = true;
	}

	void Update() {
		if (catSkillButton == null ||
		    UseCat == null) {
			return;
		}
		catSelectWindow.text = MainManager.instance.GetLanguageIsJapanese(false) ? "お部屋にいると使えるよ" : "Can be used when the pet is in the house.";
		float second = 0;
		if (UseCat != null) {
			second = SaveData.instance.GetSkillCoolTime(UseCat.item_id, UseCat.state03);
			coolTime = second > 0;
		}
		else {
			coolTime = false;
		}
		// Full alpha only when not cooling down and state07 is positive; otherwise the sprite is
		// dimmed to 0.5.
		catSkillButton.catSprite.alpha = (!coolTime && (UseCat.state07 > 0)) ? 1f : 0.5f;
		// For second = 3725 this gives "01:02:05". Hours are taken modulo 60, so 61 hours shows as
		// "01".
		string restTime = ((int)(second/60/60) % 60).ToString("00") + ":" + ((int)(second/60) % 60).ToString("00") + ":" + ((int)(second) % 60).ToString("00");
		restTimeLabel.text = coolTime ? restTime : string.Empty;
	}

	/// <summary>
	/// Chooses in priority order: the cat remembered in PlayerPrefs, then the first with state07
	/// above zero, then the first non-null cat. The last two cases save their pick, and null is
	/// returned when the list is empty.
	/// </summary>
	Tbl_User_Item CheckLoveMax() {
		List<Tbl_User_Item> cageCats = CageManager.GetCageCats(cageNo);
		List<Tbl_User_Item> loveMaxCats = new List<Tbl_User_Item>();
		Mst_Cat mstCat = null;
		// 仲良しレベルMAXの猫、全てリストに詰める
		if (loveMaxOnly) {
			for (int i = 0, iMax = cageCats.Count; i < iMax; i++) {
				if (cageCats[i] == null) {
					continue;
				}
				if ((cageCats[i] != null) &&
				    (cageCats[i].use_flag == (int)ORMAccess.UseFlagType.Sell)) {
					continue;
				}
				mstCat = SaveData.instance.SearchCat(cageCats[i].item_id);
				if (CatManager.CheckLoveMax(cageCats[i].state01, cageCats[i].state02, cageCats[i].item_id, cageCats[i].state03, mstCat.need_stroke, mstCat.need_eat)) {
					loveMaxCats.Add(cageCats[i]);
				}
			}
		}
		else {
			// With the filter off, every cage cat is a candidate, sold ones included.
			loveMaxCats = cageCats;
		}
		// 前回利用した猫が仲良しMAXなら、その猫
		if ((SaveSkillCatNo != -1) &&
		    (SaveSkillCatIdentity != -1)) {
			for (int i = 0, iMax = loveMaxCats.Count; i < iMax; i++) {
				if (loveMaxCats[i] == null) {
					continue;
				}
				if ((loveMaxCats[i].item_id == SaveSkillCatNo) &&
				    (loveMaxCats[i].state03 == SaveSkillCatIdentity)
				    ) {
					return loveMaxCats[i];
				}
			}
		}
		// 使用フラグが立っているなら、その猫
		for (int i = 0, iMax = loveMaxCats.Count; i < iMax; i++) {
			if (loveMaxCats[i] == null) {
				continue;
			}
			if (loveMaxCats[i].state07 > 0) {
				SaveSkillCatNo = loveMaxCats[i].item_id;
				SaveSkillCatIdentity = loveMaxCats[i].state03;
				return loveMaxCats[i];
			}
		}
		// 使用フラグセットされた猫がいない場合は、リストにいる猫で
		for (int i = 0, iMax = loveMaxCats.Count; i < iMax; i++) {
			if (loveMaxCats[i] == null) {
				continue;
			}
			SaveSkillCatNo = loveMaxCats[i].item_id;
			SaveSkillCatIdentity = loveMaxCats[i].state03;
			return loveMaxCats[i];
		}
		return null;
	}

	/// <summary>
	/// The create flag makes this run once per instance; later calls return at once and keep the
	/// existing icons.
	/// </summary>
	public void CreateCatIcon() {
		if (create) {
			return;
		}
		create = true;
		catIconList.Clear();
		CatIcon copy = null;
		float itemRowStartX = 0;
		float itemRowStartY = catIconBase.transform.localPosition.y;
		// The template is shown only while it is cloned and hidden again at the end, so only the
		// copies stay visible.
		catIconBase.gameObject.SetActive(true);
		List<Tbl_User_Item> cageCats = CageManager.GetCageCats(cageNo);
		// Walking cat numbers 1 to CatMax orders the icons by item_id; every cage cat with a
		// matching id gets its own icon, including several with the same id.
		for (int i = 0, iMax = CatManager.CatMax; i < iMax; i++) {
			Tbl_User_Item targetCat = null;
			for (int j = 0, jMax = cageCats.Count; j < jMax; j++) {
				if (cageCats[j] == null) {
					continue;
				}
				if (cageCats[j].item_id == i + 1) {
					targetCat = cageCats[j];
					CheckAddCatIconList(copy, targetCat, i + 1, true, itemRowStartX, itemRowStartY);
				}
			}
		}
		catIconBase.gameObject.SetActive(false);
	}

	void CheckAddCatIconList(CatIcon copy, Tbl_User_Item tbl_cat, int catNo, bool openFlag, float iconStartX, float iconStartY) {
		bool find = true;
		Mst_Cat mstCat = null;
		if (
			(tbl_cat != null) &&
			(tbl_cat.use_flag == (int)ORMAccess.UseFlagType.Sell)
			) {
			return;
		}
		// A master entry with stage_no -1 is hidden only when openFlag is false; CreateCatIcon
		// always passes true.
		for (int i = 0, iMax = SaveData.instance.mst_catList.Count; i < iMax; i++) {
			if (SaveData.instance.mst_catList[i].id == catNo) {
				if (SaveData.instance.mst_catList[i].stage_no == -1 &&
				    !openFlag) {
					find = false;
				}
				else {
					find = true;
				}
				mstCat = SaveData.instance.mst_catList[i];
				break;
			}
		}
		if (!find) {
			return;
		}
		//全部表示しない仕様の場合
		if (
			loveMaxOnly &&
			!CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat)
			) {
			return;	
		}
		copy = GameObject.Instantiate(catIconBase) as CatIcon;
		copy.transform.name = "CatIcon" + catNo;
		copy.transform.parent = catIconBase.transform.parent;
		copy.transform.localScale = catIconBase.transform.localScale;
		copy.transform.localEulerAngles = catIconBase.transform.localEulerAngles;
		pos = catIconBase.transform.localPosition;
		// The offset grows with icons already added: the third icon (count 2) is placed 280 below
		// iconStartY.
		pos.y = iconStartY - (DistanceY * (catIconList.Count / Row));
		copy.transform.localPosition = pos;
		copy.catManager.catNo = catNo;
		copy.catManager.iconFlag = true;
		copy.nameLabel.text = string.Empty;
		if (openFlag) {
			copy.catManager.identityNo = tbl_cat.state03;
			copy.transform.name += "_" + copy.catManager.identityNo;
			if (tbl_cat.state04 > 0) {
				// state04 is read as a percentage, so 50 gives scale 0.5; zero or negative keeps
				// the default.
				copy.catManager.scale = tbl_cat.state04 / 100f;
			}
			copy.useFlag = tbl_cat.use_flag;
			// Waiting cats are shown with the Get flag.
			if (copy.useFlag == (int)ORMAccess.UseFlagType.Waiting) {
				copy.useFlag = (int)ORMAccess.UseFlagType.Get;
			}
			copy.nameLabel.text = tbl_cat.name;
			// A state04 from 1 to 99 shows the baby marker.
			if (tbl_cat.state04 != 0 &&
			    tbl_cat.state04 < 100) {
				copy.babySprite.gameObject.SetActive(true);
			}
			if (CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat)) {
				copy.loveSprite.gameObject.SetActive(true);
				copy.loveMaxLabel.gameObject.SetActive(true);
			}
			else {
				copy.loveMaxLabel.gameObject.SetActive(false);
			}
			copy.loveMeterSprite.fillAmount = CatManager.CheckLoveFillAmount(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat);
			copy.item = tbl_cat;
			copy.mstCat = mstCat;
		}
		copy.gameObject.SetActive(true);
		catIconList.Add(copy);
	}
}
