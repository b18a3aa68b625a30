/*
 * Drives the hamster's look on top of CatManager. Init runs from OnEnable and from inspector
 * edits; it gathers child DressUp pieces into per-type lists and links each motion entry to the
 * child Animator of the same name. Costume choices go into dressList through ChangeDressItemNo,
 * and the next Update pushes them to every matching DressUp. Update also mirrors the cage's hurdle
 * and swing sprites. ChangeAnimator shows only the Animator object that belongs to the current
 * motion, and the debug-only coordinator code ties slider bars to the costume numbers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> ハムスターアニメーション </summary>
public class HamsterAnimation : CatManager {
	/// <summary>
	/// Ticking this in the inspector triggers OnValidate, which rebuilds both costume lists once
	/// and clears the flag.
	/// </summary>
	[SerializeField]
	private bool dressSet = false;				// 衣装リスト更新
	[SerializeField]
	private bool animatorSet = false;			// アニメーション更新
	[SerializeField]
	private bool debugVolumeSet = false;		// 衣装切替ボリューム更新

	/// <summary> コーディネータ用フラグ </summary>
	private bool debug = false;					// コーディネータ出力フラグ

	/// <summary> ハードルの画像 </summary>
	[SerializeField]
	private UISprite hurdleSprite1;
	[SerializeField]
	private UISprite hurdleSprite2;
	/// <summary> ブランコの画像 </summary>
	[SerializeField]
	private UISprite swingSprite1;
	[SerializeField]
	private UISprite swingSprite2;

	/// <summary> ドレスアップリスト </summary>
	[SerializeField]
	private List<DressUpList> dressUpListList = new List<DressUpList>();

	[System.Serializable]
	public class DressUpList {
		[HideInInspector]
		public string name;
		public List<DressUp> dressupList = new List<DressUp>();
	}

	/// <summary> 衣装のアイテムNO </summary>
	[SerializeField]
	private List<Dress> dressList = new List<Dress>();

	[System.Serializable]
	public class Dress {
		[HideInInspector]
		public string name;
		[HideInInspector]
		public DressUp.Type type;
		public int itemNo;

		public Dress (string name, DressUp.Type type, int itemNo) {
			this.name = name;
			this.type = type;
			this.itemNo = itemNo;
		}
	}

	/// <summary> アニメーションを動かしている時は一緒にしなくても良いもの </summary>
	private readonly string[,] SpecialMoveActionList = new string[,] {
		{"StrokeStomach", "Stroke"},
		{"Stroll", "Scratch"},
		{"TouchWalk", "Walk"},
		{"TouchRun", "Run"},
		{"SeeToy", "Stroke"},
		{"ChaseToy", "Run"},
	};

	/// <summary> コーディネータ </summary>
	[SerializeField]
	private List<UIProgressBar> volumeList = new List<UIProgressBar>();

	void OnValidate() {
		Init();
	}

	/// <summary>
	/// Both flags are forced on, so every enable relinks the animators and resets the sliders,
	/// while dressSet keeps its stored value.
	/// </summary>
	void OnEnable() {
		InitOnEnable();
		animatorSet = true;
		debugVolumeSet = true;
		Init();
		animationFlag = true;
		catMotion[(int)MotionType.NutSitdown_A].motionTime = 1.3f;
		SetDress();
	}

	void Init() {
		if (dressSet) {
			dressSet = false;
			dressUpListList = new List<DressUpList>();
			DressUpList dressUpList = new DressUpList();
			dressList = new List<Dress>();
			List<DressUp> _dressUpList = new List<DressUp>();
			_dressUpList.AddRange(GetComponentsInChildren<DressUp>(true));
			
			DressUp.Type type = DressUp.Type.Max;
			// Both lists are filled in DressUp.Type order, so index i in dressList and in
			// dressUpListList always belongs to type i, and ChangeDress and ChangeDressItemNo
			// index by that. Each new Dress starts at item 0.
			for (int i = 0, length = (int)DressUp.Type.Max; i < length; i++) {
				type = (DressUp.Type) i;
				dressUpList = new DressUpList();
				dressUpList.name = type.ToString();
				dressList.Add(new Dress(type.ToString(), type, 0));
				for (int j = 0, length2 = _dressUpList.Count; j < length2; j++) {
					if (_dressUpList[j] == null || _dressUpList[j].type != type) {
						continue;
					}
					_dressUpList[j].Set();
					dressUpList.dressupList.Add(_dressUpList[j]);
				}
				dressUpListList.Add(dressUpList);
			}
		}
		
		if (animatorSet) {
			animatorSet = false;
			List<Animator> animatorList = new List<Animator>();
			animatorList.AddRange(GetComponentsInChildren<Animator>(true));
			
			// catMotion index i is read as MotionType i. An entry is linked only when a child
			// Animator's object name equals that enum name, and entries with no match keep their
			// previous animator.
			for (int i = 0, length = catMotion.Count; i < length; i++) {
				for (int j = 0, length2 = animatorList.Count; j < length2; j++) {
					if (animatorList[j] == null) {
						continue;
					}
					if (animatorList[j].name == ((MotionType) i).ToString()) {
						catMotion[i].animator = animatorList[j];
						catMotion[i].motionName = animatorList[j].name;
						break;
					}
				}
			}
		}

		if (debug && debugVolumeSet) {
			DressUp.Type type = DressUp.Type.Max;
			for (int i = 0, length = (int)DressUp.Type.Max; i < length; i++) {
				type = (DressUp.Type) i;
				volumeList[i].onChange.Clear();
				volumeList[i].onChange.Add(new EventDelegate(this, "ChangeVolume" + type.ToString()));
				// There is one slider step per item number; for example, a TypeItemMax of 4 gives
				// 5 steps for items 0 to 4.
				volumeList[i].numberOfSteps = DressUp.TypeItemMax[i] + 1;
				volumeList[i].value = 0f;
			}
		}
	}

	/// <summary> 服を着る </summary>
	public void SetDress() {
		// Without SaveData the current choices stay, and CheckDress refuses out-of-range saved
		// numbers.
		if (SaveData.instance != null) {
			DressUp.Type type = DressUp.Type.Max;
			for (int i = 0, length = (int)DressUp.Type.Max; i < length; i++) {
				type = (DressUp.Type) i;
				ChangeDressItemNo(type, SaveData.instance.GetUseDress(type));
			}
		}
	}

	void Update () {
		// Every stored costume number is reapplied each frame, so a change made by
		// ChangeDressItemNo shows up here rather than at once.
		for (int i = 0, length = dressList.Count; i < length; i++) {
			if (dressList[i] == null) {
				continue;
			}
			ChangeDress(dressList[i].type);
		}
		base.Update();

		UpdateHurdle();				// ハードル更新
		UpdateSwing();				// ブランコ更新
	}

	protected override void ChangeAnimator() {
		string _motionType = string.Empty;
		for (int i = 0, length = catMotion.Count; i < length; i++) {
			if (catMotion[i] == null || catMotion[i].animator == null) {
				continue;
			}
			_motionType = motionType.ToString();
			// SpecialMoveActionList maps some motions onto another motion's Animator; for example,
			// TouchWalk shows the Walk object. Motions not listed use their own name.
			for (int j = 0, length2 = SpecialMoveActionList.GetLength(0); j < length2; j++) {
				if (SpecialMoveActionList[j, 0] == null) {
					continue;
				}
				if (SpecialMoveActionList[j, 0] == _motionType) {
					_motionType = SpecialMoveActionList[j, 1];
					break;
				}
			}
			// Only Animators whose motionName matches stay active, and all others are switched
			// off.
			catMotion[i].animator.gameObject.SetActive(catMotion[i].motionName == _motionType);
		}
	}

	/// <summary> 服を着る </summary>
	private void ChangeDress(DressUp.Type type) {
		int _type = (int)type;
		// ないもの
		if (dressUpListList == null || dressUpListList.Count <= _type) {
			return;
		}
		// Every DressUp of this type gets the same item number.
		for (int i = 0, length = dressUpListList[_type].dressupList.Count; i < length; i++) {
			if (dressUpListList[_type].dressupList[i] == null) {
				continue;
			}

			dressUpListList[_type].dressupList[i].ItemNo = dressList[_type].itemNo;
		}
	}

	/// <summary> 服の変更 (着る事はしていない) </summary>
	public bool ChangeDressItemNo(DressUp.Type type, int itemNo) {
		// Valid numbers run from 0 to the type's TypeItemMax, inclusive. Anything else, or a type
		// beyond dressList, leaves the choice unchanged and returns false.
		if (! CheckDress(type, itemNo)) {
			return false;
		}
		dressList[(int)type].itemNo = itemNo;

		return true;
	}

	/// <summary> 設定できるか </summary>
	public bool CheckDress(DressUp.Type type, int itemNo) {
		// ないもの
		if (dressList == null || dressList.Count <= (int)type || itemNo < 0 || itemNo > DressUp.TypeItemMax[(int)type]) {
			return false;
		}
		return true;
	}

	/// <summary> ハードル更新 </summary>
	private void UpdateHurdle() {
		if ( ! hurdleFlag || cageManager == null || cageManager.hurdle == null) {
			return;
		}
		if (hurdleSprite1 != null) {
			// Both sprites copy the hurdle item's current sprite, so the hamster's copy follows
			// whichever hurdle is placed.
			hurdleSprite1.spriteName = cageManager.hurdle.itemSprite.spriteName;
		}
		if (hurdleSprite2 != null) {
			hurdleSprite2.spriteName = cageManager.hurdle.itemSprite.spriteName;
		}
	}

	/// <summary> ブランコ更新 </summary>
	private void UpdateSwing() {
		if ( ! swingFlag || cageManager == null || cageManager.swing == null) {
			return;
		}
		if (swingSprite1 != null) {
			swingSprite1.spriteName = cageManager.swing.itemSprite.spriteName;
		}
		if (swingSprite2 != null) {
			// The second swing sprite takes the swing's roof picture rather than its item sprite.
			swingSprite2.spriteName = cageManager.swing.roof.spriteName;
		}
	}

	/// <summary> コーディネータの次へ </summary>
	void Up (string index) {
		if ( ! debug) {
			return;
		}
		int _index = 0;
		// The text is read as the DressUp.Type ordinal, and text that is not a number is ignored.
		if (int.TryParse(index, out _index)) {
			DressUp.Type type = (DressUp.Type) _index;
			int itemNo = dressList[_index].itemNo + 1;
			// Past the top number it wraps to 0, and Down wraps the other way, to TypeItemMax.
			if (itemNo > DressUp.TypeItemMax[_index]) {
				itemNo = 0;
			}
			if (ChangeDressItemNo(type, itemNo)) {
				ChangeStep(_index, itemNo);
			}
		}
	}

	/// <summary> コーディネータ前へ </summary>
	void Down (string index) {
		if ( ! debug) {
			return;
		}
		int _index = 0;
		if (int.TryParse(index, out _index)) {
			DressUp.Type type = (DressUp.Type) _index;
			int itemNo = dressList[_index].itemNo - 1;
			if (itemNo < 0) {
				itemNo = DressUp.TypeItemMax[_index];
			}
			if (ChangeDressItemNo(type, itemNo)) {
				ChangeStep(_index, itemNo);
			}
		}
	}

	/// <summary> 変更量をスライドバーへ反映 </summary>
	private void ChangeStep(int i, int itemNo) {
		if ( ! debug) {
			return;
		}
		// Maps the item number to a slider value from 0 to 1; for example, 5 steps and item 2 give
		// 1/4 * 2 = 0.5.
		float value = 1f / (volumeList[i].numberOfSteps - 1f) * itemNo;
		volumeList[i].value = value;
	}

	/// <summary> 変更量を変更 </summary>
	public void ChangeVolume(DressUp.Type type) {
		if ( ! debug) {
			return;
		}
		ChangeStep(type);
	}

	/// <summary>
	/// The name is ChangeVolume plus the type name, so Init can register it by string as the
	/// slider's change handler.
	/// </summary>
	public void ChangeVolumehead() {
		if ( ! debug) {
			return;
		}
		ChangeVolume(DressUp.Type.head);
	}

	public void ChangeVolumeclothes() {
		if ( ! debug) {
			return;
		}
		ChangeVolume(DressUp.Type.clothes);
	}

	public void ChangeVolumeface() {
		if ( ! debug) {
			return;
		}
		ChangeVolume(DressUp.Type.face);
	}

	/// <summary> 変更量から衣装変更 </summary>
	private void ChangeStep(DressUp.Type type) {
		if ( ! debug) {
			return;
		}
		// Reverses the mapping in the other ChangeStep: 0.5 on a 5-step bar gives 0.5 / 0.25 = 2,
		// and the cast drops any fraction.
		float value = UIProgressBar.current.value / (1f / (UIProgressBar.current.numberOfSteps - 1f));
		ChangeDressItemNo(type, (int) value);
	}
}
