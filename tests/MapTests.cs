/*
 * Drives the map screen (GameEntry) through SceneTest helpers. map(n) loads the map scene and
 * returns its GameEntry, and run, shown and label act on it. The tests cover which mission buttons
 * are placed, the menu buttons that load levels or set a bank source, and the mission info, daily
 * task, reward, gift and debug panels. They also cover the timed offers and SDK calls, reading
 * results from player and setting state, the loaded level and the log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MapTests : SceneTest
{
    /// <summary>
    /// Collects every MapButton in the loaded scene.
    /// </summary>
    private static MapButton[] buttons()
    {
        return Object.FindObjectsOfType<MapButton>();
    }

    [Fact]
    public void StartPlacesTheTutorialMissionOrTheGeneratedMap()
    {
        // The map's argument chooses between the two tutorial story buttons and the generated map.
        // Only the generated map shows the daily task button.
        map(15);
        Assert.Equal(0, GameObject.Find("Tutorials_Story_0").GetComponent<MapButton>().missionIndex);
        map(16);
        Assert.Equal(1, GameObject.Find("Tutorials_Story_1").GetComponent<MapButton>().missionIndex);
        Assert.False(shown("dailyTaskBtn"));
        map(49);
        Assert.Equal(new[] { 2 }, buttons().Select(b => b.missionIndex));
        Assert.True(shown("dailyTaskBtn"));
    }

    [Fact]
    public void GeneratedMapTintsAndSavesItsButtons()
    {
        // Marking missions 2 to 79 as done makes the generated map place the next five, 80 to 84.
        for (int i = 2; i < 80; ++i)
        {
            player.missionPrecess[i] = true;
        }
        map(49);
        MapButton[] shownButtons = buttons();
        Assert.Equal(new[] { 80, 81, 82, 83, 84 }, shownButtons.Select(b => b.missionIndex));
        // The first placed button is tinted pure red.
        Assert.Equal(new Color(1f, 0f, 0f, 1f), shownButtons[0].colorChangerSprie.color);
        Assert.Equal(setting.list_missionPos[1].x, shownButtons[1].transform.localPosition.x);
        // The placed missions are also saved to the player's mission list in the same order.
        Assert.Equal(new[] { 80, 81, 82, 83, 84 }, player.missionInfoList.Select(m => m.index));

        // Mission 81 now takes slot 0 but keeps the position saved for it.
        player.missionPrecess[80] = true;
        map(49);
        Assert.Equal(setting.list_missionPos[1].x, buttons().First(b => b.missionIndex == 81).transform.localPosition.x);
    }

    [Fact]
    public void StartShowsTheNewWeaponSpinRewardAndSoundSigns()
    {
        UserWeapon p90 = setting.weaponWithId("20016");
        p90.owned = p90.isNew = true;
        player.freeSpinCount = 1;
        player.isSoundOn = false;
        // Setting today's date as the last login and completing a mission marks a daily task
        // ready, which is expected to start the daily button's scale tween.
        player.lastLoginDay = DateTime.Now.ToString("yyyy-MM-dd");
        setting.dailyTaskController.onMissionComplete();
        LevelController.GetInstance().transmitObject = p90;
        GameEntry entry = map(49);
        Assert.Equal("P90", label("nameLabel"));
        // The map consumes the weapon passed through transmitObject and clears it.
        Assert.Null(LevelController.GetInstance().transmitObject);
        Assert.True(shown("newSprite"));
        Assert.True(shown("spinnerNewSignObject"));
        Assert.True(entry.dailyTaskBtn.GetComponent<TweenScale>().enabled);
        Assert.True(entry.onlineRewardBtn.GetComponent<TweenRotation>().enabled);
        Assert.False(shown("onlineRewardBtn"));
        Assert.Equal(0f, NGUITools.soundVolume);
    }

    [Fact]
    public void ButtonsLoadTheirLevelsAndTheBank()
    {
        map(0);
        string[] messages = { "OnShop", "OnSpinner", "OnSlot", "OnWeaponManager", "OnEquipManager", "OnTools", "OnCasinoTable", "OnTest" };
        string[] levels = { "shop", "Spinner", "slot", "weapon", "Equip", "propsManager", "CasinoTable", "street" };
        for (int i = 0; i < messages.Length; ++i)
        {
            // Each menu message is expected to load its level, and run's returned output must
            // begin with that level line.
            Assert.StartsWith("level: " + levels[i] + "\n", run(messages[i]));
        }
        Assert.True(shown("loadingObject"));
        run("OnPushToBankMap");
        Assert.Equal(GameSetting.BANK_SOURCE.MAP, setting.bankSource);
        run("OnPushToBankLuckOfMoneyCash");
        // The cash shortcut passes "bank_cash" to the bank. The plain luck-of-money shortcut
        // instead loads the shop with "bank".
        Assert.Equal("bank_cash", LevelController.GetInstance().transmitObject);
        run("OnPushToBank");
        Assert.Equal(GameSetting.BANK_SOURCE.BOTTOMPANEL, setting.bankSource);
        LevelController.GetInstance().transmitObject = null;
        Assert.StartsWith("level: shop", run("OnPushToBankLuckOfMoney"));
        Assert.Equal("bank", LevelController.GetInstance().transmitObject);
    }

    [Fact]
    public void MissionInfoOpensFromAMapButtonAMessageAndTheTutorial()
    {
        map(49);
        // Clicking a map button opens its mission info and sets it as the next mission. Outside
        // the tutorial, the event mask stays hidden.
        run("click:timeLimitMapButton");
        Assert.Equal("timeLimit", label("typeLabel"));
        Assert.Same(setting.staticMissionContent.missions[2], LevelController.nextMission);
        Assert.False(shown("eventMask"));
        run("click:OnClose", "OnShowMissionInfo:8");
        Assert.Equal("killAll", label("typeLabel"));
        map(0);
        // The tutorial mission info shows the event mask and selects mission 0.
        run("OnShowTutorials0MissionInfo");
        Assert.True(shown("eventMask"));
        Assert.True(shown("missionInfoObject_C"));
        Assert.Same(setting.staticMissionContent.missions[0], LevelController.nextMission);
    }

    [Fact]
    public void MissionsStartFromTheTutorialTheInfoPanelAndTheDebugPanel()
    {
        map(0);
        run("OnStartTutorials1Story");
        Assert.Same(setting.staticMissionContent.missions[1], Object.FindObjectOfType<StoryController>().mission);
        map(49);
        run("OnShowMissionInfo:5", "click:OnStart");
        Assert.Equal("farm", Application.loadedLevelName);
        Assert.Same(setting.staticMissionContent.missions[5], Object.FindObjectOfType<StoryController>().mission);
        map(49);
        // The generated debug buttons run up to mission 144.
        run("generateDebugStory", "click:mapButton");
        Assert.Same(setting.staticMissionContent.missions[144], Object.FindObjectOfType<StoryController>().mission);
    }

    [Fact]
    public void DailyTasksAndOnlineRewardsPayOnce()
    {
        player.lastLoginDay = DateTime.Now.ToString("yyyy-MM-dd");
        setting.dailyTaskController.onMissionComplete();
        GameEntry entry = map(49);
        run("OnDailyTasks", "click:OnCollect");
        // Collecting the finished daily task adds 50 gold, 500 + 50 = 550, and stops the button's
        // pulse.
        Assert.StartsWith("finish 1: 1/1 collected | finish 3: 1/3", label("tasksLabel"));
        Assert.Equal(550, player.resource.gold);
        Assert.False(entry.dailyTaskBtn.GetComponent<TweenScale>().enabled);
        run("click:OnClose", "OnOnlineRewards");
        Assert.Equal("Reward ready: 100 gold", label("timeLabel"));
        // Two collect clicks on the online reward pay once: 550 + 100 = 650, and the countdown
        // restarts at 9 minutes.
        run("click:OnCollect", "click:OnCollect");
        Assert.Equal("650", label("goldLabel"));
        Assert.StartsWith("9:", label("timeLabel"));
    }

    [Fact]
    public void PopupsOpenCollectAndClose()
    {
        map(49);
        run("OnSpecialOff", "click:OnBuy");
        Assert.Equal("Special off pack", label("packLabel"));
        Assert.True(shown("panelHint"));
        run("click:OnClose", "OnAnnouncement", "OnProfile");
        Assert.False(shown("specialOffObject"));
        Assert.True(shown("Announcement"));
        Assert.True(shown("profilePanel"));
        // The luck-of-money reward adds 100 gold and 5 cash, giving 500 + 100 = 600 and 20 + 5 =
        // 25.
        run("ShowLuckOfMoney:100,5");
        Assert.Equal("+100", Object.FindObjectOfType<LuckOfMoneyController>().goldLabel.text);
        run("click:OnCollect");
        Assert.Equal("600", label("goldLabel"));
        Assert.Equal(25, player.resource.cash);
        run("OnEndlessSniper");
        Assert.Equal("Endless killAll difficulty 5", label("missionLabel"));
        run("click:OnStart");
        Assert.Equal("endless", Application.loadedLevelName);
    }

    [Fact]
    public void GiftPanelsOpenUntilPaid()
    {
        map(49);
        run("OnGiftOneMao", "click:OnBuy");
        Assert.Equal("One-mao gift pack", label("packLabel"));
        Assert.True(shown("panelHint"));
        run("click:OnClose");
        Assert.False(shown("onemaoGiftPanel"));
        // Billing marks a paid pack; nothing here pays, so the test marks it.
        PlayerPrefs.SetInt("offer_gift_package_pay_done_1", 1);
        run("OnGiftOneMao");
        Assert.False(shown("onemaoGiftPanel"));
        run("OnGiftBig");
        Assert.Equal("Big gift pack", label("packLabel"));
    }

    [Fact]
    public void StartOffersTheOwedSpecialOffAndTheBigGiftAfterThirtySeconds()
    {
        setting.completecntbyMpFive = 1;
        map(49);
        Assert.False(shown("specialOffObject"));
        // Before 30 s the owed special offer stays hidden. At 30 s it appears with the big gift,
        // and the counter moves from 1 to 2.
        Time.realtimeSinceStartup = 30;
        map(49);
        Assert.True(shown("specialOffObject"));
        Assert.True(shown("bigGiftPanel"));
        Assert.Equal(2, setting.completecntbyMpFive);
    }

    [Fact]
    public void LevelHardOfferRecommendsAnUnpaidWeaponAfterSixMinutes()
    {
        GameEntry entry = map(49);
        // The offer is refused before 360 s of play.
        Assert.False(entry.OnLevelHardOfferWeapon());
        Time.realtimeSinceStartup = 360;
        // A single call may still return false, so the loop keeps retrying, up to 200 times, until
        // an offer is made. Any one of the three weapons passes.
        for (int tries = 0; tries < 200 && !entry.OnLevelHardOfferWeapon(); ++tries)
        {
        }
        Assert.Contains(label("nameLabel"), new[] { "M4", "M249", "yangdao" });
    }

    [Fact]
    public void SdkCallsEscapeAndTheHeldRateButton()
    {
        map(49);
        run("ratebt", "OnMoreGame", "OnLoginThreeSixZero", "ClickPlay");
        Assert.Contains("RiseSdk: Rate\nRiseSdk: ShowMore\nRiseSdk: Login\nAnalytics: UI/Click UI/Play/0", log.ToString().Replace("\r", ""));
        player.resource.gold = 7;
        // Escape calls the SDK exit and saves first, so gold 7 survives the reload.
        run("key:Escape");
        Assert.Contains("RiseSdk: OnExit", log.ToString());
        setting.refreshGameSetting();
        Assert.Equal(7, player.resource.gold);
        // Holding the rate button for 3 s and then releasing opens no gift dialog, while holding
        // it 4.1 s does. This puts the hold threshold between those two times.
        run("OnPressRateBtn", "wait:3", "OnReleaseRateBtn", "wait:2");
        Assert.DoesNotContain("ShowGiftDialog", log.ToString());
        run("OnPressRateBtn", "wait:4.1");
        Assert.Contains("ShowGiftDialog", log.ToString());
    }

    [Fact]
    public void RefreshesShowTheNewGoldAndButtons()
    {
        map(49);
        player.resource.gold = 900;
        run("OnPaySuccess");
        Assert.Equal("900", label("goldLabel"));
        player.resource.gold = 901;
        run("updateTopBar");
        Assert.Equal("901", label("goldLabel"));
        Array.ForEach(player.dailyTasks, t => t.collected = true);
        run("updateData");
        Assert.False(shown("dailyTaskBtn"));
        // On map(0), updateData leaves the gold label at 901 even though gold is now 5.
        map(0);
        player.resource.gold = 5;
        run("updateData");
        Assert.Equal("901", label("goldLabel"));
    }

    [Fact]
    public void DebugPanelAndReset()
    {
        map(49);
        run("OnDebug");
        Assert.True(shown("debugMissionGameObject"));
        run("OnDebug", "generateDebugStory");
        Assert.False(shown("debugMissionGameObject"));
        // The debug panel builds 145 debug mission buttons.
        Assert.Equal(145, Object.FindObjectsOfType<DebugMapButton>().Length);
        player.resource.gold = 1;
        // Gold 1 is saved first so the reset is seen to restore the 500 start and the first
        // tutorial button.
        setting.save();
        run("OnShop", "OnDebugReset");
        Assert.Equal(500, player.resource.gold);
        Assert.True(shown("Tutorials_Story_0"));
    }

    [Fact]
    public void NewWeaponNoticeEquipsIntoTheFreeSlot()
    {
        // Passing P90 through transmitObject brings up the new weapon notice. Equipping from it
        // fills the free second-weapon slot.
        LevelController.GetInstance().transmitObject = setting.weaponWithId("20016");
        map(49);
        run("click:OnEquip");
        Assert.False(shown("newWeaponNotification"));
        Assert.Equal("P90", player.secondWeapon.itemId);
        run("tryEquipAutomatic:40002");
        Assert.Equal("40002", player.itemSlots[0].itemId);
    }
}
