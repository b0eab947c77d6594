/*
 * Drives the main map screen: it builds the mission buttons, opens popups and offer dialogs, and
 * routes button presses to other scenes. Nearly all state lives in the GameSetting singleton,
 * including the saved mission positions, completion flags, fail counters and offer flags. Purchase
 * flags are also read from PlayerPrefs. On Start the screen sets up audio and the cursor, places
 * the map buttons according to tutorial progress, shows any weapon passed in from the previous
 * scene, and then runs the offer checks: the fail recommendation first, and the gift offers only
 * if no fail offer was shown. Update handles Escape, the hold timer on the rate button, and the
 * spin of the online-reward button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameEntry : MonoBehaviour
{
    /// <summary>
    /// Number of seconds the rate button must stay pressed before Update opens the gift dialog;
    /// OnPressRateBtn starts the count and OnReleaseRateBtn cancels it.
    /// </summary>
    private const float OpenTrigger = 4;
    public UIRoot root;

    public bool debugMission;
    public GameObject mapButton;

    public Transform mapButtonPanel;
    public GameObject killAllMapButton;
    public GameObject protectMapButton;
    public GameObject bossMapButton;
    public GameObject timeLimitMapButton;
    public GameObject debugMissionGameObject;
    public Transform debugMapButtonPanel;
    public GameObject missionInfoObject;
    public Transform missionInfoParent;

    public TopBarLogic topBarLogic;

    public NewWeaponNotification newWeaponNotification;

    public UISprite newSprite;
    public GameObject spinnerBtn;
    public GameObject bankBtn;
    public GameObject tvBtn;
    public GameObject goldenBarBtn;
    public bool canGoBack = false;
    public GameObject clickMask;
    public GameObject fromFirstLoadObject;
    public GameObject vungleButton;
    public GameObject vungleGold;
    public GameObject vungleGoldFlyObject;
    public GameObject vungleGoldWord;
    public GameObject topBarGoldObject;
    public GameObject topBarCashObject;
    public GameObject spinnerNewSignObject;
    public GameObject ratePopupObject;
    public GameObject specialOffObject;
    public Transform specialOffParent;
    public GameObject specialOffBtn;
    public GameObject dailyTaskObject;
    public GameObject dailyTaskBtn;
    public GameObject onlineRewardObject;
    public GameObject onlineRewardBtn;
    public GameObject failRecommendObject;
    public GameObject luckOfMoneyGameObject;
    public GameObject endlessSniperMissionGameObject;

    public GameObject profilePanel;
    public GameObject onemaoGiftPanel;
    public GameObject bigGiftPanel;
    public GameObject commendweaponPanel;
    public GameObject btnonemao;
    public GameObject btnBigGift;
    public GameObject btnSpecialOff;
    public GameObject panelHint;

    /// <summary>
    /// Hold time accumulated in Update while startOpenTimer is set; it is reset to zero on press,
    /// on release and when the dialog opens.
    /// </summary>
    private float giftOpenTimer;
    /// <summary>
    /// Set by OpenGiftDialog; ClickRate returns early once it is true, and OnPressRateBtn clears it
    /// again.
    /// </summary>
    private bool isOpenSuccess;
    private bool startOpenTimer;
    static private bool isShowAd = true;
    /// <summary>
    /// Horizontal offset used by generateDebugStory, which places debug buttons at x = -100 or
    /// +100.
    /// </summary>
    private const int MAX_DIS = 100;

    /// <summary>
    /// Stores a map position for a mission index. The array is copied into a list, the new entry is
    /// appended, and a new array is written back, because arrays have a fixed length. Nothing is
    /// saved here; GenerateStory calls save once after placing all its buttons.
    /// </summary>
    private void AddMissionPosition(int index, Vector2 position)
    {
        Debug.Log("AddMissionPosition :" + index);
        List<PlayerConfiguration.MissionInfo> newTempMissionInfoList = new List<PlayerConfiguration.MissionInfo>(GameSetting.GetInstance().playerConfiguration.missionInfoList);

        PlayerConfiguration.MissionInfo missionInfo = new PlayerConfiguration.MissionInfo();
        missionInfo.index = index;
        missionInfo.x = position.x;
        missionInfo.y = position.y;
        newTempMissionInfoList.Add(missionInfo);
        GameSetting.GetInstance().playerConfiguration.missionInfoList = newTempMissionInfoList.ToArray();

    }

    /// <summary>
    /// Gift offers shown when no fail recommendation was shown. Nothing appears during the first 30
    /// seconds after the first load. When completecntbyMpFive is exactly 1 it is moved to 2 before
    /// the special-off popup opens, so that popup appears once for that value; the big-gift check
    /// then runs either way.
    /// </summary>
    public void checkOfferGift()
    {
        float curTime = Time.realtimeSinceStartup;
        if (curTime - GameSetting.firstLoadTime < 30 )
        {
            // dont show 30s after first load
            return;
        }

        if (GameSetting.GetInstance().completecntbyMpFive == 1)
        {
            GameSetting.GetInstance().completecntbyMpFive = 2;
            OnSpecialOff();
        }
        CheckBigGiftOffer();
    }

    public void ratebt()
    {
        RiseSdk.Instance.Rate();
    }

    /// <summary>
    /// Returns true only when a weapon dialog actually opened. After the 360-second guard,
    /// Random.Range(0, 100) must land on 0..30, which is 31 of 100 values. An id must then be found
    /// among the unpaid offers 3..5, and OnOfferWeapon must agree to show it.
    /// </summary>
    public bool OnLevelHardOfferWeapon()
    {
        int iRandom = UnityEngine.Random.Range(0, 100);
        float curTime = Time.realtimeSinceStartup;
        if (curTime - GameSetting.firstLoadTime < 360)
        {
            // fail bottom recommend , dont show when start.
            return false;
        }

        if (iRandom > 30)
        {
            return false;
        }

        int iGiftId = CheckLevelHardWeaponGiftId();
        if (iGiftId == -1)
        {
            return false;
        }

        return OnOfferWeapon(iGiftId);
    }

    /// <summary>
    /// Picks a random offer among ids 3, 4 and 5 whose PlayerPrefs key
    /// offer_gift_package_pay_done_&lt;id&gt; is still 0. An unset key reads as 0, so it counts as
    /// unpaid. Returns -1 when all three are marked paid.
    /// </summary>
    int CheckLevelHardWeaponGiftId()
    {

        List<int> offerIds = new List<int>();

        for (int id = 3; id <= 5; id++)
        {
            string offer_weapon_str = "offer_gift_package_pay_done_" + id;
            if (PlayerPrefs.GetInt(offer_weapon_str) == 0)
            {
                offerIds.Add(id);
            }
        }

        int iIndex = -1;
        if (offerIds.Count == 0)
        {
            return iIndex;
        }
        iIndex = UnityEngine.Random.Range(0, offerIds.Count);
        int iOfferId = offerIds[iIndex];

        return iOfferId ;
    }

    /// <summary>
    /// Unpaid ids 2..5 are eligible, and id 6 is added unconditionally, so the list is never empty
    /// and the result is never -1. For example, if ids 2 and 4 are paid, the pick is uniform over
    /// {3, 5, 6}.
    /// </summary>
    int CheckFailWeaponGiftId()
    {
        List<int> offerIds = new List<int>();

        for (int id = 2; id <= 6; id++)
        {
            string offer_weapon_str = "offer_gift_package_pay_done_" + id;
            if (id == 6)
            {
                offerIds.Add(id);
            }
            else if (PlayerPrefs.GetInt(offer_weapon_str) == 0)
            {
                offerIds.Add(id);

            }
        }


        int iIndex = UnityEngine.Random.Range(0, offerIds.Count);
        int iOfferId = offerIds[iIndex];

        return iOfferId;

     

    }

    /// <summary>
    /// Maps an offer id to a weapon id for weaponWithId. Any other value, including 6, gives -1.
    /// </summary>
    int GetWeaponIdByBillingId(int _billing_id )
    {
        // 2-p90  3-m4  4-m249, 5-yangdao
        int iOfferId = -1;
        if (_billing_id == 3)
        {
            iOfferId = 20012;
        }
        else if (_billing_id == 2)
        {
            iOfferId = 20016;
        }
        else if (_billing_id == 4)
        {
            iOfferId = 20014;
        }
        else if (_billing_id == 5)
        {
            iOfferId = 20006;
        }

        return iOfferId ;
    }

    /// <summary>
    /// Appends a marker for the offer id to failOfferGift and persists the whole string under
    /// fail_offer_gift_name. GetOfferGiftBillingId reads these markers to move on to the next
    /// offer. Ids outside 2..6 append nothing but still rewrite the pref.
    /// </summary>
    void SaveOfferWeaponId(int _bill_id )
    {
        if (_bill_id == 2)
        {
            GameSetting.GetInstance().failOfferGift += "P90";
        }
        else if (_bill_id == 3)
        {
            GameSetting.GetInstance().failOfferGift += "M4";
        }
        else if (_bill_id == 4)
        {
            GameSetting.GetInstance().failOfferGift += "M249";
        }
        else if (_bill_id == 5)
        {
            GameSetting.GetInstance().failOfferGift += "yangdao";
        }
        else if (_bill_id == 6)
        {
            GameSetting.GetInstance().failOfferGift += "BigGift";
        }

        PlayerPrefs.SetString("fail_offer_gift_name", GameSetting.GetInstance().failOfferGift);
    }

    /// <summary>
    /// Returns the first offer, in the order 2, 3, 4, 5, 6, whose marker is not yet in
    /// failOfferGift, so each fail offer is shown once in sequence. For example, with "P90M4"
    /// stored the result is 4. Once all five markers are present it returns -1.
    /// </summary>
    int GetOfferGiftBillingId()
    {
        string sFailOffer = GameSetting.GetInstance().failOfferGift;
        if (!sFailOffer.Contains("P90"))
        {
            return 2;
        }

        if (!sFailOffer.Contains("M4"))
        {
            return 3;
        }

        if (!sFailOffer.Contains("M249"))
        {
            return 4;
        }

        if (!sFailOffer.Contains("yangdao"))
        {
            return 5;
        }

        if (!sFailOffer.Contains("BigGift"))
        {
            return 6;
        }

        return -1;
    }

    /// <summary>
    /// Opens the offer for the id, which is the big-gift dialog for 6 and the weapon dialog
    /// otherwise, and resets failTimes to 0 so that the next recommendation needs a new failure.
    /// The counter is reset even if OnOfferWeapon declines to show anything.
    /// </summary>
    void processFailRecommend(int _offer_id)
    {
        if (_offer_id != -1)
        {
            if (_offer_id == 6)
            {
                OnGiftBig();
                GameSetting.GetInstance().failTimes = 0;
            }
            else
            {
                OnOfferWeapon(_offer_id);
                GameSetting.GetInstance().failTimes = 0;
            }
        }
    }

    /// <summary>
    /// Returns false when isTutorialsOver is set or within 30 seconds of the first load. After at
    /// least one failure, the next unseen offer in sequence is shown and its marker saved. When the
    /// sequence is exhausted, a random offer is shown in 30 of 100 rolls. The result is true
    /// whenever an id was handed to processFailRecommend, and Start then skips checkOfferGift.
    /// </summary>
    public bool checkFailRecommend()
    {
        if (GameSetting.GetInstance().isTutorialsOver)
        {
            return false;
        }
        float curTime = Time.realtimeSinceStartup;
        if (curTime - GameSetting.firstLoadTime < 30)
        {
            // dont show 30s after first load
            return false;
        }

        if (GameSetting.GetInstance().failTimes >= 1)
        {
            int offer_id = GetOfferGiftBillingId();
            if (offer_id != -1)
            {
                processFailRecommend(offer_id);
                SaveOfferWeaponId(offer_id);
                return true;
            }
            else
            {
                int iRandom = UnityEngine.Random.Range(0, 100);
                if (iRandom < 30)
                {
                    int iGiftId = CheckFailWeaponGiftId();
                    if (iGiftId != -1)
                    {
                        processFailRecommend(iGiftId);
                        return true;
                    }
                }
            }

        }

        return false;
    }

    void ClickMore()
    {

    }
    /// <summary>
    /// The analytics event is sent only when no level is loading.
    /// </summary>
    void ClickPlay()
    {
        if (!Application.isLoadingLevel)
        {
            ThirdPartUtil.GoogleAnalyticsEvent("UI", "Click UI", "Play", 0L);
        }
    }

    void ClickRate()
    {
        if (isOpenSuccess)
        {
            return;
        }
    }

    //PUBLIC METHOD
    public void generateDebugStory()
    {
        // Debug layout: buttons alternate between x = -100 and +100 in pairs whose y steps down by
        // 30. Indices 0 and 1 are at y 90, and 2 and 3 at y 60. The grid is repositioned once all
        // buttons have been added.
        StaticMissionContent.Mission[] missions = GameSetting.GetInstance().staticMissionContent.missions;
        for (int i = 0; i < missions.Length; ++i)
        {
            Vector3 pos = new Vector3(((i % 2) * 2 - 1) * MAX_DIS, -((i / 2) - 3) * 30, -1);
            GameObject newMapButtonObject = Instantiate(mapButton) as GameObject;
            newMapButtonObject.GetComponent<DebugMapButton>().missionIndex = i;
            newMapButtonObject.transform.parent = debugMapButtonPanel;
            newMapButtonObject.transform.localPosition = pos;
            newMapButtonObject.transform.localScale = new Vector3(1f, 1f, 1f);

        }
        debugMapButtonPanel.gameObject.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Picks which missions appear on the map and creates a button for each one. The count grows
    /// with progress, unfinished missions from index 2 upward fill the slots first, and any
    /// remaining slots reuse saved missions or get random indices from 100 to 144. The saved
    /// positions are reused, and new ones are recorded and then saved.
    /// </summary>
    public void GenerateStory()
    {

        // Ensures missionInfoList is non-null before GetMissionPosition and AddMissionPosition
        // iterate or copy it.
        RefreshMissionPosition();

        bool[] completedMission = GameSetting.GetInstance().playerConfiguration.missionPrecess;

        // Only indices 2 and up count toward progress; 0 and 1 are the tutorial missions opened
        // from Start.
        int missionCount = 0;
        for (int i = 2; i < completedMission.Length; ++i)
        {
            if (completedMission[i])
            {
                ++missionCount;
            }
        }

        // Button count, where L is the length of the completion array. For example, with L = 50:
        // 10 completed gives 2 + (int)0.8 = 2, raised to 3 by the rule below; 30 completed gives 2
        // + (int)2.4 = 4; 0 completed gives 1. Since at most L-2 can be completed, the fraction
        // times 4 stays below 4 and the count tops out at 5.
        int missionGen = 2 + (int)((float)missionCount / completedMission.Length * 4);
        if (missionCount == 0)
        {
            missionGen = 1;
        }
        if (missionCount >= 4 && missionGen <= 3)
        {
            missionGen = 3;
        }
        Debug.Log("num:" + missionGen);
        int[] missionIndex = new int[missionGen];

        // -1 marks a slot that still needs a mission after the unfinished missions are assigned.
        for (int i = 0; i < missionGen; ++i)
        {
            missionIndex[i] = -1;
        }
        int index = 0;
        // Fills slots in index order with the first unfinished missions, stopping when all
        // missionGen slots are used, so a slot is left at -1 only when fewer unfinished missions
        // exist.
        for (int i = 2; i < completedMission.Length; ++i)
        {
            if (!completedMission[i])
            {
                missionIndex[index++] = i;
                if (index >= missionGen)
                {
                    break;
                }
            }
        }

        for (int i = 0; i < missionGen; ++i)
        {
            if (missionIndex[i] < 0)
            {
                // An empty slot takes a saved mission index not already in this round. The foreach
                // keeps going after a match, so the last qualifying entry in missionInfoList wins.
                bool generated = false;
                //generate new mission

                foreach (PlayerConfiguration.MissionInfo missionPos in GameSetting.GetInstance().playerConfiguration.missionInfoList)
                {
                    bool isNew = true;
                    for (int j = 0; j < missionGen; ++j)
                    {
                        // "isNew" ends up false when the saved index is already one of this
                        // round's missions. The "> 0" check keeps a -1 slot from ever counting as
                        // a match.
                        if (missionIndex[j] == missionPos.index && missionIndex[j] > 0)
                        {
                            isNew = false;
                        }
                    }
                    if (isNew)
                    {
                        missionIndex[i] = missionPos.index;
                        generated = true;
                    }
                }

                // With no usable saved entry, random indices in 100..144 are drawn until one
                // differs from every other slot. Range's integer upper bound is exclusive.
                if (!generated)
                {
                    bool duplicate = false;

                    do
                    {
                        missionIndex[i] = UnityEngine.Random.Range(100, 145);
                        duplicate = false;
                        for (int j = 0; j < missionGen; ++j)
                        {
                            if (j != i && missionIndex[j] == missionIndex[i])
                            {
                                duplicate = true;
                            }
                        }
                    }
                    while (duplicate);
                }
            }
        }

        for (int i = 0; i < missionGen; ++i)
        {
            // A zero x is treated as "no saved position". The slot's default position from
            // list_missionPos is used and stored, so the mission keeps that spot on later visits.
            // A saved position whose x really is 0 is also replaced.
            Vector2 vec = GetMissionPosition(missionIndex[i]);
            if (vec.x == 0)
            {
                vec = GameSetting.GetInstance().list_missionPos[i];
                AddMissionPosition(missionIndex[i], vec);
            }

            Debug.Log("missionIndex[i]:" + missionIndex[i]);
            GameObject newMapButtonObject = null;
            StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[missionIndex[i]];
            // The prefab is chosen by mission type; each type string maps to one of the four
            // button prefabs.
            if (mission.type == "boss")
            {
                newMapButtonObject = Instantiate(bossMapButton) as GameObject;
            }
            if (mission.type == "killAll")
            {
                newMapButtonObject = Instantiate(killAllMapButton) as GameObject;
            }
            if (mission.type == "protect")
            {
                newMapButtonObject = Instantiate(protectMapButton) as GameObject;
            }
            if (mission.type == "timeLimit")
            {
                newMapButtonObject = Instantiate(timeLimitMapButton) as GameObject;
            }


            newMapButtonObject.transform.parent = mapButtonPanel;
            newMapButtonObject.transform.localScale = Vector3.one;
            newMapButtonObject.transform.localRotation = Quaternion.identity;
            newMapButtonObject.transform.localPosition = new Vector3(vec.x, vec.y, -1);
            newMapButtonObject.GetComponent<MapButton>().missionIndex = missionIndex[i];

            newMapButtonObject.SetActive(true);

            // Only killAll buttons are tinted: red at difficulty 5, amber at 3 or 4, and white
            // below 3.
            if (newMapButtonObject.GetComponent<MapButton>().colorChangerSprie != null && mission.type == "killAll")
            {

                if (mission.difficulty == 5)
                {
                    newMapButtonObject.GetComponent<MapButton>().colorChangerSprie.color = new Color(1f, 0f, 0f, 1f);
                }
                else if (mission.difficulty >= 3)
                {
                    newMapButtonObject.GetComponent<MapButton>().colorChangerSprie.color = new Color(1f, 0.73f, 0f, 1f);

                }
                else
                {
                    newMapButtonObject.GetComponent<MapButton>().colorChangerSprie.color = new Color(1f, 1f, 1f, 1f);
                }

            }

        }
        spinnerBtn.SetActive(true);

        // Persists the positions added through AddMissionPosition during this call.
        GameSetting.GetInstance().save();
    }

    /// <summary>
    /// Linear search of the saved positions by mission index, first match wins; Vector2.zero means
    /// not found. It also initialises a null list, as RefreshMissionPosition does.
    /// </summary>
    private Vector2 GetMissionPosition(int index)
    {
        if (GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
        {
            GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
        }

        foreach (PlayerConfiguration.MissionInfo missionInfo in GameSetting.GetInstance().playerConfiguration.missionInfoList)
        {
            if (missionInfo.index == index)
            {
                return new Vector2(missionInfo.x, missionInfo.y);
            }
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Type 5 selects the big-gift panel; 0 and every other value share the onemao panel.
    /// </summary>
    GameObject GetGiftObject( int _type)
    {
        if (_type == 0)
        {
            return onemaoGiftPanel;
        }
        else if (_type == 5)
        {
            return bigGiftPanel;
        }
        else
        {
            return onemaoGiftPanel;
        }
    }

    /// <summary>
    /// The dialog type is set on GiftDialogController before the panel is activated. Then this
    /// entry is handed to the panel's controller, if it has one.
    /// </summary>
    void InitGiftPackage( int _type )
    {
        GiftDialogController.SetDialogType(_type);
        GameObject giftObj = GetGiftObject(_type);
        giftObj.SetActive(true);
        GiftDialogController giftDialogCtrl = giftObj.GetComponent<GiftDialogController>();
        if (giftDialogCtrl != null)
        {
            giftDialogCtrl.curGameEntry = this;
        }
    }

    /// <summary>
    /// Skipped once offer id 1 is marked paid in PlayerPrefs.
    /// </summary>
    public void OnGiftOneMao()
    {
        int payDone = PlayerPrefs.GetInt("offer_gift_package_pay_done_" + 1);

        if (payDone == 1)
        {
            // already click
            return;
        }
        InitGiftPackage( 0 );
    }

    public void OnGiftBig()
    {
        InitGiftPackage(5);
    }

    /// <summary>
    /// Opens the special-off popup only after completecntbyMpFive has reached 1.
    /// </summary>
    public void OnGiftSpecialOff()
    {
        if (GameSetting.GetInstance().completecntbyMpFive >= 1)
        {
            OnSpecialOff();
        }
    }

    public void OnAnnouncement()
    {
        GameObject prefab = Resources.Load("Gift/Announcement") as GameObject;
        GameObject loadGO = Instantiate(prefab) as GameObject;
        loadGO.transform.parent = specialOffParent;
        // Popups under specialOffParent sit at z -140.
        loadGO.transform.localPosition = new Vector3(0f, 0f, -140f);
        loadGO.transform.localScale = new Vector3(1f, 1f, 1f);

    }
    public void OnMoreGame()
    {
        RiseSdk.Instance.ShowMore();
    }

    public void OnSalesOffPayment()
    {
        ShowPanelHint();
    }

    void onIvySalesPaymentSuccess(int billingId)
    {


    }

    public void OnLoginThreeSixZero()
    {
        RiseSdk.Instance.Login();
    }

    /// <summary>
    /// An unset pref reads as 0, so an offer counts as done only when its key holds a non-zero
    /// value.
    /// </summary>
    bool IsWeaponOfferDone( int _bill_id )
    {
        int payDone = PlayerPrefs.GetInt("offer_gift_package_pay_done_" + _bill_id);

        if (payDone == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs on the first completed mission of the session and on every multiple of 10. Because 0 %
    /// 10 is 0, a count of 0 also qualifies. The dialog then opens if the absolute gap between now
    /// and GiftTime exceeds 24 hours, or if the firsttime pref was never set. GiftTime is reset and
    /// the pref set, which starts a new 24-hour window.
    /// </summary>
    void CheckBigGiftOffer()
    {
        if (GameSetting.GetInstance().completeMissionThisSession == 1 || GameSetting.GetInstance().completeMissionThisSession % 10 == 0)
        {
            System.TimeSpan ts = new System.TimeSpan(GameSetting.GetInstance().GiftTime.Ticks);

            System.TimeSpan ts1 = new System.TimeSpan(System.DateTime.Now.Ticks);
            System.TimeSpan ts2 = ts.Subtract(ts1).Duration();
            if (ts2.TotalHours > 24 || PlayerPrefs.GetInt("firsttime", 0) == 0)
            {
                //超过24小时提示
                InitGiftPackage(5);
                GameSetting.GetInstance().GiftTime = System.DateTime.Now;

                PlayerPrefs.SetInt("firsttime", 1);
            }

        }
    }

    /// <summary>
    /// Declines when the offer is already paid or the player already owns the weapon. Otherwise it
    /// passes the weapon id to the recommend dialog's static setter and activates that panel.
    /// </summary>
    private bool OnOfferWeapon(int _bill_id)
    {
        if (IsWeaponOfferDone( _bill_id ))
        {
            return false;
        }
        int weaponId = GetWeaponIdByBillingId(_bill_id);

        UserWeapon weapon = GameSetting.GetInstance().weaponWithId("" + weaponId);
        if (weapon.hasWeapon())
        {
            return false;
        }

        if (weaponId != -1)
        {
            CommendWeaponDialogCtrl.SetWeaponId(weaponId);
            commendweaponPanel.SetActive(true);
            return true;
        } 
        return false;
    }
    public void OnCasinoTable()
    {
        LevelController.GetInstance().loadLevel("CasinoTable");
    }
    public void OnDailyTasks()
    {
        GameObject dailyTaskGameObject = Instantiate(dailyTaskObject) as GameObject;
        dailyTaskGameObject.transform.parent = specialOffParent;
        dailyTaskGameObject.transform.localPosition = new Vector3(0f, 0f, -140f);
        dailyTaskGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        dailyTaskGameObject.GetComponent<DailyTaskViewController>().gameEntry = this;
        dailyTaskGameObject.GetComponent<DailyTaskViewController>().updateData();
        dailyTaskGameObject.SetActive(true);

    }
    
    /// <summary>
    /// The hint is placed at z -160, nearer than the -140 popups on the same parent.
    /// </summary>
    public void ShowPanelHint()
    {
        GameObject panel = Instantiate(panelHint) as GameObject;
        panel.transform.parent = specialOffParent;
        panel.transform.localScale = new Vector3(1f, 1f, 1f);
        panel.transform.localPosition = new Vector3(0, 0f, -160);
    }

    public void OnDebug()
    {
        debugMission = !debugMission;
        if (debugMission)
        {
            debugMissionGameObject.SetActive(true);
        }
        else
        {
            debugMissionGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the settings, reloads them, and then returns to the previous level.
    /// </summary>
    public void OnDebugReset()
    {
        GameSetting.GetInstance().reset();
        GameSetting.GetInstance().refreshGameSetting();
        LevelController.GetInstance().backLastLevel();
    }

    public void OnEndlessSniper()
    {
        Debug.Log("OnEndlessSniper");
        GameObject endlessSniperMissionObject = Instantiate(endlessSniperMissionGameObject) as GameObject;
        endlessSniperMissionObject.transform.parent = missionInfoParent;
        endlessSniperMissionObject.transform.localPosition = new Vector3(0f, 0f, -140f);
        endlessSniperMissionObject.transform.localScale = new Vector3(1f, 1f, 1f);
        endlessSniperMissionObject.GetComponent<EndlessSniperMissionViewController>().gameEntry = this;
        endlessSniperMissionObject.GetComponent<EndlessSniperMissionViewController>().updateData();
    }

    public void OnEquipManager()
    {
        LevelController.GetInstance().loadLevelAsync("Equip");
        topBarLogic.showLoading();
    }
    public void OnOnlineRewards()
    {
        GameObject onlineRewardGameObject = Instantiate(onlineRewardObject) as GameObject;
        onlineRewardGameObject.transform.parent = specialOffParent;
        onlineRewardGameObject.transform.localPosition = new Vector3(0f, 0f, -140f);
        onlineRewardGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        onlineRewardGameObject.GetComponent<OnlineRewardsViewController>().topBarLogic = this.topBarLogic;
        onlineRewardGameObject.GetComponent<OnlineRewardsViewController>().gameEntry = this;
        onlineRewardGameObject.GetComponent<OnlineRewardsViewController>().updateData();
        onlineRewardGameObject.SetActive(true);


    }

    /// <summary>
    /// Refreshes this screen's buttons and the top bar after a purchase.
    /// </summary>
    public void OnPaySuccess()
    {
        updateData();
        topBarLogic.updateUserInfo();
    }

    /// <summary>
    /// Starts the hold timer; Update opens the gift dialog once OpenTrigger seconds have passed.
    /// </summary>
    void OnPressRateBtn()
    {
        startOpenTimer = true;
        giftOpenTimer = 0;
        isOpenSuccess = false;
    }

    public void OnProfile()
    {
        profilePanel.SetActive(true);
    }

    public void OnPushToBank()
    {
        // The bank entry point is recorded in bankSource. The "bank" string is then carried to the
        // shop scene through transmitObject, the same slot Start reads a UserWeapon from.
        GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.BOTTOMPANEL;
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    /// <summary>
    /// Unlike OnPushToBank, this leaves bankSource as it was.
    /// </summary>
    public void OnPushToBankLuckOfMoney()
    {
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    public void OnPushToBankLuckOfMoneyCash()
    {
        // Same route as OnPushToBankLuckOfMoney, but it passes "bank_cash" instead of "bank".
        LevelController.GetInstance().transmitObject = "bank_cash";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    public void OnPushToBankMap()
    {
        GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.MAP;
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    /// <summary>
    /// Cancels a hold before it reaches OpenTrigger, so the dialog does not open.
    /// </summary>
    void OnReleaseRateBtn()
    {
        startOpenTimer = false;
        giftOpenTimer = 0.0f;
    }

    public void OnShop()
    {
        LevelController.GetInstance().loadLevelAsync("shop");
        topBarLogic.showLoading();
    }

    /// <summary>
    /// Finds the object named PlayerTutorials and enables its event mask; it does nothing if the
    /// object or its controller is absent.
    /// </summary>
    void ShowCameraEvent()
    {
        GameObject eventObject = GameObject.Find("PlayerTutorials");
        if (eventObject != null)
        {
            PlayerTutorialsController script = eventObject.GetComponent<PlayerTutorialsController>();
            if (script != null)
            {
                script.enableEventMask();
            }

        }
    }

    /// <summary>
    /// Index 0 or 1 is used during the tutorials. nextMission is set here so that the info popup's
    /// start action already has the mission. The copy gets an "_C" name suffix and receives the
    /// mission and this entry before UpdateUI runs.
    /// </summary>
    public void OnShowMissionInfo(int index)
    {
        if (!GameSetting.GetInstance().isTutorialsOver)
        {
            ShowCameraEvent();
        }
        StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[index];
        LevelController.nextMission = mission;

        GameObject infoObject = Instantiate(missionInfoObject) as GameObject;
        infoObject.name = missionInfoObject.name + "_C";
        infoObject.transform.parent = missionInfoParent;
        infoObject.transform.localScale = new Vector3(1f, 1f, 1f);
        infoObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        infoObject.GetComponent<MissionInfoController>().mission = mission;
        infoObject.GetComponent<MissionInfoController>().curGameEntry = this;
        infoObject.GetComponent<MissionInfoController>().UpdateUI();

    }

    public void OnShowTutorials0MissionInfo()
    {
        OnShowMissionInfo(0);
    }

    public void OnShowTutorials1MissionInfo()
    {
        OnShowMissionInfo(1);
    }

    public void OnSlot()
    {
        LevelController.GetInstance().loadLevelAsync("slot");
        topBarLogic.showLoading();
    }

    public void OnSpecialOff()
    {
        // The pending-popup flag is cleared each time the popup is created.
        GameSetting.GetInstance().needPopupSpecialOff = false;
        GameObject specialOff = Instantiate(specialOffObject) as GameObject;
        specialOff.transform.parent = specialOffParent;
        specialOff.transform.localPosition = new Vector3(0f, 0f, -140f);
        specialOff.transform.localScale = new Vector3(1f, 1f, 1f);
        specialOff.GetComponent<SpecialOffPopupController>().gameEntry = this;
        specialOff.GetComponent<SpecialOffPopupController>().updateData();
        specialOff.SetActive(true);
    }

    public void OnSpinner()
    {
        LevelController.GetInstance().loadLevelAsync("Spinner");
        topBarLogic.showLoading();
    }
    public void OnStartStory(int index)
    {

        // nextMission must be set before the scene load so that the loaded scene can read it.
        StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[index];
        LevelController.nextMission = mission;
        Debug.Log("OnStartStory:" + index + " " + mission.scen);
        LevelController.GetInstance().loadLevelWithLoadingScen(mission.scen);
    }

    public void OnStartTutorials0Story()
    {
        OnStartStory(0);

    }

    public void OnStartTutorials1Story()
    {
        OnStartStory(1);

    }

    public void OnTest()
    {
        LevelController.GetInstance().loadLevelWithLoadingScen("street");
    }

    public void OnTools()
    {
        LevelController.GetInstance().loadLevelAsync("propsManager");
        topBarLogic.showLoading();

    }

    public void OnWeaponManager()
    {
        LevelController.GetInstance().loadLevelAsync("weapon");
        topBarLogic.showLoading();
    }

    /// <summary>
    /// Marks the dialog as opened so that ClickRate returns early.
    /// </summary>
    public void OpenGiftDialog()
    {
        ThirdPartUtil.ShowGiftDialog();
        isOpenSuccess = true;
    }

    private void RefreshMissionPosition()
    {
        if (GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
        {
            GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
        }
    }

    /// <summary>
    /// This entry's GameObject is passed as pushNotificationObject, and the resource is assigned
    /// before updateData runs.
    /// </summary>
    public void ShowLuckOfMoney(Resource r)
    {
        GameObject loadGO = Instantiate(luckOfMoneyGameObject) as GameObject;
        loadGO.transform.parent = specialOffParent;
        loadGO.transform.localPosition = new Vector3(0f, 0f, -140f);
        loadGO.transform.localScale = new Vector3(1f, 1f, 1f);
        loadGO.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
        loadGO.GetComponent<LuckOfMoneyController>().resource = r;
        loadGO.GetComponent<LuckOfMoneyController>().updateData();

    }

    /// <summary>
    /// Sets up the screen each time the scene starts. The order matters: map buttons are placed
    /// first, then any incoming weapon is shown, then the badges are set, and only then are the
    /// offers checked.
    /// </summary>
    void Start()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {

            NGUITools.soundVolume = 1f;

        }
        else
        {
            NGUITools.soundVolume = 0f;
        }
        // Sound follows the saved setting, and the cursor is unlocked and shown for the menu.
        GameSetting.GetInstance().checkTime();
        Screen.lockCursor = false;
        Screen.showCursor = true;
          
        bool shouldShowCameraEvent = true;
        // fromFirstLoadObject is shown only when notShowAdThisSession was set. The flag is cleared
        // right after, so only this Start sees it.
        if (GameSetting.GetInstance().notShowAdThisSession)
        {
            shouldShowCameraEvent = true;
            fromFirstLoadObject.SetActive(true);


        }
        else
        {
            shouldShowCameraEvent = false;
        }
        GameSetting.GetInstance().notShowAdThisSession = false;
        // These buttons start hidden; the branch below re-enables the daily-task button only when
        // its conditions hold.
        vungleButton.SetActive(false);
        vungleGold.SetActive(false);
        specialOffBtn.SetActive(false);
        dailyTaskBtn.SetActive(false);
        onlineRewardBtn.SetActive(false);
        // Tutorial progress picks the layout: above 48 gives the full generated map, 15 or less
        // gives a single button for tutorial mission 0, and 16 to 48 gives a single button for
        // tutorial mission 1.
        if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {
            GenerateStory();


            if (!GameSetting.GetInstance().dailyTaskController.isAllCollect())
            {
                dailyTaskBtn.SetActive(true);
            }
            onlineRewardBtn.SetActive(false);

            // The pulse animation runs only while a completed task still has an unclaimed reward.
            if (GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
            }
            else
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
            }
            // The online-reward button spins while the countdown has ended. Otherwise its rotation
            // is reset to identity so that it does not stop at an angle. Update repeats this every
            // frame.
            if (CountdownTimer.IsEnd())
            {
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
            }
            else
            {
                onlineRewardBtn.transform.localRotation = Quaternion.identity;
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
            }
        }
        else if (GameSetting.GetInstance().playerConfiguration.tutorialsState <= 15)
        {
            // A single killAll button at the panel origin, bound to mission 0.
            shouldShowCameraEvent = false;
            //tutorials at 0
            GameObject newMapButtonObject = Instantiate(killAllMapButton) as GameObject;
            newMapButtonObject.name = "Tutorials_Story_0";
            newMapButtonObject.transform.parent = mapButtonPanel;
            newMapButtonObject.transform.localScale = new Vector3(1f, 1f, 1f);
            newMapButtonObject.transform.localRotation = Quaternion.identity;
            newMapButtonObject.transform.localPosition = new Vector3(0f, 0f, -1f);
            newMapButtonObject.GetComponent<MapButton>().missionIndex = 0;

        }
        else
        {
            // A single killAll button at the panel origin, bound to mission 1.
            shouldShowCameraEvent = false;
            GameObject newMapButtonObject = Instantiate(killAllMapButton) as GameObject;
            newMapButtonObject.name = "Tutorials_Story_1";
            newMapButtonObject.transform.parent = mapButtonPanel;
            newMapButtonObject.transform.localScale = new Vector3(1f, 1f, 1f);
            newMapButtonObject.transform.localRotation = Quaternion.identity;
            newMapButtonObject.transform.localPosition = new Vector3(0f, 0f, -1f);
            newMapButtonObject.GetComponent<MapButton>().missionIndex = 1;

        }

        // A weapon handed over by the previous scene is shown once. transmitObject is cleared so
        // that it does not reappear on the next Start.
        if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon)
        {
            newWeaponNotification.gameEntry = this;
            newWeaponNotification.setWeaponInfo((UserWeapon)LevelController.GetInstance().transmitObject);
            newWeaponNotification.gameObject.SetActive(true);
            LevelController.GetInstance().transmitObject = null;
            shouldShowCameraEvent = false;
        }
        if (GameSetting.GetInstance().hasNewWeapon())
        {
            newSprite.gameObject.SetActive(true);
        }
        else
        {
            newSprite.gameObject.SetActive(false);
        }
        // The spinner badge appears while free spins remain.
        if (GameSetting.GetInstance().playerConfiguration.freeSpinCount > 0)
        {
            spinnerNewSignObject.SetActive(true);
        }
        else
        {
            spinnerNewSignObject.SetActive(false);
        }

        // The fail recommendation takes priority; the gift offers run only when it returned false.
        bool overOrNot = checkFailRecommend();
        if ( !overOrNot )
        {
            checkOfferGift();
        }

        CheckGiftBtnShow();

    }

    void OnDestroy()
    {
    }

    void CheckGiftBtnShow()
    {
        btnBigGift.SetActive(true);

        if (GameSetting.GetInstance().completecntbyMpFive < 1)
        {
            btnSpecialOff.SetActive(false);
        }
        else
        {
            btnSpecialOff.SetActive(false);
        }
    }

    public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
    {
        GameSetting.GetInstance().tryEquipCharacter(item);
    }

   
    private void Update()
    {
       
            // Escape saves the settings before asking the SDK to exit, so progress is written
            // first.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GameSetting.GetInstance().save();
                RiseSdk.Instance.OnExit();
            }
     
       

        // Accumulates real frame time while the rate button is held. Reaching OpenTrigger clears
        // the timer and opens the dialog once.
        if (startOpenTimer)
        {
            giftOpenTimer += Time.deltaTime;

            if (giftOpenTimer >= OpenTrigger)
            {
                giftOpenTimer = 0.0f;
                startOpenTimer = false;
                OpenGiftDialog();
            }
        }
        if (CountdownTimer.IsEnd())
        {
            
            
            onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
           
        }
        else
        {
           
            onlineRewardBtn.transform.localRotation = Quaternion.identity;
            onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
        }
      
    }
    /// <summary>
    /// Refreshes the badges after tutorials. When the pulse tween stops, the scale is restored to
    /// 1, because otherwise the button keeps whatever scale the tween had reached.
    /// </summary>
    public void updateData()
    {
        if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {
            specialOffBtn.SetActive(false);
            if (!GameSetting.GetInstance().dailyTaskController.isAllCollect())
            {
                dailyTaskBtn.SetActive(true);
            }
            else
            {
                dailyTaskBtn.SetActive(false);
            }
            onlineRewardBtn.SetActive(false);

            if (GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
            }
            else
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
                dailyTaskBtn.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if (CountdownTimer.IsEnd())
            {
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
            }
            else
            {
                onlineRewardBtn.transform.localRotation = Quaternion.identity;
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
            }
            topBarLogic.updateUserInfo();


        }
    }
    /// <summary>
    /// Used by popups holding a reference to this entry to refresh the top bar after a change.
    /// </summary>
    public void updateTopBar()
    {
        topBarLogic.updateUserInfo();
    }

    private void OnApplicationQuit()
    {
        
    }
}
