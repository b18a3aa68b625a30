/*
 * Runs an event screen. It asks a web service for the current event and, from the reply, enables
 * or locks the event and play buttons and picks the event kind: score ranking, accumulated score,
 * or stage map. Ranking and reward lists are fetched when their tab opens and fill cloned UI rows.
 * Static fields hold EventId, the cached ranking and reward replies and the upload flags, so they
 * are shared by every instance. A cached ranking is dropped after reloadTime seconds, after a
 * score upload, or when the event id changes. Start locks the buttons through CheckEventFailure
 * before CheckEvent's reply arrives, and Update closes dismissable messages, refreshes the balloon
 * and recycles ranking rows while the list scrolls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventRankingManager : MonoBehaviour
{
    /// <summary>
    /// Vertical step between ranking rows. It is negative so each later row sits lower, and Switch
    /// uses it as the wrap offset.
    /// </summary>
    private const float indexHeight = -90f;
    /// <summary>
    /// Seconds a fetched ranking stays cached. SetRankingData shows it as 600 / 60 = 10 minutes.
    /// </summary>
    private const int reloadTime = 600;
    /// <summary>
    /// Most rows CreateIndexList clones. Longer lists are shown by Switch relabelling these same
    /// rows as the panel scrolls.
    /// </summary>
    private const int RankMax = 20;
    /// <summary>
    /// Downward step between reward rows, multiplied by the number of rows already created.
    /// </summary>
    private const float rewardIndexHeight = 105f;
    /// <summary>
    /// Id of the active event, or -1 when there is none. LoadWebDataStar and LoadWebDataReward take
    /// their failure path while it is negative.
    /// </summary>
    public static int EventId = -1;
    /// <summary>
    /// Last event id accepted. When CheckEventSuccess sees a different id it clears both cached
    /// lists before storing the new id.
    /// </summary>
    public static int EventIdTemp = -1;
    /// <summary>
    /// False while a score upload is in flight. If it is still false at the next accumulation-event
    /// check, the saved score is sent again.
    /// </summary>
    public static bool SaveSuccess = true;
    /// <summary>
    /// JSON shape of the ranking reply: the caller's own entry plus the ordered top entries.
    /// </summary>
    [Serializable]
    public class RankListEvent
    {
        [Serializable]
        public class SelfRank
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
        }
        /// <summary>
        /// Caller's own entry. A null object or a null deviceId sends CreateIndexList to its
        /// fallback branch, which shows the local CurrentScore.
        /// </summary>
        public SelfRank SelfUserRankDto;
        [Serializable]
        public class EventUserRankList
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
        }
        /// <summary>
        /// Ordered top entries. CreateIndexList and Switch show element i as rank i + 1, not as its
        /// userRank.
        /// </summary>
        public EventUserRankList[] EventUserRankDtoList;
    }
    /// <summary>
    /// Scratch vector reused while positioning rows.
    /// </summary>
    Vector3 vecTemp;

    /// <summary>
    /// Tabs of the event window. Max is the starting value, so the first SwitchTab call for any tab
    /// acts.
    /// </summary>
    private enum TabMode
    {
        HowTo,
        Star,
        Gift,
        Max
    }


    public MessageWindow eventWindow;

    public UISprite howToTabSprite;
    public UISprite howToTabLabelSprite;
    public UISprite giftTabSprite;
    public UISprite giftTabLabelSprite;
    public UISprite rankTabSprite;
    public UISprite rankTabLabelSprite;

    /// <summary>
    /// Set while a ranking request from SetRanking is pending, so repeated taps return early.
    /// SetRankingData and LoadWebDataFailure clear it.
    /// </summary>
    [SerializeField]
    bool touchFlag;
    public RankingIndex indexOriginal;
    public RankingIndex indexSelf;
    public GameObject rankingButton;
    private List<RankingIndex> indexList = new List<RankingIndex>();
    /// <summary>
    /// Caller's rank from the last ranking reply, -1 when there is no own entry. Any value of 0 or
    /// below is shown as out of range.
    /// </summary>
    public int selfRank = -1;
    /// <summary>
    /// Ranking reply shared by all instances. Null forces the next LoadWebDataStar to send a
    /// request.
    /// </summary>
    private static RankListEvent eventRankList;
    /// <summary>
    /// Local time the ranking cache was filled, compared against reloadTime in SetRanking.
    /// </summary>
    private static DateTime successTime;
    public UILabel reloadLabel;
    TabMode tabMode = TabMode.Max;
    private int rankNum = 0;
    public MessageWindow rankingWindow;
    public UILabel selfRankLabel;
    public GameObject messageWindow;
    public UILabel messageText;
    public GameObject touchFillter;

    /// <summary>
    /// JSON shape of the current-event reply. CheckEventSuccess uses EventInfoBean when present and
    /// falls back to EventInfoBean2.
    /// </summary>
    [Serializable]
    public class EventInformation
    {
        [Serializable]
        public class EventInfoDto
        {
            public int eventId;
            public string eventName;
            public int rankingType01;
            public int rankingType02;
            public int rankingType03;
            public string eventStartDatetime;
            public string eventEndDatetime;
            public string ttlStartDatetime;
            public string ttlEndDatetime;
            public string description01;
            public string description02;
            public string description03;
            public int rewardFlag;
            public int activeFlag;
            public string eventNameEn;
            public string description01En;
            public string description02En;
            public string description03En;
            /// <summary>
            /// Defaults match the fallbacks CheckEventSuccess applies. State01 becomes the stage
            /// height, state02 the width, state03 the time and state04 the block colour count.
            /// </summary>
            public int eventState01 = 9;
            public int eventState02 = 9;
            public int eventState03 = 60;
            public int eventState04 = 5;
        }
        public EventInfoDto EventInfoBean;
        public EventInfoDto EventInfoBean2;
        public int eventUserValue01;
        /// <summary>
        /// Zero keeps the play button locked (eventPlayLock) even while the event itself is active.
        /// </summary>
        public int isTtlStart;
        public string marketURL;
        public string marketURLiOS;
    }
    public EventInformation EventInfo;
    /// <summary>
    /// PlayerPrefs key holding the event id whose balloon has already been acknowledged.
    /// </summary>
    private const string EventBaloonFlagKey = "EventBaloonFlagKey";
    /// <summary>
    /// Server score for the current event. SaveUserEventData skips uploads that do not exceed it
    /// unless the accumulation flag is set.
    /// </summary>
    public static int CurrentScore;
    public GameObject informationWindow;
    public UILabel informationLabel;

    /// <summary>
    /// True only for stage-map events (rankingType02 == 1). It switches the reward label format and
    /// the branch SetEventData takes.
    /// </summary>
    private bool stageEventFlag = false;
    /// <summary>
    /// JSON shape of the reward list reply.
    /// </summary>
    [Serializable]
    public class EventReward
    {
        [Serializable]
        public class EventRewardDto
        {
            public int id;
            public string eventId;
            public int rankingCatId;
            /// <summary>
            /// A value of -1 makes CreateRewardIndex paint the reward icon black.
            /// </summary>
            public int rankingStatus01;
            /// <summary>
            /// Rank range that earns the reward. For stage events only ptNeededEnd is shown, as a
            /// stage number.
            /// </summary>
            public int ptNeededStart;
            public int ptNeededEnd;
            public int presentCatId;
            public int presentId;
            public int presentVolume;
            public string description;
            public string descriptionEn;
        }
        public EventRewardDto[] EventRewardBeanList;
    }
    /// <summary>
    /// Copied from eventState01 for stage events and handed to Event1StageData in SetEventData.
    /// </summary>
    private int eventDataNo = 0;
    /// <summary>
    /// Reward reply shared by all instances, cleared when the event id changes.
    /// </summary>
    public static EventReward eventReward;
    public GameObject rewardWindow;
    public RewardIndex rewardIndexOriginal;
    private List<RewardIndex> rewardIndexList = new List<RewardIndex>();
    public MessageWindow versionUpWindow;
    public UILabel updateText;
    /// <summary>
    /// Set when the stage-event rewards cannot be shown by this build. UpdateEventButton opens the
    /// version window once the event window is open.
    /// </summary>
    private bool versionUpFlag = false;
    /// <summary>
    /// Store link taken from the current-event reply and opened by SendAppMarket.
    /// </summary>
    public static string MarketURL;

    void Start()
    {
        // No event setup runs in the Cage scene or while the world is in Event1 mode.
        if (Application.loadedLevelName == "Cage")
        {
            return;
        }
        if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            return;
        }
        // Saved so InitPanel can restore the scroll clip whenever the ranking is rebuilt.
        clipOffset = panel.clipOffset;
        // Puts the buttons in the locked, no-event state until the async check answers. Passing
        // null leaves Header.EventWindowStartOpen untouched.
        CheckEventFailure(null);
        CheckEvent();
        StartTab();
        StartMessageWindow();
        // The level lock shows only for new users whose level is below the event unlock level.
        eventButtonLevelLockSprite.gameObject.SetActive(SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < (int)Unlock.Unlocktype.Event);
    }

    /// <summary>
    /// Drops a cache older than reloadTime before loading: a list fetched 601 s ago is refetched,
    /// while one 599 s old is drawn again without a request.
    /// </summary>
    private void SetRanking()
    {
        if (touchFlag)
        {
            return;
        }
        // Set before the request so a second tap cannot start another one.
        touchFlag = true;
        if (eventRankList != null)
        {
            if ((DateTime.Now - successTime).TotalSeconds > reloadTime)
            {
                eventRankList = null;
            }
        }
        InitPanel();
        LoadWebDataStar();
    }

    /// <summary>
    /// Each frame this dismisses tapped messages, updates the balloon and version window, then
    /// recycles ranking rows.
    /// </summary>
    void Update()
    {
        UpdateMessageWindow();
        UpdateEventButton();
        Switch();
    }

    /// <summary>
    /// Rebuilds the ranking rows from the cache. With 35 entries only 20 rows are cloned, and row i
    /// sits at template y + i × -90, so row 3 is 270 below the template.
    /// </summary>
    public void CreateIndexList()
    {
        // Nothing changes until a ranking reply is cached.
        if (eventRankList == null)
        {
            return;
        }
        for (int i = 0; i < indexList.Count; i++)
        {
            ObveZa.Basic.GameObject.Destroy(indexList[i].gameObject);
        }
        indexList.Clear();
        // The template is activated so its clones start active, because Switch stops whenever any
        // row is inactive.
        if (!indexOriginal.gameObject.activeSelf)
        {
            indexOriginal.gameObject.SetActive(true);
        }
        rankNum = eventRankList.EventUserRankDtoList.Length;
        if (rankNum > RankMax)
        {
            rankNum = RankMax;
        }
        for (int i = 0; i < rankNum; i++)
        {
            // Entries with a zero score get no row.
            if (eventRankList.EventUserRankDtoList[i].userValue == 0)
            {
                continue;
            }
            // Clones share the template's parent, position and scale, and only their y is changed
            // below.
            GameObject row = UnityEngine.Object.Instantiate(indexOriginal.gameObject) as GameObject;
            row.transform.parent = indexOriginal.transform.parent;
            row.transform.localPosition = indexOriginal.transform.localPosition;
            row.transform.localScale = indexOriginal.transform.localScale;
            indexList.Add(row.GetComponent<RankingIndex>());
            if (eventRankList.EventUserRankDtoList[i] != null)
            {
                indexList[i].name = "Index_" + i;
                indexList[i].playerName.text = eventRankList.EventUserRankDtoList[i].userName;
                indexList[i].rank.text = (i + 1).ToString() + "th";
                indexList[i].date.text = eventRankList.EventUserRankDtoList[i].updateDatetime;
                indexList[i].point.text = eventRankList.EventUserRankDtoList[i].userValue.ToString();
                indexList[i].country.text = eventRankList.EventUserRankDtoList[i].countryCode;
                indexList[i].countrySprite.spriteName = eventRankList.EventUserRankDtoList[i].countryCode.ToUpper();
            }
            vecTemp = indexList[i].transform.localPosition;
            vecTemp.y = indexOriginal.transform.localPosition.y + i * indexHeight;
            indexList[i].transform.localPosition = vecTemp;
        }
        // A full own entry is used only when the server returned a deviceId. Otherwise the row
        // shows the local CurrentScore and blanks the other fields.
        if (eventRankList.SelfUserRankDto != null && eventRankList.SelfUserRankDto.deviceId != null)
        {
            indexSelf.playerName.text = eventRankList.SelfUserRankDto.userName;
            // A rank of 0 or below shows as blank instead of "0th".
            indexSelf.rank.text = eventRankList.SelfUserRankDto.userRank <= 0 ? string.Empty : eventRankList.SelfUserRankDto.userRank + "th";
            indexSelf.date.text = eventRankList.SelfUserRankDto.updateDatetime;
            indexSelf.point.text = eventRankList.SelfUserRankDto.userValue.ToString();
            indexSelf.country.text = eventRankList.SelfUserRankDto.countryCode;
            indexSelf.countrySprite.spriteName = eventRankList.SelfUserRankDto.countryCode.ToUpper();
            // The own row is filled in both branches but kept hidden.
            indexSelf.gameObject.SetActive(false);
        }
        else
        {
            indexSelf.playerName.text = eventRankList.SelfUserRankDto == null ? string.Empty : eventRankList.SelfUserRankDto.userName;
            indexSelf.rank.text = string.Empty;
            indexSelf.date.text = string.Empty;
            indexSelf.point.text = CurrentScore.ToString();
            indexSelf.country.text = string.Empty;
            indexSelf.gameObject.SetActive(false);
        }
        // The template is hidden again after cloning, so only the clones stay visible.
        indexOriginal.gameObject.SetActive(false);
    }

    /// <summary>
    /// The reward template stays hidden so only its clones from CreateRewardIndex show.
    /// </summary>
    private void StartTab()
    {
        rewardIndexOriginal.gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts only when the tab actually changes, so selecting the current tab again sends no
    /// request.
    /// </summary>
    private void SwitchTab(string tabName)
    {
        switch (tabName)
        {
            case "HowTo":
                if (tabMode != TabMode.HowTo)
                {
                    tabMode = TabMode.HowTo;
                    hideOtherTab(howToTabSprite.gameObject);
                    // The How-to tab reuses the reply stored by CheckEventSuccess. The handler
                    // reads the eventInfoCheck and eventInfoDto fields, not its argument.
                    LoadWebDataInformationSuccess(null);
                }
                break;
            case "Star":
                if (tabMode != TabMode.Star)
                {
                    tabMode = TabMode.Star;
                    hideOtherTab(rankTabSprite.gameObject);
                    // The scroll is reset before loading so rows are laid out from the top with
                    // topIndex 0.
                    InitPanel();
                    LoadWebDataStar();
                }
                break;
            case "Gift":
                if (tabMode != TabMode.Gift)
                {
                    tabMode = TabMode.Gift;
                    hideOtherTab(giftTabSprite.gameObject);
                    LoadWebDataReward();
                }
                break;
        }
    }

    /// <summary>
    /// The selected tab gets the "frame_event" sprite and the others "frame_event_2", and the
    /// windows of unselected tabs are hidden. The ranking tab's sprites are not changed; only its
    /// window is closed.
    /// </summary>
    private void hideOtherTab(GameObject mainObject)
    {
        if (mainObject != howToTabSprite.gameObject)
        {
            howToTabSprite.spriteName = "frame_event_2";
            if (informationWindow)
            {
                informationWindow.SetActive(false);
            }
        }
        else
        {
            howToTabSprite.spriteName = "frame_event";
        }
        if (mainObject != rankTabSprite.gameObject)
        {
            if (rankingWindow)
            {
                rankingWindow.openFlag = false;
            }
        }
        if (mainObject != giftTabSprite.gameObject)
        {
            giftTabSprite.spriteName = "frame_event_2";
            giftTabLabelSprite.spriteName = "event_icon_3_off";
            if (rewardWindow)
            {
                rewardWindow.SetActive(false);
            }
        }
        else
        {
            giftTabSprite.spriteName = "frame_event";
            giftTabLabelSprite.spriteName = "event_icon_3_on";
        }
    }

    private void LoadWebDataStar()
    {
        // With no event the failure path clears touchFlag and closes the loading message.
        if (EventId < 0)
        {
            LoadWebDataFailure(null);
            return;
        }
        // A cached list is drawn at once without a request.
        if (eventRankList != null)
        {
            SetRankingData();
            return;
        }
        // Requests the ranking for this device and event with type_id 1. The reply is handled by
        // LoadWebDataSuccess, or by LoadWebDataFailure on error.
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/LoadEventUserRank", LoadWebDataSuccess, LoadWebDataFailure, null, new string[] { "device_id", Global.deviceId, "event_id", EventId.ToString(), "type_id", "1" });
        job.Start();
        // Opened with the touch filter on, so a tap cannot dismiss it before a handler closes it.
        OpenMessageWindow("Loading...", true);
    }

    private void LoadWebDataSuccess(JsonOperation jo)
    {
        // A reply that does not parse leaves the cache null and is handled as a failure.
        eventRankList = jo.GetJson<RankListEvent>();
        if (eventRankList == null)
        {
            LoadWebDataFailure(jo);
            return;
        }
        // Stamped only on a good reply, so the reloadTime check counts from the last successful
        // fetch.
        successTime = DateTime.Now;
        SetRankingData();
    }

    /// <summary>
    /// Writes the update notice and own-rank text, opens the ranking window, builds the rows and
    /// closes the loading message.
    /// </summary>
    private void SetRankingData()
    {
        touchFlag = false;
        // A missing own entry becomes -1, which takes the out-of-range text below.
        selfRank = eventRankList.SelfUserRankDto == null ? -1 : eventRankList.SelfUserRankDto.userRank;
        int minutes = reloadTime / 60;
        reloadLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "※ランキングは" + minutes + "分毎に更新されます。" : "Updated every " + minutes + " minutes.";
        if (MainManager.instance.GetLanguageIsJapanese())
        {
            if (selfRank > 0)
            {
                selfRankLabel.text = "現在の順位 : [2222FF]" + selfRank + "位";
            }
            else
            {
                selfRankLabel.text = "現在の順位 : [2222FF]圏外";
            }
        }
        else
        {
            if (selfRank > 0)
            {
                selfRankLabel.text = "Rank : [2222FF]" + selfRank;
            }
            else
            {
                selfRankLabel.text = "Rank : [2222FF]out of range";
            }
        }
        if (rankingWindow)
        {
            rankingWindow.openFlag = true;
        }
        CreateIndexList();
        CloseMessageWindow();
    }

    /// <summary>
    /// Releases the tap guard and closes the loading message; the cache is left as it is.
    /// </summary>
    private void LoadWebDataFailure(JsonOperation jo)
    {
        touchFlag = false;
        CloseMessageWindow();
    }

    private void StartMessageWindow()
    {
        CloseMessageWindow();
    }

    private void UpdateMessageWindow()
    {
        // Only messages opened with the filter off, such as network errors, close on a mouse or
        // touch release. Loading messages keep the filter on until code closes them.
        if (!touchFillter.activeSelf && Input.GetMouseButtonUp(0))
        {
            CloseMessageWindow();
        }
    }

    private void OpenMessageWindow(string message, bool fillterFlag)
    {
        messageWindow.SetActive(true);
        touchFillter.SetActive(fillterFlag);
        messageText.text = message;
    }

    /// <summary>
    /// The filter is turned back on so later releases do nothing until a dismissable message is
    /// opened.
    /// </summary>
    private void CloseMessageWindow()
    {
        messageWindow.SetActive(false);
        touchFillter.SetActive(true);
    }

    private void LoadWebDataInformation()
    {
        // Same request as CheckEvent, but its success handler displays the data CheckEventSuccess
        // stored rather than this reply.
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/LoadCurrentEvent", LoadWebDataInformationSuccess, LoadWebDataInformationFailure, null, new string[] { "device_id", Global.deviceId });
        job.Start();
        OpenMessageWindow("Loading...", true);
    }

    private void LoadWebDataInformationSuccess(JsonOperation jo)
    {
        // Returns early, with any message still open, when no current-event reply has been stored.
        if (eventInfoCheck == null)
        {
            return;
        }
        CloseMessageWindow();
        if (eventInfoDto == null)
        {
            return;
        }
        SetHowToLabel();
        if (!informationWindow.activeSelf)
        {
            informationWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Builds the How-to text in Japanese or English. A section header is left out when its
    /// description is null, yet the blank lines after it are still added, since concatenating null
    /// in C# adds nothing.
    /// </summary>
    public void SetHowToLabel()
    {
        if (eventInfoDto == null)
        {
            return;
        }
        if (MainManager.instance.GetLanguageIsJapanese())
        {
            informationLabel.text = eventInfoDto.eventName
                + "\n\n◆イベント期間:\n" + eventInfoDto.ttlStartDatetime + " ～ " + eventInfoDto.ttlEndDatetime + "\n\n"
                + ((eventInfoDto.description01 == null) ? string.Empty : "◆説明:\n") + eventInfoDto.description01 + "\n\n"
                + ((eventInfoDto.description02 == null) ? string.Empty : "◆ルール:\n") + eventInfoDto.description02 + "\n\n"
                + ((eventInfoDto.description03 == null) ? string.Empty : "◆注意事項:\n") + eventInfoDto.description03 + "\n\n";
        }
        else
        {
            informationLabel.text = eventInfoDto.eventNameEn
                + "\n\nEvent period:\n" + eventInfoDto.ttlStartDatetime + " ～ " + eventInfoDto.ttlEndDatetime + "\n\n"
                + ((eventInfoDto.description01En == null) ? string.Empty : "◆Information:\n") + eventInfoDto.description01En + "\n\n"
                + ((eventInfoDto.description02En == null) ? string.Empty : "◆Rule:\n") + eventInfoDto.description02En + "\n\n"
                + ((eventInfoDto.description03En == null) ? string.Empty : "◆Notes:\n") + eventInfoDto.description03En + "\n\n";
        }
    }

    private void LoadWebDataInformationFailure(JsonOperation jo)
    {
        // Shown with the filter off so a tap dismisses it.
        OpenMessageWindow("Network error", false);
        SwitchTab("HowTo");
    }

    private void LoadWebDataReward()
    {
        if (EventId < 0)
        {
            LoadWebDataRewardFailure(null);
            return;
        }
        // With rewards cached, rows are rebuilt only if none exist, then the window is shown
        // without a request.
        if (eventReward != null)
        {
            if (rewardIndexList.Count <= 0)
            {
                CreateRewardIndex(eventReward);
            }
            SetGiftTab();
            return;
        }
        // Old rows are destroyed before the request so stale rewards are not shown next to new
        // ones.
        for (int i = 0; i < rewardIndexList.Count; i++)
        {
            UnityEngine.Object.Destroy(rewardIndexList[i].gameObject);
        }
        rewardIndexList.Clear();
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/LoadEventRewards", LoadWebDataRewardSuccess, LoadWebDataRewardFailure, null, new string[] { "device_id", Global.deviceId, "event_id", EventId.ToString() });
        job.Start();
        OpenMessageWindow("Loading...", true);
    }

    private void LoadWebDataRewardSuccess(JsonOperation jo)
    {
        // A reply that does not parse leaves the cache null and is handled as a failure.
        eventReward = jo.GetJson<EventReward>();
        if (eventReward == null)
        {
            LoadWebDataRewardFailure(jo);
            return;
        }
        CreateRewardIndex(eventReward);
        SetGiftTab();
    }

    /// <summary>
    /// Closes the loading message and shows the reward window if it is hidden.
    /// </summary>
    private void SetGiftTab()
    {
        CloseMessageWindow();
        if (!rewardWindow.activeSelf)
        {
            rewardWindow.SetActive(true);
        }
    }

    private void LoadWebDataRewardFailure(JsonOperation jo)
    {
        OpenMessageWindow("Network error", false);
        SwitchTab("Gift");
    }

    //旧マップイベント

    private void LoadWebDataRewardOldMapEvent()
    {
        // Same reward request as LoadWebDataReward but with no loading message. CheckEventSuccess
        // calls it for stage events, and its handlers decide whether the play button may unlock.
        if (EventId < 0)
        {
            LoadWebDataRewardFailure(null);
            return;
        }
        for (int i = 0; i < rewardIndexList.Count; i++)
        {
            UnityEngine.Object.Destroy(rewardIndexList[i].gameObject);
        }
        rewardIndexList.Clear();
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/LoadEventRewards", LoadWebDataRewardSuccessOldMapEvent, LoadWebDataRewardFailureOldMapEvent, null, new string[] { "device_id", Global.deviceId, "event_id", EventId.ToString() });
        job.Start();

    }

    /// <summary>
    /// The event counts as unsupported if the list is empty, any reward has a non-positive present
    /// id, any cat reward id exceeds CatManager.CatMax, or the stage number exceeds 7. Null entries
    /// are skipped.
    /// </summary>
    private void LoadWebDataRewardSuccessOldMapEvent(JsonOperation jo)
    {
        if (jo.GetJson<EventReward>() == null)
        {
            return;
        }
        eventReward = jo.GetJson<EventReward>();
        bool supported = true;
        if (eventReward.EventRewardBeanList == null || eventReward.EventRewardBeanList.Length <= 0)
        {
            supported = false;
        }
        else
        {
            for (int i = 0; i < eventReward.EventRewardBeanList.Length; i++)
            {
                EventReward.EventRewardDto reward = eventReward.EventRewardBeanList[i];
                if (reward == null)
                {
                    continue;
                }
                // For example, presentId 0 fails in any category, and a cat reward with id CatMax
                // + 1 fails too.
                if ((reward.presentCatId == (int)BuyDiamondWindow.Category.Cat && reward.presentId > CatManager.CatMax) || reward.presentId <= 0)
                {
                    supported = false;
                    break;
                }
            }
        }
        if (eventStageNo > 7)
        {
            supported = false;
        }
        // When supported, the play button follows eventPlayLock, undoing the lock
        // CheckEventSuccess set before this request.
        if (supported)
        {
            playEventButtonLock.SetActive(eventPlayLock);
            playEventButtonBreathMove.enabled = !eventPlayLock;
            playEventButtonCollider.enabled = !eventPlayLock;
        }
        else if (!eventPlayLock)
        {
            versionUpWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "アプリのバージョンが\n古いので参加できません。" : "Please update \nto the latest version.";
            updateText.text = MainManager.instance.GetLanguageIsJapanese() ? "更新する" : "Update";
            versionUpFlag = true;
        }
    }

    /// <summary>
    /// On failure the play button keeps the lock set in CheckEventSuccess.
    /// </summary>
    private void LoadWebDataRewardFailureOldMapEvent(JsonOperation jo)
    {
    }

    private void SendAppMarket()
    {
        // Opens the store link stored by CheckEventSuccess, which is null before any reply.
        Application.OpenURL(MarketURL);
    }

    /// <summary>
    /// Clones one reward row per non-null entry. Positions count only rows created so far, so a
    /// skipped null leaves no gap: the third row created sits 2 × 105 = 210 below the template.
    /// </summary>
    private void CreateRewardIndex(EventReward data)
    {
        // The guard checks the static cache, while the loop reads data; callers pass the cache
        // itself.
        if (eventReward == null || eventReward.EventRewardBeanList == null)
        {
            return;
        }
        for (int i = 0; i < data.EventRewardBeanList.Length; i++)
        {
            if (data.EventRewardBeanList[i] == null)
            {
                continue;
            }
            RewardIndex index = UnityEngine.Object.Instantiate(rewardIndexOriginal) as RewardIndex;
            index.transform.parent = rewardIndexOriginal.transform.parent;
            index.transform.localScale = rewardIndexOriginal.transform.localScale;
            index.transform.localPosition = rewardIndexOriginal.transform.localPosition + Vector3.down * rewardIndexHeight * rewardIndexList.Count;
            index.gameObject.SetActive(true);
            index.id = data.EventRewardBeanList[i].id;
            index.presentType = data.EventRewardBeanList[i].presentCatId;
            index.presentId = data.EventRewardBeanList[i].presentId;
            index.elementVolume = data.EventRewardBeanList[i].presentVolume;
            index.getCountLabel.text = index.elementVolume.ToString();
            BuyDiamondWindow.SetSpriteName(index.icon, (BuyDiamondWindow.Category)index.presentType, index.presentId, false);
            // A present with no sprite name is shown in NotSupport's form.
            if (string.IsNullOrEmpty(index.icon.spriteName))
            {
                BuyDiamondWindow.NotSupport(index.icon, index.itemNameLabel);
            }
            if (data.EventRewardBeanList[i].rankingStatus01 == -1)
            {
                index.icon.color = Color.black;
            }
            rewardIndexList.Add(index);
        }
        // Rank or stage labels and item names are written after all rows exist.
        SetGiftLabel(data);
    }

    /// <summary>
    /// Reapplies labels from the cached rewards; does nothing when none are cached.
    /// </summary>
    public void SetGiftLabel()
    {
        if (eventReward != null)
        {
            SetGiftLabel(eventReward);
        }
    }

    /// <summary>
    /// Fills labels by matching row i to entry i. In English a rank reward with start 1 and end 3
    /// reads "Rank.1 ～ 3", and a stage reward with end 5 reads "Stage 5 Clear".
    /// </summary>
    private void SetGiftLabel(EventReward data)
    {
        if (data == null || data.EventRewardBeanList == null || rewardIndexList == null)
        {
            return;
        }
        string prefix = string.Empty;
        string suffix = string.Empty;
        if (stageEventFlag)
        {
            prefix = MainManager.instance.GetLanguageIsJapanese() ? "ステージ" : "Stage ";
            suffix = MainManager.instance.GetLanguageIsJapanese() ? "クリア" : " Clear";
        }
        else
        {
            prefix = MainManager.instance.GetLanguageIsJapanese() ? string.Empty : "Rank.";
            suffix = MainManager.instance.GetLanguageIsJapanese() ? "位" : string.Empty;
        }
        for (int i = 0; i < rewardIndexList.Count; i++)
        {
            if (rewardIndexList[i] == null)
            {
                continue;
            }
            // Rows with no entry at the same index are left unchanged.
            if (data.EventRewardBeanList.Length <= i || data.EventRewardBeanList[i] == null)
            {
                continue;
            }
            if (stageEventFlag)
            {
                rewardIndexList[i].getRankLabel.text = prefix + data.EventRewardBeanList[i].ptNeededEnd + suffix;
            }
            else
            {
                rewardIndexList[i].getRankLabel.text = prefix + data.EventRewardBeanList[i].ptNeededStart + suffix + " ～ " + data.EventRewardBeanList[i].ptNeededEnd + suffix;
            }
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                rewardIndexList[i].itemNameLabel.text = data.EventRewardBeanList[i].description;
            }
            else
            {
                rewardIndexList[i].itemNameLabel.text = data.EventRewardBeanList[i].descriptionEn;
            }
        }
    }

    /// <summary>
    /// Scroll panel holding the ranking rows. Its movement drives Switch.
    /// </summary>
    [SerializeField]
    private UIPanel panel;
    /// <summary>
    /// World-space heights that limitTop and limitBottom mark: a row passing one of them gets
    /// wrapped to the other end.
    /// </summary>
    [SerializeField]
    private GameObject limitTop;
    [SerializeField]
    private GameObject limitBottom;
    /// <summary>
    /// Index of the list entry shown in the highest row. It grows as the list scrolls up and is
    /// reset by InitPanel.
    /// </summary>
    private int topIndex;
    private Vector3 offset = new Vector3(0f, indexHeight, 0f);
    private Vector2 clipOffset;
    /// <summary>
    /// Panel position at the last Switch, used to find this frame's movement.
    /// </summary>
    private Vector3 oldPanelPosition = new Vector3();
    /// <summary>
    /// True until the current-event reply allows play; the reward check for stage events also reads
    /// it.
    /// </summary>
    private bool eventPlayLock = true;

    /// <summary>
    /// Recycles the fixed rows as the panel scrolls. With 30 entries and 20 rows, scrolling up past
    /// limitTop moves the top row under the bottom one and raises topIndex until 30 &gt; topIndex +
    /// 20 fails, at topIndex 10.
    /// </summary>
    private void Switch()
    {
        if (eventRankList == null || eventRankList.EventUserRankDtoList == null || indexList == null || indexList.Count <= 0 || panel == null || limitTop == null || limitBottom == null)
        {
            return;
        }
        Vector3 move = panel.transform.localPosition - oldPanelPosition;
        oldPanelPosition = panel.transform.localPosition;
        // Without vertical movement nothing is wrapped or relabelled.
        if (move.y == 0f)
        {
            return;
        }
        // Snapshot of the rows, sorted by height below before relabelling.
        RankingIndex[] sorted = new RankingIndex[indexList.Count];
        for (int i = 0; i < indexList.Count; i++)
        {
            if (indexList[i] == null)
            {
                continue;
            }
            // Any inactive row stops the whole pass; the position was already recorded above.
            if (!indexList[i].gameObject.activeSelf)
            {
                return;
            }
            sorted[i] = indexList[i];
        }
        int count = indexList.Count;
        // Up to count wraps per frame, so a fast scroll can move several rows at once.
        for (int i = 0; i < count; i++)
        {
            GameObject top = null;
            GameObject bottom = null;
            for (int j = 0; j < indexList.Count; j++)
            {
                if (indexList[j] == null)
                {
                    continue;
                }
                if (top == null || top.transform.localPosition.y < indexList[j].transform.localPosition.y)
                {
                    top = indexList[j].gameObject;
                }
                if (bottom == null || bottom.transform.localPosition.y > indexList[j].transform.localPosition.y)
                {
                    bottom = indexList[j].gameObject;
                }
            }
            if (top == null || bottom == null)
            {
                return;
            }
            // Wraps upward only while entries remain below the last row. The limits are compared
            // in world space, but rows are moved in local space.
            if (eventRankList.EventUserRankDtoList.Length > topIndex + count && move.y > 0f && top.transform.position.y > limitTop.transform.position.y)
            {
                // The offset y is negative, so bottom + offset is one row below the lowest row.
                top.transform.localPosition = bottom.transform.localPosition + offset;
                topIndex++;
                continue;
            }
            if (topIndex > 0 && move.y < 0f && bottom.transform.position.y < limitBottom.transform.position.y)
            {
                // Moves the lowest row above the top one when scrolling down, as long as earlier
                // entries exist.
                bottom.transform.localPosition = top.transform.localPosition - offset;
                topIndex--;
            }
        }
        if (sorted.Length > 0)
        {
            for (int i = 0; i < count; i++)
            {
                for (int n = 0; n < count - 1; n++)
                {
                    // Bubble sort by descending y, so sorted[0] is the highest row and gets entry
                    // topIndex.
                    if (sorted[n] != null && sorted[n + 1] != null && sorted[n].transform.localPosition.y <= sorted[n + 1].transform.localPosition.y)
                    {
                        RankingIndex temp = sorted[n];
                        sorted[n] = sorted[n + 1];
                        sorted[n + 1] = temp;
                    }
                }
            }
            int rank = topIndex;
            int total = eventRankList.EventUserRankDtoList.Length;
            for (int i = 0; i < sorted.Length; i++)
            {
                // Stops once the entries run out, leaving later rows unchanged.
                if (total <= rank)
                {
                    break;
                }
                if (sorted[i] == null || !sorted[i].gameObject.activeSelf)
                {
                    continue;
                }
                sorted[i].playerName.text = eventRankList.EventUserRankDtoList[rank].userName;
                sorted[i].rank.text = (rank + 1).ToString() + "th";
                sorted[i].date.text = eventRankList.EventUserRankDtoList[rank].updateDatetime;
                sorted[i].point.text = eventRankList.EventUserRankDtoList[rank].userValue.ToString();
                sorted[i].country.text = eventRankList.EventUserRankDtoList[rank].countryCode;
                sorted[i].countrySprite.spriteName = eventRankList.EventUserRankDtoList[rank].countryCode.ToUpper();
                rank++;
            }
        }
    }

    /// <summary>
    /// Resets the scroll: topIndex 0, the panel back at the origin and the clip offset saved in
    /// Start restored.
    /// </summary>
    public void InitPanel()
    {
        topIndex = 0;
        oldPanelPosition = new Vector3();
        panel.transform.localPosition = Vector3.zero;
        panel.clipOffset = clipOffset;
    }

    public BoxCollider eventButtonCollider;
    public UISprite eventButtonLockSprite;
    public UISprite eventButtonLevelLockSprite;
    public GameObject playEventButtonLock;
    public BreathMove playEventButtonBreathMove;
    public BoxCollider playEventButtonCollider;
    /// <summary>
    /// Stage number for stage events, from rankingType03, and -1 otherwise. A value above 7 marks
    /// the event unsupported.
    /// </summary>
    private int eventStageNo = -1;

    public GameObject baloon;
    public UILabel baloonLabel;





    //イベント時間チェック
    private EventInformation eventInfoCheck;
    /// <summary>
    /// Bean chosen from the latest current-event reply, or null when it had neither.
    /// </summary>
    private EventInformation.EventInfoDto eventInfoDto;
    /// <summary>
    /// Stage settings for score events. CheckEventSuccess overwrites and clamps them, and
    /// SetEventData hands them to StageData.
    /// </summary>
    private int eventStageWidth = 9;
    private int eventStageHeight = 9;
    private int eventStageTime = 60;
    private int eventBlockColorTotal = 5;
    /// <summary>
    /// Asks the server for the current event. The replies go to CheckEventSuccess or
    /// CheckEventFailure and set the button states.
    /// </summary>
    public void CheckEvent()
    {
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/LoadCurrentEvent", CheckEventSuccess, CheckEventFailure, null, new string[] { "device_id", Global.deviceId });
        job.Start();
    }

    private void CheckEventSuccess(JsonOperation jo)
    {
        // A reply that does not parse is handled like a failed request.
        eventInfoCheck = jo.GetJson<EventInformation>();
        if (eventInfoCheck == null)
        {
            CheckEventFailure(null);
            return;
        }
        // Cleared first so flags from an earlier reply do not survive this one.
        eventInfoDto = null;
        stageEventFlag = false;
        accumulationEventFlag = false;
        if (eventInfoCheck.EventInfoBean != null)
        {
            eventInfoDto = eventInfoCheck.EventInfoBean;
        }
        else if (eventInfoCheck.EventInfoBean2 != null)
        {
            eventInfoDto = eventInfoCheck.EventInfoBean2;
        }
        // Only an active event with rankingType02 of 0, 1 or 2 counts; anything else goes to the
        // failure path.
        if (eventInfoDto != null && eventInfoDto.activeFlag >= 1)
        {
            if (eventInfoDto.rankingType02 == 0 || eventInfoDto.rankingType02 == 1 || eventInfoDto.rankingType02 == 2)
            {
                // A new event id drops both caches, so rankings and rewards from the previous
                // event are not shown.
                if (EventIdTemp != eventInfoDto.eventId)
                {
                    eventReward = null;
                    eventRankList = null;
                    EventIdTemp = eventInfoDto.eventId;
                }
                EventId = eventInfoDto.eventId;
                int ttlStart = eventInfoCheck.isTtlStart;
                eventButtonLockSprite.gameObject.SetActive(false);
                eventButtonCollider.enabled = true;
                MarketURL = eventInfoCheck.marketURL;
                // A zero isTtlStart keeps play locked while the event button itself is enabled.
                eventPlayLock = ttlStart == 0;
                playEventButtonLock.SetActive(eventPlayLock);
                playEventButtonBreathMove.enabled = !eventPlayLock;
                playEventButtonCollider.enabled = !eventPlayLock;
                // The balloon is shown only when CageManager.CatTutorialFlag is set, play is open
                // and the level lock is hidden.
                if (CageManager.CatTutorialFlag && !eventPlayLock && !this.eventButtonLevelLockSprite.gameObject.activeSelf)
                {
                    baloon.SetActive(true);
                }
                // Types 0 and 2 are score events; type 2 also accumulates the score across plays.
                if (eventInfoDto.rankingType02 == 0 || eventInfoDto.rankingType02 == 2)
                {
                    CurrentScore = eventInfoCheck.eventUserValue01;
                    eventStageWidth = eventInfoDto.eventState02;
                    eventStageHeight = eventInfoDto.eventState01;
                    eventStageTime = eventInfoDto.eventState03;
                    eventBlockColorTotal = eventInfoDto.eventState04;
                    // Clamps the stage size. Width 12 becomes 9 and height 0 becomes 9. Width and
                    // height of 2 each become 3, but width 2 with height 5 is kept, because the
                    // floor of 3 applies only when both are below 3.
                    if (eventStageWidth > 9 || eventStageWidth <= 0)
                    {
                        eventStageWidth = 9;
                    }
                    if (eventStageHeight > 9 || eventStageHeight <= 0)
                    {
                        eventStageHeight = 9;
                    }
                    if (eventStageWidth < 3 && eventStageHeight < 3)
                    {
                        eventStageWidth = 3;
                        eventStageHeight = 3;
                    }
                    // A time of 1 or less becomes 60, and a colour count outside 3 to 5 becomes 5.
                    if (eventStageTime <= 1)
                    {
                        eventStageTime = 60;
                    }
                    if (eventBlockColorTotal < 3 || eventBlockColorTotal > 5)
                    {
                        eventBlockColorTotal = 5;
                    }
                    rankingButton.SetActive(true);
                    if (eventInfoDto.rankingType02 == 2)
                    {
                        accumulationEventFlag = true;
                        // Entering a new event resets the locally saved score to 0.
                        if (SaveData.instance.data.eventId != EventId)
                        {
                            SaveData.instance.data.eventId = EventId;
                            SaveData.instance.data.eventScore = 0;
                        }
                        // Retries an upload whose success callback never arrived.
                        if (!SaveSuccess)
                        {
                            SaveUserEventData(SaveData.instance.data.eventScore);
                        }
                    }
                }
                else if (eventInfoDto.rankingType02 == 1)
                {
                    // Stage-map event: play stays locked until LoadWebDataRewardOldMapEvent
                    // confirms the rewards are supported, and the ranking button is hidden.
                    stageEventFlag = true;
                    eventStageNo = eventInfoDto.rankingType03;
                    eventDataNo = eventInfoDto.eventState01;
                    playEventButtonLock.SetActive(true);
                    playEventButtonBreathMove.enabled = false;
                    playEventButtonCollider.enabled = false;
                    LoadWebDataRewardOldMapEvent();
                    rankingButton.SetActive(false);

                    // A new event id deletes the saved Event1 stage records and clears the star
                    // data.
                    if (SaveData.instance.data.eventId != EventId)
                    {
                        SaveData.instance.data.eventId = EventId;
                        SaveData.instance.oRMAccess.DeleteStageType(StageModeManager.BattleMode.Event1);
                        SaveData.instance.stageStarsData.eventStage1.Clear();
                    }
                    // Retries a star upload whose success callback never arrived.
                    if (!SaveSuccessOldMap)
                    {
                        SaveUserOldEventStarsNum();
                    }
                }
            }
            else
            {
                CheckEventFailure(null);
                return;
            }
        }
        else
        {
            CheckEventFailure(null);
            return;
        }
        // Reached only on the accepted paths; opens the Gift tab, which loads the rewards.
        SwitchTab("Gift");
    }

    /// <summary>
    /// True while the stored id differs from EventId, meaning the current event's balloon has not
    /// been acknowledged. Setting true stores EventId; setting false does nothing.
    /// </summary>
    public static bool EventBaloonFlag
    {
        get
        {
            return (PlayerPrefs.GetInt(EventBaloonFlagKey, 0) != EventId);
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(EventBaloonFlagKey, EventId);
            }
        }
    }

    /// <summary>
    /// Returns the screen to the no-event state. Header.EventWindowStartOpen is cleared only when
    /// an operation is passed, not on the internal calls that pass null.
    /// </summary>
    private void CheckEventFailure(JsonOperation jo)
    {
        if (jo != null)
        {
            Header.EventWindowStartOpen = false;
        }
        EventId = -1;
        CurrentScore = 0;
        stageEventFlag = false;
        eventPlayLock = true;
        eventButtonLockSprite.gameObject.SetActive(true);
        eventButtonCollider.enabled = false;
        baloon.SetActive(false);
    }

    private void UpdateEventButton()
    {
        // The balloon text follows the current language each frame while the balloon is visible.
        if (baloon.activeSelf)
        {
            baloonLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "開催中" : "Now";
        }
        if (eventWindow.openFlag)
        {
            // The queued version-up window opens once, the first frame the event window is open.
            if (versionUpFlag)
            {
                versionUpFlag = false;
                versionUpWindow.openFlag = true;
            }
        }
    }
    /// <summary>
    /// False while a star upload is in flight; CheckEventSuccess resends when it is still false.
    /// </summary>
    public static bool SaveSuccessOldMap;
    /// <summary>
    /// Uploads a score unless it does not beat CurrentScore outside accumulation mode. With
    /// CurrentScore 500, 480 is skipped and 520 is sent; in accumulation mode any score is sent.
    /// </summary>
    public static void SaveUserEventData(int score)
    {
        if (!StageModeManager.AccumulationEventFlag && score <= CurrentScore)
        {
            return;
        }
        SaveSuccess = false;
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/insertEventUserScore", SaveUserEventDataSuccess, new string[] { "device_id", Global.deviceId, "user_value01", score.ToString(), "user_value02", "0", "user_value03", "0", "user_value04", "0", "user_value05", "0", "login_datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        job.Start();
        // Drops the ranking cache so the next view refetches with the new score; CurrentScore
        // itself is not updated here.
        eventRankList = null;
    }

    private static void SaveUserEventDataSuccess(JsonOperation jo)
    {
        SaveSuccess = true;
    }

    public static void SaveUserOldEventStarsNum()
    {
        SaveSuccessOldMap = false;
        // Sends the Event1 star total as user_value01 and the star count as user_value02, stamped
        // with the local time.
        JsonOperation job = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/battle/insertEventUserScore", SaveUserOldEventStarsNumSuccess, new string[] { "device_id", Global.deviceId, "user_value01", WorldManager.getStageStarsNum(WorldManager.Mode.Event1).ToString(), "user_value02", WorldManager.GetStageStarsCount(WorldManager.Mode.Event1).ToString(), "user_value03", "0", "user_value04", "0", "user_value05", "0", "login_datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        job.Start();
    }
    private static void SaveUserOldEventStarsNumSuccess(JsonOperation jo)
    {
        SaveSuccessOldMap = true;
    }
    private void CloseEventWindow()
    {
        eventWindow.Close();
        // Closing the window also clears StageData.EndlessEventFlag.
        StageData.EndlessEventFlag = false;
    }
    /// <summary>
    /// Hands the current event to the stage code before play and marks the balloon acknowledged.
    /// Stage events pass the data number; score events pass the accumulation flag and the clamped
    /// settings in colour, time, height, width order.
    /// </summary>
    private void SetEventData()
    {
        EventBaloonFlag = true;
        if (stageEventFlag)
        {
            Event1StageData.EventDataNo = eventDataNo;
            StageSelectManager.StageEventFlag = true;
        }
        else
        {
            StageModeManager.AccumulationEventFlag = accumulationEventFlag;
            StageData.SetEventStageData(eventBlockColorTotal, eventStageTime, eventStageHeight, eventStageWidth);
            StageSelectManager.StageEventFlag = false;
        }
        StageModeManager.WeeklyEvent = false;
    }
    /// <summary>
    /// True only for rankingType02 == 2, and read by SetEventData.
    /// </summary>
    private bool accumulationEventFlag = false;
}
