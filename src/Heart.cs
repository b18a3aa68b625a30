/*
 * Shows the player's lives as up to five heart sprites and animates spending and buying them.
 * Start clones the heart and frame templates. Each frame, Update matches the visible hearts to
 * SaveData's chancePoint and shows the free marker when free play applies. PlayAnimation flies a
 * copy of the last heart to a target, iTween then calls PlayParticle, and PlayParticle calls the
 * caller's named method on the caller's object. The bought-lives animation runs once per raise of
 * the static BuyHeartAnimeFlag.
 */
using UnityEngine;
using System.Collections.Generic;

//========================================
/// <summary>
/// ライフ管理クラス
/// </summary>
//========================================
public class Heart : MonoBehaviour
{
	public GameObject animeFilter;
	public UISprite heartBase;
	public UISprite heartFrame;
	public UISprite heartFree;
	private GameObject fallTarget;

	public ParticleSystem heartParticle;
	public ParticleSystem heartLoopParticle;

	private Vector3 pos;
	private UISprite heartFrameTemp;
	private UISprite moveHeart;
	private List<UISprite> heartList = new List<UISprite> ();

	public bool free;
	public bool stageFree;

	private GameObject targetObject;
	private string targetFunc;

    [SerializeField]
    private List<UISprite> buyHeartList = new List<UISprite>();

    [SerializeField]
    private ParticleSystem buyHeartParticle;

    /// <summary>
    /// Set to the number of bought hearts when their animation starts, then lowered by one as each
    /// heart's tween ends, never going below zero.
    /// </summary>
    public static int HeartAnimeNum;

    private static bool buyHeartAnimeFlag = false;
    public static bool BuyHeartAnimeFlag
    {
        get
        {
            return buyHeartAnimeFlag;
        }

        set
        {
            // A true value is accepted only in the Cage and StageSelect000 scenes and is ignored
            // elsewhere, while a false value always clears the flag.
            if (value)
            {
                if (Application.loadedLevelName == "Cage" || Application.loadedLevelName == "StageSelect000")
                {
                    buyHeartAnimeFlag = true;
                }
            }
            else
            {
                buyHeartAnimeFlag = false;
            }
        }
    }

	void Start ()
	{
		// ライフの初期化
		for (int i = 0; i < 5; i++)
		{
            // Every heart and frame copy starts at the template's local position, parent, scale
            // and rotation. Hearts above chancePoint start hidden, so chancePoint 3 hides heart_4
            // and heart_5.
            heartList.Add(Instantiate(heartBase) as UISprite);
			heartFrameTemp = Instantiate(heartFrame) as UISprite;

			pos = heartBase.transform.localPosition;

			heartList[i].transform.parent = heartBase.transform.parent;
            heartList[i].transform.localScale = heartBase.transform.localScale;
			heartList[i].transform.localRotation = heartBase.transform.localRotation;
			heartList[i].transform.localPosition = pos;
			heartList[i].name = ("heart_" + (i + 1));

            heartFrameTemp.transform.parent = heartBase.transform.parent;
			heartFrameTemp.transform.localScale = heartBase.transform.localScale;
            heartFrameTemp.transform.localRotation = heartBase.transform.localRotation;
            heartFrameTemp.transform.localPosition = pos;
            heartFrameTemp.name = ("heart_frame_" + (i + 1));

            if (SaveData.instance.data.chancePoint < i + 1)
            {
                heartList[i].gameObject.SetActive(false);
            }
        }

		// The templates are hidden only after cloning, because Instantiate copies the active state
		// and the frame copies would otherwise start hidden.
		heartBase.gameObject.SetActive(false);
        heartFrame.gameObject.SetActive(false);

        InitBuyHeart();
	}

	public void Free ()
	{
		free = true;
	}

	void Update ()
	{
		if ((SaveData.instance != null) && (SaveData.instance.data != null))
		{
			stageFree = (0 < SaveData.instance.data.stageFreeTimer);
		}

		for (int i = 0; i < 5; i++)
        {
		    // Each active heart moves the free marker to its own x, so the marker ends over the
		    // highest active heart; chancePoint 4 puts it at heart_4's x.
		    if (SaveData.instance.data.chancePoint < i + 1)
            {
                heartList[i].gameObject.SetActive(false);
            }
			else
			{
				heartList[i].gameObject.SetActive(true);
				pos = heartFree.transform.localPosition;
				pos.x = heartList[i].transform.localPosition.x;
				heartFree.transform.localPosition = pos;
			}
		}

		if (free || stageFree)
		{
            heartList[0].gameObject.SetActive(true);
		}

		if (heartFree != null)
		{
			heartFree.gameObject.SetActive(free || stageFree);
		}

        UpdateBuyHeart();
	}

	/// <summary>
	/// The free parameter shadows the field of the same name, so the check below uses the caller's
	/// value, not the one set by Free().
	/// </summary>
	public void PlayAnimation (
		GameObject targetObject, 
		string targetFunc,
		GameObject fallTarget, 
		bool free
	)
	{
		this.targetObject = targetObject;
		this.targetFunc = targetFunc;
		this.fallTarget = fallTarget;

		if (!animeFilter.activeSelf)
		{
			animeFilter.SetActive(true);
		}

		// Picks the last shown heart and clamps it into the list, so chancePoint 0 gives index 0
		// and chancePoint 7 gives index 4.
		int heartListIndex = SaveData.instance.data.chancePoint - 1;

		if (heartListIndex < 0)
		{
			heartListIndex = 0;
		}
		else if (heartListIndex >= heartList.Count)
		{
			heartListIndex = (heartList.Count - 1);
		}

		moveHeart = Instantiate(heartList[heartListIndex]) as UISprite;
		moveHeart.transform.parent = heartList[heartListIndex].transform.parent;
		moveHeart.transform.localScale = heartList[heartListIndex].transform.localScale;
		moveHeart.transform.localRotation = heartList[heartListIndex].transform.localRotation;
		moveHeart.transform.localPosition = heartList[heartListIndex].transform.localPosition;
		moveHeart.name = ("heart_" + (heartListIndex + 1) + "_copy");
		moveHeart.gameObject.SetActive(true);

		// In free play the copy shows the life_0 sprite and the original stays visible; otherwise
		// the original is made transparent so only the flying copy is seen.
		if (free || stageFree)
		{
			moveHeart.spriteName = "life_0";
		}
		else
		{
			heartList[heartListIndex].alpha = 0;
		}

		pos = moveHeart.transform.localPosition;
		pos.z = -500.0f;
		heartLoopParticle.transform.localPosition = pos;
		// The loop particle is reparented to the copy so that it travels with it.
		heartLoopParticle.transform.parent = moveHeart.transform;
		heartLoopParticle.Play();

		moveHeart.depth = 30;

		// Moves the copy to the fall target's x and y over 1.25 s while tripling its scale over
		// the same time; only the move tween triggers PlayParticle.
		iTween.MoveTo (
			moveHeart.gameObject,
			iTween.Hash (
				"x", fallTarget.transform.position.x, 
				"y", fallTarget.transform.position.y, 
				"time", 1.25f, 
				"oncomplete", "PlayParticle", "oncompletetarget", this.gameObject, 
				"easetype", iTween.EaseType.easeInOutCubic)
		);

		iTween.ScaleTo (
			moveHeart.gameObject,
			iTween.Hash (
				"x", moveHeart.transform.localScale.x * 3.0f, 
				"y", moveHeart.transform.localScale.y * 3.0f, 
				"z", moveHeart.transform.localScale.z * 3.0f, 
				"time", 1.25f, 
				"easetype", iTween.EaseType.easeInCubic)
		);
	}

	public void PlayParticle ()
	{
		StartParticle (moveHeart.gameObject);

		// MainManagerインスタンスからSE再生
		MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);

		// After a 720-degree spin in 0.3 s, iTween sends targetFunc to targetObject, handing
		// control back to whoever started PlayAnimation. The shrink to zero keeps running for 1.5
		// s.
		iTween.RotateTo (
			moveHeart.gameObject,
			iTween.Hash (
				"z", 720,
				"time", 0.3f, 
				"oncomplete", targetFunc, "oncompletetarget", targetObject)
		);

		iTween.ScaleTo (
			moveHeart.gameObject,
			iTween.Hash ("x", 0, "y", 0, "z", 0, "time", 1.5f)
		);
	}

	private void StartParticle (GameObject target)
	{
		heartParticle.transform.parent = target.transform.parent;

		pos = target.transform.localPosition;
		pos.z = -500.0f;
		heartParticle.transform.localPosition = pos;

		heartParticle.Play();
	}

    /// <summary>
    /// ライフ購入表示の初期化
    /// </summary>
    private void InitBuyHeart()
    {
        HeartAnimeNum = 0;
        for (int i = 0, max = this.buyHeartList.Count; i < max; i++)
        {
            if (buyHeartList[i] == null)
            {
                continue;
            }
            buyHeartList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ライフ購入アニメーションの更新
    /// </summary>
    private void UpdateBuyHeart()
    {
        if (BuyHeartAnimeFlag)
        {
            BuyHeartAnimeFlag = false;
            this.BuyHeartAnime();
        }
    }

    /// <summary>
    /// ライフ購入アニメーション再生
    /// </summary>
    private void BuyHeartAnime()
    {
        // The count comes from the Heart entry's addNum in BuyDiamondButton.itemList; indices
        // beyond buyHeartList and null entries are skipped.
        var animeNum = BuyDiamondButton.itemList[(int)BuyDiamondButton.ItemType.Heart].addNum;
        HeartAnimeNum = animeNum;
        for (int i = 0, max = animeNum; i < max; i++)
        {
            if (buyHeartList.Count <= i || buyHeartList[i] == null)
            {
                continue;
            }
            buyHeartList[i].gameObject.SetActive(true);
            this.pos = heartBase.transform.localPosition;
            // Each heart starts below heartBase by its height times i+1, so a height of 40 puts
            // heart 0 at 40 below and heart 2 at 120 below. It then rises to local y 0, staggered
            // by 0.2 s per heart.
            this.pos.y -= ((this.heartBase.height) * (i + 1));
            buyHeartList[i].gameObject.transform.localPosition = pos;
            iTween.MoveTo(
                    this.buyHeartList[i].gameObject,
                    iTween.Hash(
                        "y", 0.0f,
                        "islocal",true,
                        "time", 0.5f,
                        "delay", i * 0.2f,
                        "easetype", iTween.EaseType.easeInCirc,
                        "oncomplete", "PlaySound", "oncompletetarget", this.gameObject
                    )
                );
        }
    }

    /// <summary>
    /// ライフ購入アニメーション再生後ＳＥ再生
    /// </summary>
    private void PlaySound()
    {
        // Called by iTween as each bought heart arrives; it plays the sound, restarts the burst
        // particle and counts that heart as finished.
        MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);
        this.buyHeartParticle.Clear();
        this.buyHeartParticle.Play();
        HeartAnimeNum--;
        if (HeartAnimeNum <= 0)
        {
            HeartAnimeNum = 0;
        }
    }
}
