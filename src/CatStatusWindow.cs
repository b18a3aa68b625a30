/*
 * Shows one cat's profile: Open records which cat it is (number, identity, scale), fills the
 * static labels and refreshes the status, and while the window is open Update re-reads the saved
 * record about once a second. A scale below 1 marks a baby, which gets a taller panel and a
 * goodbye button worth one diamond. The goodbye is a chain of iTween animations in which each
 * completion names the next method by string: StartGoodByeAnimation, MoveCenterAnimation,
 * MoveLookAnimation, MoveOtherHouseAnimation, ScaleAnimation, HeartAnimation, then EndAnimation.
 * That last step marks the cat sold, grants the diamond, reports the action and reloads the scene.
 * The houseScale field is shared between each house pulse and the callback that restores it.
 */
using UnityEngine;

public class CatStatusWindow : MonoBehaviour
{
    /// <summary>
    /// Diamonds granted per goodbye; it is shown on the button and sent as action_state01.
    /// </summary>
    private const int SellDiamond = 1;
    /// <summary>
    /// Seconds between status refreshes while the window is open.
    /// </summary>
    private const float UpdateTime = 1.0f;
    /// <summary>
    /// Pulse factor for the houses; a house at scale 1 grows to 1.2, then eases back.
    /// </summary>
    private const float heartScaleUp = 1.2f;
    private const float houseScaleTime = 0.35f;
    private const float scaleTime = 0.5f;
    private const float lookTime = 1.5f;
    private const float moveTime = 2.0f;

    public CageManager cageManager;
    public CatManager iconSprite;
    public CatIcon catIcon;
    public MessageWindow catStatusWindow;
    public NameInputWindow catNameInputWindow;
    public UILabel titleLabel;
    public UILabel catNameDesLabel;
    public UILabel strokeNumDesLabel;
    public UILabel eatNumDesLabel;
    public UILabel catNameLabel;
    public UILabel strokeNumLabel;
    public UILabel eatNumLabel;
    public UILabel noNameLabel;
    public UILabel loveDesLabel;
    public UISprite loveBarSprite;
    public UILabel loveMaxLabel;
    public UILabel nameButtonLabel;
    public UISprite mixButtonSprite;
    public UILabel breedLabel;
    public UILabel skillLabel;
    public bool babyFlag;
    public UISprite babyIconSprite;
    public UISprite background;
    public GameObject sellButton;
    public UILabel desLabel;
    public UILabel numLabel;
    /// <summary>
    /// Counts down only while the window is open; UpdateStatus sets it back to UpdateTime.
    /// </summary>
    public float updateTimer = UpdateTime;
    public MessageWindow checkWindow;
    public MessageWindow goodByeWindow;
    public GameObject babyMove;
    public GameObject babyScale;
    public CatManager babySprite;
    public UISprite myHouseSprite;
    public UISprite otherHouseSprite;
    public GameObject heartObject;
    public Vector3 babyStartPosMy;
    public Vector3 babyEndPosMy;
    public Vector3 babyStartPosOther;
    public Vector3 babyEndPosOther;
    public Vector3 heartStartPos;
    public Vector3 heartEndPos;

    public Mst_Cat catMst;
    public Tbl_User_Item catData;
    public Mst_Skill skillMst;
    /// <summary>
    /// A house's scale before it pulses, read back by MyHouseScaleEnd or OtherHouseScaleEnd;
    /// HeartAnimation overwrites it with the other house's scale.
    /// </summary>
    private Vector3 houseScale;

    private void Awake()
    {
    }
    
    private void Start()
    {
    }

    private void Update()
    {
        if (!catStatusWindow.openFlag)
        {
            return;
        }

         // When the countdown crosses zero UpdateStatus runs and reloads the timer, so refreshes
         // repeat roughly every second; a zero or negative timer would stop them.
         if (updateTimer > 0)
        {
            updateTimer -= Time.deltaTime;
            if (updateTimer <= 0)
            {
                UpdateStatus();
            }
        }
    }

    private void UpdateStatus()
    {
        updateTimer = UpdateTime;
        // The record is found by the catNo and identityNo that Open set on iconSprite; if none is
        // found every label keeps its previous text.
        catData = SaveData.instance.oRMAccess.GetDataItemOne( ORMAccess.CategoryType.Cat, iconSprite.catNo, iconSprite.identityNo );
        if( catData != null )
        {
            catMst = SaveData.instance.SearchCat(catData.item_id);
            if (catMst != null)
           {
                 breedLabel.text = MainManager.Japanese(false) ?  catMst.name : catMst.name_en;

                
                // Skill ids are shifted down by one before lookup, so skill_id 3 reads index 2;
                // the blank-line separator is added only when the first description is not empty.
                skillLabel.text =
                    SaveData.instance.GetSkillDescription(catMst.skill_id - 1);

                if (!string.IsNullOrEmpty(skillLabel.text))
                {
                    skillLabel.text += "\n\n";
                }
                skillLabel.text +=
                    SaveData.instance.GetSkillDescription(catMst.skill_score_id - 1);
                    
            }
            else
            {
                 breedLabel.text = string.Empty;
            }
            
            catNameLabel.text = catData.name;
            if (catIcon)
            {
                catIcon.nameLabel.text = catData.name;
            }

            // The placeholder is shown only for an empty name and then carries the prompt.
            noNameLabel.gameObject.SetActive(catNameLabel.text == string.Empty);
            if ( catNameLabel.text == string.Empty ) {
				noNameLabel.text = !MainManager.instance.GetLanguageIsJapanese(true) ?  "Input Name!" : "名前をつけよう！";
			}

            // Counts of zero or below are shown as "0".
            if ( 0 < catData.state01 ) {
                strokeNumLabel.text = catData.state01.ToString();
			} else {
				strokeNumLabel.text = "0";
			}

            if ( 0 < catData.state02 ) {
                eatNumLabel.text = catData.state02.ToString();
			} else {
				eatNumLabel.text = "0";
			}

			// Affection fill comes from stroke and feed counts against the breed's needs; a value
			// of 1 or more means full. With no breed record it stays empty.
			float loveFill = (catMst == null) ? 0f : CatManager.CheckLoveFillAmount( 
	        	catData.state01,
	        	catData.state02,
	        	catData.item_id,
	        	catData.state03,
	        	catMst.need_stroke,
	        	catMst.need_eat );
			

			loveMaxLabel.gameObject.SetActive((loveFill >= 1));
			loveBarSprite.fillAmount = loveFill;
			// A baby's mix button always stays off; an adult's turns on only when the bar is full.
			if( babyFlag || loveBarSprite.fillAmount < 1 ) {
				mixButtonSprite.spriteName = "bt_mix_off";
			} else {
				mixButtonSprite.spriteName = "bt_mix_on";
			}
        }
    }

    private void InitText()
    {
        titleLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
            "Profile" : "プロフィール";
        catNameDesLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
            "Name" : "お名前";
        strokeNumDesLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
            "Stroke" : "なで回数";
        eatNumDesLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
            "Eat" : "えさ回数";
        loveDesLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
            "Love" : "愛情度";
        nameButtonLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
            "Change" : "変更";

        // Babies get a taller background, 612 instead of 574, to make room for the goodbye button.
        if (babyFlag)
        {
            background.SetDimensions(480, 612);
            sellButton.SetActive(true);

            desLabel.text = !MainManager.instance.GetLanguageIsJapanese(true) ?
            "Good bye" : "お別れする";
            numLabel.text = "+" + SellDiamond;

        }
        else
        {
            background.SetDimensions(480, 574);
            sellButton.SetActive(false);
        }

        babyIconSprite.gameObject.SetActive(babyFlag);

    }

    public void Open(int catNo, int identityNo, float scale, CatIcon catIcon)
    {
        // Babyhood comes from scale alone, e.g. 0.5 gives a baby and 1 an adult; it has to be set
        // before InitText and UpdateStatus, which both read it.
        babyFlag = scale < 1;
        iconSprite.catNo = catNo;
        iconSprite.identityNo = identityNo;
        iconSprite.scale = scale;
        this.catIcon = catIcon;

        InitText();
        // Refreshing at once avoids showing the previous cat for up to a second and also reloads
        // the timer.
        UpdateStatus();

        catStatusWindow.Open();
    }

    private void OpenCatNameInputWindow()
    {
        // The current name label text is passed as the starting name.
        catNameInputWindow.OpenCatName(catNameLabel.text, iconSprite.catNo, iconSprite.identityNo);
    }

    private void OpenCheckWindow()
    {
        checkWindow.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
                        "Are you sure?" : "本当によろしいですか？";
        checkWindow.openFlag = true;
    }
    /// <summary>
    /// The farewell sprite takes this cat's number, identity and scale, and the confirmation window
    /// closes as the goodbye window opens.
    /// </summary>
    private void OepnGoodByeWindow()
    {
        babySprite.catNo = iconSprite.catNo;
        babySprite.identityNo = iconSprite.identityNo;
        babySprite.scale = iconSprite.scale;
        goodByeWindow.openFlag = true;
        checkWindow.openFlag = false;
    }

    private void StartGoodByeAnimation()
    {
        // Sit and Walk get a motionTime of 999 and loop so they keep playing through the long legs
        // of the chain.
        babySprite.CatMotion[(int)CatManager.MotionType.Sit].motionTime = 999;
        babySprite.CatMotion[(int)CatManager.MotionType.Sit].loop = true;
        babySprite.CatMotion[(int)CatManager.MotionType.Walk].motionTime = 999;
        babySprite.CatMotion[(int)CatManager.MotionType.Walk].loop = true;
        babySprite.ChangeMotion(CatManager.MotionType.None);
        babySprite.SetDirection(1);
        // The sprite starts at the origin, lowered by half of GetScaleGap().
        babySprite.transform.localPosition = Vector3.zero;
        babySprite.transform.localPosition +=
            Vector3.down * babySprite.GetScaleGap() / 2;
        babySprite.iconFlag = true;
        babyMove.transform.localPosition = babyStartPosMy;
        babyScale.transform.localScale = Vector3.zero;
        // Every callback in the chain is reached through its method name on this gameObject, so
        // renaming one of these methods breaks the chain without a compile error; the move runs
        // alongside the scale-in for the same time.
        iTween.ScaleTo(babyScale, iTween.Hash(
            "x", 1f, "y", 1f, "z", 1f, "islocal", true, "time", scaleTime,
            "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject,
            "oncomplete", "MoveCenterAnimation"));
        iTween.MoveTo(babyMove, iTween.Hash("x", babyEndPosMy.x, "y", babyEndPosMy.y,
            "islocal", true, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));

        // The house's current scale is stored so MyHouseScaleEnd can shrink it back after the
        // pulse.
        houseScale = myHouseSprite.transform.localScale;
        iTween.ScaleTo(myHouseSprite.gameObject, iTween.Hash(
            "x", houseScale.x * heartScaleUp, "y", houseScale.y * heartScaleUp, "z", houseScale.z * heartScaleUp,
            "islocal", true, "time", houseScaleTime,
            "easetype", iTween.EaseType.easeOutQuart, "oncompletetarget", gameObject,
            "oncomplete", "MyHouseScaleEnd"));
    }

    private void MoveCenterAnimation()
    {
        babySprite.ChangeMotion(CatManager.MotionType.Walk);
        babySprite.SetDirection(1);
        // Only x moves to 0, so the y left by the previous move is kept.
        iTween.MoveTo(babyMove, iTween.Hash(
            "x", 0, "islocal", true, "time", moveTime, "easetype", iTween.EaseType.linear,
            "oncompletetarget", gameObject,
            "oncomplete", "MoveLookAnimation"));
    }

    private void MoveLookAnimation()
    {
        babySprite.iconFlag = false;
        babySprite.ChangeMotion(CatManager.MotionType.Look);
        babySprite.SetDirection(1);
        babySprite.CatMotion[(int)CatManager.MotionType.Look].motionTime = lookTime;
        babySprite.CatMotion[(int)CatManager.MotionType.Look].loop = true;

        // Scaling babyMove's x to 1 over lookTime spaces the next step lookTime seconds after the
        // look motion starts.
        iTween.ScaleTo(babyMove, iTween.Hash(
            "x", 1f, "islocal", true, "time", lookTime, "easetype", iTween.EaseType.linear,
            "oncompletetarget", gameObject,
            "oncomplete", "MoveOtherHouseAnimation"));
    }

    private void MoveOtherHouseAnimation()
    {
        // iconFlag is false only during the look and true again for the walk.
        babySprite.iconFlag = true;
        babySprite.ChangeMotion(CatManager.MotionType.Walk);
        babySprite.SetDirection(1);
        iTween.MoveTo(babyMove, iTween.Hash(
            "x", babyStartPosOther.x, "y", babyStartPosOther.y, "islocal", true,
            "time", moveTime, "easetype", iTween.EaseType.linear,
            "oncompletetarget", gameObject, "oncomplete", "ScaleAnimation"));
    }

    private void ScaleAnimation()
    {
        babySprite.ChangeMotion(CatManager.MotionType.None);
        // The baby shrinks to zero while moving to babyEndPosOther, and HeartAnimation follows
        // when the shrink completes.
        iTween.ScaleTo(babyScale, iTween.Hash(
            "x", 0f, "y", 0f, "z", 0f, "islocal", true, "time", scaleTime,
            "easetype", iTween.EaseType.easeInBack, "oncompletetarget", gameObject,
            "oncomplete", "HeartAnimation"));
        iTween.MoveTo(babyMove, iTween.Hash("x", babyEndPosOther.x, "y", babyEndPosOther.y,
            "islocal", true, "time", scaleTime, "easetype", iTween.EaseType.easeInBack));
    }

    private void HeartAnimation()
    {
        // The heart appears at heartStartPos from zero scale; its pop-in completes into
        // EndAnimation while the other house pulses in parallel.
        heartObject.SetActive(true);
        heartObject.transform.localPosition = heartStartPos;
        heartObject.transform.localScale = Vector3.zero;
        iTween.ScaleTo(heartObject, iTween.Hash(
            "x", 1f, "y", 1f, "z", 1f, "islocal", true, "time", scaleTime,
            "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject,
            "oncomplete", "EndAnimation"));
        iTween.MoveTo(heartObject, iTween.Hash("x", heartEndPos.x, "y", heartEndPos.y,
            "islocal", true, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));

        houseScale = otherHouseSprite.transform.localScale;
        iTween.ScaleTo(otherHouseSprite.gameObject, iTween.Hash(
            "x", houseScale.x * heartScaleUp, "y", houseScale.y * heartScaleUp, "z", houseScale.z * heartScaleUp,
            "islocal", true, "time", houseScaleTime,
            "easetype", iTween.EaseType.easeOutQuart, "oncompletetarget", gameObject,
            "oncomplete", "OtherHouseScaleEnd"));
    }

    /// <summary>
    /// Eases the house back to the scale stored before its pulse.
    /// </summary>
    private void MyHouseScaleEnd()
    {
        iTween.ScaleTo(myHouseSprite.gameObject, iTween.Hash(
            "x", houseScale.x, "y", houseScale.y, "z", houseScale.z,
            "islocal", true, "time", houseScaleTime,
            "easetype", iTween.EaseType.easeInQuart));
    }

    private void OtherHouseScaleEnd()
    {
        iTween.ScaleTo(otherHouseSprite.gameObject, iTween.Hash(
            "x", houseScale.x, "y", houseScale.y, "z", houseScale.z,
            "islocal", true, "time", houseScaleTime,
            "easetype", iTween.EaseType.easeInQuart));
    }

    private void EndAnimation()
    {
        BabySell();
    }

    private void BabySell()
    {
        // Without a loaded record nothing is sold and no diamond is granted.
        if (catData == null)
        {
            return;
        }
        // When use_flag is 0 the static cat count drops by one before the record is marked sold.
        if (catData.use_flag == 0)
        {
            CageManager.catNum--;
        }

		SaveData.instance.oRMAccess.UpdateDataItem(
            ORMAccess.CategoryType.Cat,
            catData.item_id,
            catData.state03,
            ORMAccess.UseFlagType.Sell  );

		// The user's cats are reloaded after the sale is written, then the diamond is added and
		// saved.
		SaveData.instance.LoadUserCat();
			
		SaveData.instance.data.diamondPoint += SellDiamond;
        SaveData.instance.Save();

        // Sends action category 102 with the diamond count, item id and state03; the request is
        // started but not awaited before the scene reloads.
        var wwwForm = JsonManager.Create(
            "http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction",
            new string[]{"device_id", Global.deviceId, 
                        "action_state01", SellDiamond.ToString(), 
                        "action_state02", catData.item_id.ToString(),
                        "action_state03", catData.state03.ToString(),
                        "action_category", "102",
                        "app_ver", "1",});
        wwwForm.Start();

        // Reloading the current scene ends the window and the animation chain.
        SceneManager2.instance.Load(Application.loadedLevelName);
    }
}
