/*
 * Drives one racer through a race, every frame, from its position relative to a hurdle object and
 * a food object. Start and OnValidate call Init, which builds per-type outfit lists. SetDress then
 * loads item numbers from rival data or save data into those lists. Update switches between run,
 * eat, jump, give-up and finish poses, and it also moves the stamina state held in the shared
 * RunSpeed. The debug Up, Down and slider handlers go through ChangeDressItemNo, which checks
 * every item number against DressUp.TypeItemMax.
 */
using UnityEngine;
using System.Collections.Generic;

public class RootHumSter : MonoBehaviour {
	public bool cpuFlag;
	public Mst_Race_Rival rivalData;
	public int gluttonous;
	public int guts;
	public GameObject run;
	public GameObject hurdle;
	public GameObject eat;
	public GameObject giveUp;
	public GameObject playerMark;
	public GameObject sweat;
	public GameObject none;
	public GameObject stroke;
	public GameObject jump;
	public bool jumpFlag;
	public MessageWindow hukidashi;
	public GameObject hukidashi2;
	public GameObject hukidashi2_2;
	private float animationTime;
	public UISprite food;
	public UILabel animationLabel;
	public GameObject hurdleobj;
	public GameObject foodobj;
	public RunSpeed runspeed;
	[SerializeField]
	private UISprite staminaGauge;
	private bool missFlag;
	private float missTime;
	public int ranking;
	public bool goleFlag;
	public MessageWindow rankWindow;
	public UISprite rankSprite;
	public TapPoint tapPoint;
	[SerializeField]
	private bool dressSet;
	public int cpuLevel = 5;
	public int eatNum = 1000;
	public float staminaMAX = 100f;
	public float staminaCurrent = 100f;
	private float staminaRecover = 1f;
	[SerializeField]
	private List<DressUpList> dressUpListList = new List<DressUpList>();
	[SerializeField]
	private List<Dress> dressList = new List<Dress>();
	[SerializeField]
	private List<UIProgressBar> volumeList = new List<UIProgressBar>();
	private bool debug = true;

	void OnValidate() {
		Init();
	}

	void Start() {
		// A CPU jumps the hurdle with a chance of cpuLevel*10 percent: level 5 gives a 50% chance,
		// and level 10 or more always jumps.
		if (cpuFlag) {
			if (Random.Range(0, 100) < cpuLevel * 10) {
				jumpFlag = true;
			}
			hukidashi2.SetActive(false);
		}
		Init();
		SetDress();
	}

	void Init() {
		// The lists are rebuilt only when dressSet is ticked. The flag then clears itself, so this
		// runs once per tick through OnValidate rather than on every edit.
		if (dressSet) {
			dressSet = false;
			dressUpListList = new List<DressUpList>();
			dressList = new List<Dress>();
			List<DressUp> dressUps = new List<DressUp>();
			dressUps.AddRange(GetComponentsInChildren<DressUp>(true));
			for (int i = 0, max = (int)DressUp.Type.Max; i < max; i++) {
				DressUp.Type type = (DressUp.Type)i;
				DressUpList dressUpList = new DressUpList();
				dressUpList.name = type.ToString();
				dressList.Add(new Dress(type.ToString(), type, 0));
				for (int j = 0, count = dressUps.Count; j < count; j++) {
					if (dressUps[j] == null || dressUps[j].type != type) {
						continue;
					}
					// Parts of other types and destroyed references are skipped, so each part
					// lands only in its own type's list.
					dressUps[j].Set();
					dressUpList.dressupList.Add(dressUps[j]);
				}
				dressUpListList.Add(dressUpList);
			}
		}
		// Every Init refills stamina, including the one run from OnValidate.
		staminaCurrent = staminaMAX;
	}

	public void SetDress() {
		if (SaveData.instance != null) {
			for (int i = 0, max = (int)DressUp.Type.Max; i < max; i++) {
				DressUp.Type type = (DressUp.Type)i;
				if (cpuFlag && rivalData != null) {
					switch (type) {
					case DressUp.Type.clothes:
						ChangeDressItemNo(type, rivalData.clothes_item);
						break;
					case DressUp.Type.face:
						ChangeDressItemNo(type, rivalData.face_item);
						break;
					case DressUp.Type.head:
						ChangeDressItemNo(type, rivalData.head_item);
						break;
					}
				} else {
					ChangeDressItemNo(type, SaveData.instance.GetUseDress(type));
				}
			}
		}
		// This runs even without SaveData, so the parts still get the item numbers already in
		// dressList.
		for (int i = 0, count = dressList.Count; i < count; i++) {
			if (dressList[i] == null) {
				continue;
			}
			ChangeDress(dressList[i].type);
		}
	}

	void Update() {
		if (cpuFlag) {
			playerMark.SetActive(false);
		} else {
			playerMark.SetActive(true);
			tapPoint.changeSpriteFlag = false;
		}

		// After the goal, this branch runs every frame. It pins the runner and rank window in
		// place, picks the rank sprite and pose, and returns before any movement or stamina logic.
		if (goleFlag) {
			transform.localPosition = Vector3.right * 2990f;
			run.SetActive(false);
			giveUp.SetActive(false);
			rankWindow.transform.localPosition = new Vector3(2690f, -17.8f, 0f);
			rankWindow.Open();
			switch (ranking) {
			case 1:
				rankSprite.spriteName = "race_ranking_1";
				jump.SetActive(true);
				break;
			case 2:
				rankSprite.spriteName = "race_ranking_2";
				stroke.SetActive(true);
				break;
			case 3:
				rankSprite.spriteName = "race_ranking_3";
				none.SetActive(true);
				break;
			case 4:
				rankSprite.spriteName = "race_ranking_4";
				giveUp.SetActive(true);
				hukidashi2_2.SetActive(false);
				break;
			}
			return;
		}

		// The jump starts only inside the 50-unit window from the hurdle's x onward. jumpFlag must
		// already be set, either by the CPU roll or by the player.
		if (!hurdle.activeSelf && jumpFlag) {
			if (transform.localPosition.x >= hurdleobj.transform.localPosition.x
				&& transform.localPosition.x <= hurdleobj.transform.localPosition.x + 50f) {
				run.SetActive(false);
				hurdle.SetActive(true);
				hurdleobj.SetActive(false);
				hukidashi.Close();
				animationTime = 0f;
			}
		}

		// Each frame past the food takes 1 + gluttonous/100 bites, using integer division. With
		// gluttonous 250 that is 3 per frame, and 1000 portions last about 334 frames.
		if (eatNum > 0 && transform.localPosition.x >= foodobj.transform.localPosition.x + 40f) {
			run.SetActive(false);
			eat.SetActive(true);
			eatNum -= 1 + gluttonous / 100;
			if (cpuFlag) {
				// A CPU takes an extra bite with a chance of cpuLevel*2 percent, which is 10% at
				// level 5.
				if (Random.Range(0, 100) < cpuLevel * 2) {
					eatNum -= 1 + gluttonous / 100;
				}
			} else {
				tapPoint.changeSpriteFlag = true;
			}
		} else if (!hurdle.activeSelf && eatNum <= 0) {
			run.SetActive(true);
			eat.SetActive(false);
		}

		if (runspeed.staminaFlag == 2) {
			run.SetActive(false);
			giveUp.SetActive(true);
			hukidashi2_2.SetActive(!cpuFlag);
			if (!cpuFlag) {
				tapPoint.changeSpriteFlag = true;
			}
		}

		// The food sprite shows how much is left: above 600 is full, 301 to 600 is the middle
		// sprite, 1 to 300 is the last sprite, and at 0 the sprite is hidden.
		if (eatNum <= 0) {
			food.enabled = false;
		} else if (eatNum <= 300) {
			food.spriteName = "food_1_3";
		} else if (eatNum <= 600) {
			food.spriteName = "food_1_2";
		} else {
			food.spriteName = "food_1_1";
		}

		if (hurdle.activeSelf) {
			animationTime += Time.deltaTime;
			// After 1.5 seconds in the hurdle pose, the runner is moved 300 units forward to land
			// past the hurdle.
			if (animationTime >= 1.5f) {
				run.SetActive(true);
				hurdle.SetActive(false);
				transform.localPosition += Vector3.right * 300f;
			}
		} else {
			float staminaRate = staminaCurrent / staminaMAX;
			if (!cpuFlag) {
				staminaGauge.fillAmount = staminaRate;
			}
			if (runspeed.staminaFlag != 2) {
				// Stamina bands: above 60% clears the tired state. From 20% to 60% the current
				// state is kept, so a runner recovering from tired stays tired until it passes
				// 60%. Above 0% up to 20% is tired and sweating, and 0 or below is exhausted.
				if (staminaRate > 0.6f) {
					runspeed.staminaFlag = 0;
					sweat.SetActive(false);
				} else if (staminaRate > 0.2f) {
					sweat.SetActive(false);
				} else if (staminaRate > 0f) {
					runspeed.staminaFlag = 1;
					sweat.SetActive(true);
				} else {
					runspeed.staminaFlag = 2;
				}
			} else {
				// While exhausted, runspeed.timer is held at 2 every frame.
				runspeed.timer = 2f;
				// Recovery scales with (100 + guts)/100 in integer division, so guts 0 to 99 gives
				// 1x and guts 100 gives 2x. With 1x, the player refills from empty in about 1/0.07
				// ≈ 14.3 s, and a CPU in about 1/0.35 ≈ 2.9 s.
				if (staminaCurrent / staminaMAX < staminaRecover) {
					if (!cpuFlag) {
						staminaCurrent += staminaMAX * staminaRecover * 0.07f * Time.deltaTime * ((100 + guts) / 100);
						tapPoint.changeSpriteFlag = true;
					} else {
						staminaCurrent += staminaMAX * staminaRecover * 0.35f * Time.deltaTime * ((100 + guts) / 100);
					}
				} else {
					runspeed.staminaFlag = 0;
					run.SetActive(true);
					giveUp.SetActive(false);
				}
			}
		}

		// A runner without jumpFlag gets the prompt inside the 60 units just before the hurdle. A
		// CPU's prompt object is deactivated but still opened, so its openFlag can trigger the
		// miss below.
		if (!jumpFlag
			&& transform.localPosition.x >= hurdleobj.transform.localPosition.x - 60f
			&& transform.localPosition.x <= hurdleobj.transform.localPosition.x) {
			if (cpuFlag) {
				hukidashi.gameObject.SetActive(false);
				hukidashi.Open();
			} else {
				hukidashi.Open();
			}
		} else if (hukidashi.openFlag) {
			missFlag = true;
			AnimationLabelMiss();
			hukidashi.Close();
			tapPoint.changeSpriteFlag = true;
		}

		if (missFlag) {
			// The miss pose starts only once the runner is 80 units past the hurdle. missTime
			// keeps adding up while the runner stays there, and after 3 seconds the runner starts
			// running again.
			if (transform.localPosition.x >= hurdleobj.transform.localPosition.x + 80f) {
				hurdleobj.SetActive(false);
				run.SetActive(false);
				giveUp.SetActive(true);
				hukidashi2_2.SetActive(false);
				missTime += Time.deltaTime;
				if (missTime > 3f) {
					missFlag = false;
					run.SetActive(true);
					giveUp.SetActive(false);
				}
			}
		}

		// Stamina drains by 0.04 times the current x speed on each frame, not each second. This
		// applies only in Run mode, while not eating, and while not exhausted.
		if (RaceModeManager.CurrentMode == RaceModeManager.Mode.Run && !eat.activeSelf && runspeed.staminaFlag != 2) {
			staminaCurrent -= 0.04f * runspeed.currentspeed.x;
		}
	}

	public void AnimationLabelGood() {
		animationLabel.text = "Good!";
		animationLabel.enabled = true;
		animationLabel.transform.localPosition = new Vector3(132f, 37f, 0f);
		// iTween floats the label up to local y 70 and then calls AnimationLabelEnd on this object
		// to hide it.
		iTween.MoveTo(animationLabel.gameObject, iTween.Hash("y", 70f, "islocal", true, "oncomplete", "AnimationLabelEnd", "oncompletetarget", gameObject));
	}

	void AnimationLabelMiss() {
		animationLabel.text = "Miss";
		animationLabel.enabled = true;
		animationLabel.transform.localPosition = new Vector3(132f, 37f, 0f);
		iTween.MoveTo(animationLabel.gameObject, iTween.Hash("y", 70f, "islocal", true, "oncomplete", "AnimationLabelEnd", "oncompletetarget", gameObject));
	}

	void AnimationLabelEnd() {
		animationLabel.enabled = false;
	}

	void ChangeDress(DressUp.Type type) {
		int index = (int)type;
		if (dressUpListList == null || dressUpListList.Count <= index) {
			return;
		}
		for (int i = 0, count = dressUpListList[index].dressupList.Count; i < count; i++) {
			if (dressUpListList[index].dressupList[i] == null) {
				continue;
			}
			// Copies the stored item number to every part of this type. dressList and
			// dressUpListList must have the same indexing for this to work.
			dressUpListList[index].dressupList[i].ItemNo = dressList[index].itemNo;
		}
	}

	public bool ChangeDressItemNo(DressUp.Type type, int itemNo) {
		if (!CheckDress(type, itemNo)) {
			return false;
		}
		dressList[(int)type].itemNo = itemNo;
		ChangeDress(type);
		return true;
	}

	public bool CheckDress(DressUp.Type type, int itemNo) {
		// Valid item numbers run from 0 to TypeItemMax inclusive. Any index outside dressList is
		// refused, so bad values are ignored instead of throwing.
		if (dressList == null || dressList.Count <= (int)type || itemNo < 0 || itemNo > DressUp.TypeItemMax[(int)type]) {
			return false;
		}
		return true;
	}

	void Up(string index) {
		if (!debug) {
			return;
		}
		int typeIndex = 0;
		// The string argument is the type index, for example "0" for type 0. If it does not parse,
		// nothing happens.
		if (int.TryParse(index, out typeIndex)) {
			DressUp.Type type = (DressUp.Type)typeIndex;
			int itemNo = dressList[typeIndex].itemNo + 1;
			// Going above the maximum wraps back to item 0, and Down wraps below 0 to the maximum,
			// so the slider cycles both ways.
			if (itemNo > DressUp.TypeItemMax[typeIndex]) {
				itemNo = 0;
			}
			if (ChangeDressItemNo(type, itemNo)) {
				ChangeStep(typeIndex, itemNo);
			}
		}
	}

	void Down(string index) {
		if (!debug) {
			return;
		}
		int typeIndex = 0;
		if (int.TryParse(index, out typeIndex)) {
			DressUp.Type type = (DressUp.Type)typeIndex;
			int itemNo = dressList[typeIndex].itemNo - 1;
			if (itemNo < 0) {
				itemNo = DressUp.TypeItemMax[typeIndex];
			}
			if (ChangeDressItemNo(type, itemNo)) {
				ChangeStep(typeIndex, itemNo);
			}
		}
	}

	void ChangeStep(int i, int itemNo) {
		if (!debug) {
			return;
		}
		// Turns an item number into a slider position. With 5 steps each step is 0.25, so item 2
		// becomes 0.5.
		float value = 1f / (volumeList[i].numberOfSteps - 1f) * itemNo;
		volumeList[i].value = value;
	}

	public void ChangeVolume(DressUp.Type type) {
		if (!debug) {
			return;
		}
		ChangeStep(type);
	}

	public void ChangeVolumehead() {
		if (!debug) {
			return;
		}
		ChangeVolume(DressUp.Type.head);
	}

	public void ChangeVolumeclothes() {
		if (!debug) {
			return;
		}
		ChangeVolume(DressUp.Type.clothes);
	}

	public void ChangeVolumeface() {
		if (!debug) {
			return;
		}
		ChangeVolume(DressUp.Type.face);
	}

	void ChangeStep(DressUp.Type type) {
		if (!debug) {
			return;
		}
		// Does the reverse for the slider that sent the event: 0.5 with 5 steps gives 0.5/0.25 =
		// 2. The cast cuts off any fraction, and out-of-range results are refused by
		// ChangeDressItemNo.
		float step = UIProgressBar.current.value / (1f / (UIProgressBar.current.numberOfSteps - 1f));
		ChangeDressItemNo(type, (int)step);
	}

	[System.Serializable]
	public class DressUpList {
		[HideInInspector]
		public string name;
		public List<DressUp> dressupList = new List<DressUp>();
	}

	[System.Serializable]
	public class Dress {
		[HideInInspector]
		public string name;
		[HideInInspector]
		public DressUp.Type type;
		public int itemNo;

		public Dress(string name, DressUp.Type type, int itemNo) {
			this.name = name;
			this.type = type;
			this.itemNo = itemNo;
		}
	}
}
