/*
 * Xunit tests that check game rules by driving real scenes through shared singleton state. Each
 * test sets fields on the player or session, loads the map panel or a mission with the base-class
 * helpers, and sends host commands. It then checks labels, which named objects exist, and saved
 * progress. Every test changes the same GameSetting instance and static clocks, so parallel runs
 * are turned off for the assembly, and the base constructor resets that state before each test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests : SceneTest
{
    [Fact]
    public void BuyAmmoTakesThePriceAndAddsTheRoundsOrRefuses()
    {
        UserWeapon weapon = setting.mainWeapon;
        Resource price = weapon.buyAmmoResource();
        int ammo = weapon.ammo;
        // Cash is set to exactly one price, so the first purchase brings cash to 0 and a second
        // purchase must be refused without adding rounds.
        player.resource = new Resource(price.gold, price.cash);

        Assert.True(setting.buyAmmo(weapon));
        Assert.Equal(ammo + weapon.ammoPerBuy, weapon.ammo);
        Assert.Equal(0, player.resource.cash);

        Assert.False(setting.buyAmmo(weapon));
        Assert.Equal(ammo + weapon.ammoPerBuy, weapon.ammo);
    }

    [Fact]
    public void GenerateStoryCountsButtonsThenReplaysSavedMissionsAndDrawsFromThePool()
    {
        // With missions 2 to 5 done and tutorial state 49, the map is expected to offer exactly
        // missions 6, 7 and 8.
        foreach (int i in new[] { 2, 3, 4, 5 })
        {
            player.missionPrecess[i] = true;
        }
        map(49);
        Assert.Equal(new[] { 6, 7, 8 }, Object.FindObjectsOfType<MapButton>().Select(b => b.missionIndex));

        // Once every mission is done, the first three buttons replay 8, 7 and 6 in that order. The
        // other two are drawn from 100 to 144, and all five indices differ.
        Array.Fill(player.missionPrecess, true);
        map(49);
        int[] shownMissions = Object.FindObjectsOfType<MapButton>().Select(b => b.missionIndex).ToArray();
        Assert.Equal(new[] { 8, 7, 6 }, shownMissions.Take(3));
        Assert.All(shownMissions.Skip(3), i => Assert.InRange(i, 100, 144));
        Assert.Equal(5, shownMissions.Distinct().Count());
    }

    [Fact]
    public void GenerateStoryTintsKillAllButtonsOrangeFromDifficultyThreeAndWhiteBelow()
    {
        // Marking missions 2 to 39 done should tint the first button orange (1, 0.73, 0). With
        // only missions 2 and 3 done, it stays white.
        for (int i = 2; i < 40; ++i)
        {
            player.missionPrecess[i] = true;
        }
        map(49);
        Assert.Equal(new Color(1f, 0.73f, 0f, 1f), Object.FindObjectsOfType<MapButton>()[0].colorChangerSprie.color);
        Array.Clear(player.missionPrecess);
        player.missionPrecess[2] = player.missionPrecess[3] = true;
        map(49);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), Object.FindObjectsOfType<MapButton>()[0].colorChangerSprie.color);
    }

    [Fact]
    public void FailRecommendationOffersInOrderRecordsItAndStopsAfterTheTutorial()
    {
        // Moves the clock off the zero that the base constructor sets before the offers are
        // checked.
        Time.realtimeSinceStartup = 30;
        // Each failure on map state 0 offers the next weapon in this order and resets failTimes to
        // 0. After a refresh, failOfferGift holds the four names joined.
        foreach (string weapon in new[] { "P90", "M4", "M249", "yangdao" })
        {
            setting.failTimes = 1;
            map(0);
            Assert.Equal(weapon, label("nameLabel"));
            Assert.Equal(0, setting.failTimes);
        }
        setting.refreshGameSetting();
        Assert.Equal("P90M4M249yangdao", setting.failOfferGift);
        // The fifth failure shows the big gift panel and appends BigGift to the stored name. At
        // tutorial state 49 no recommendation appears and failTimes stays 1.
        setting.failTimes = 1;
        map(0);
        Assert.True(shown("bigGiftPanel"));
        Assert.Equal("P90M4M249yangdaoBigGift", PlayerPrefs.GetString("fail_offer_gift_name"));
        setting.failTimes = 1;
        map(49);
        Assert.False(shown("commendweaponPanel"));
        Assert.Equal(1, setting.failTimes);
    }

    [Fact]
    public void BigGiftShowsOnTheFirstCheckThenOnceADayOnTheFirstAndEveryTenthMission()
    {
        Time.realtimeSinceStartup = 30;
        // The first check shows the gift and a second check at once does not. With GiftTime 25
        // hours back, it shows at session count 1 but not at 3.
        map(49);
        Assert.True(shown("bigGiftPanel"));
        map(49);
        Assert.False(shown("bigGiftPanel"));
        setting.GiftTime = DateTime.Now.AddHours(-25);
        setting.completeMissionThisSession = 3;
        map(49);
        Assert.False(shown("bigGiftPanel"));
        setting.completeMissionThisSession = 1;
        map(49);
        Assert.True(shown("bigGiftPanel"));
    }

    [Fact]
    public void GrenadeWithoutEnoughGoldWarnsAndBuysNothing()
    {
        // With 99 gold the throw is refused: a warning shows, no sprite appears, and both gold and
        // the grenade count stay as they were.
        player.resource.gold = 99;
        SnipUIManager hud = mission(0);
        run("throwNormalGrenade");
        Assert.Equal("Gold not enough", label("label"));
        Assert.False(shown("sprite"));
        Assert.Equal(99, player.resource.gold);
        Assert.Equal("0", hud.grenadeNumLabel.text);
    }

    [Fact]
    public void NoPauseOrItemOnceTheStoryIsOver()
    {
        // Equips item 40001 with one in the pack. Once the story is over, pause, item use and
        // firing must change nothing, and only the ad call is logged.
        player.itemSlots[0].itemId = "40001";
        player.pack.items.Add(new UserPack.PackItem { id = "40001", num = 1 });
        SnipUIManager hud = mission(0);
        hud.storyController.isOver = true;
        run("OnPause", "OnTutorialsPause", "click:itemSlots0", "OnStartFire");
        Assert.False(shown("PauseUI_C"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("RiseSdk: ShowAd pause", log.ToString());
        Assert.Equal(1, setting.getPackItemNum("40001"));
        Assert.Equal("5/", hud.ammoLabel.text);
    }

    [Fact]
    public void ExitIsRefusedDuringTheTutorial()
    {
        player.tutorialsState = 48;
        mission(0);
        run("OnExit");
        Assert.Equal("town", Application.loadedLevelName);
    }

    [Fact]
    public void TheClockStopsInPauseAndItsEndSavesTheResult()
    {
        setting.completeMissionThisSession = 4;
        mission(5);
        run("OnPause", "wait:100");
        Assert.False(shown("successSignObject"));
        run("click:OnContinue", "wait:91");
        setting.refreshGameSetting();
        Assert.True(player.missionPrecess[5]);
        Assert.Equal(1, player.dailyTasks[0].progress);
        Assert.Equal(1, setting.completecntbyMpFive);
        // Mission index 4 * 10 + 3 = 43. Waiting 181 runs out its clock, which counts a failure
        // and leaves mission 43 unfinished.
        mission(4 * 10 + 3);
        run("wait:181");
        Assert.True(shown("failedSignObject"));
        Assert.Equal(1, setting.failTimes);
        Assert.False(player.missionPrecess[43]);
    }
}
