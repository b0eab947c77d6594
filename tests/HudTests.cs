/*
 * Drives the in-mission HUD (SnipUIManager) through SceneTest helpers and checks what it shows and
 * changes. mission(n) loads a mission scene and returns its HUD. run replays a sequence of steps,
 * shown checks whether a named object is visible, and player, setting and log expose the saved
 * state and the recorded output. Each test sets the player or setting state before calling
 * mission, because the HUD reads that state when it starts. Later steps then act on the HUD from
 * that start.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HudTests : SceneTest
{
    [Fact]
    public void StartShowsTheWeaponAmmoAndMissionType()
    {
        // The fixture's main weapon starts with 5 rounds loaded, 30 in reserve and no grenades.
        // The timer, the switch button and the empty item slot stay hidden.
        SnipUIManager hud = mission(0);
        Assert.Equal("M24", hud.weapinSprite.spriteName);
        Assert.Equal("5/", hud.ammoLabel.text);
        Assert.Equal("30", hud.ammo2Label.text);
        Assert.Equal("0", hud.grenadeNumLabel.text);
        Assert.False(shown("missionTimeObject"));
        Assert.True(shown("killNumObject"));
        Assert.False(shown("switchBtn"));
        Assert.False(shown("itemSlots0"));
        Assert.Equal("throwNormalGrenade", hud.grenadeBtnObject.GetComponent<UIButtonMessage>().functionName);
    }

    [Fact]
    public void FireStopReloadAimAndSwitch()
    {
        // The switch button only appears once a second weapon is owned and equipped, so both
        // values are set before the scene loads.
        setting.weaponWithId("20016").owned = true;
        player.secondWeapon.itemId = "P90";
        SnipUIManager hud = mission(0);
        Assert.True(shown("switchBtn"));
        run("OnStartFire");
        // One shot takes the magazine from 5 to 4.
        Assert.Equal("4/", hud.ammoLabel.text);
        Assert.False(hud.btfire.GetComponent<TweenScale>().enabled);
        Assert.Equal(2, PlayerPrefs.GetInt("isshow1"));
        // Reloading after the shot moves one round from reserve to magazine: 4 + 1 = 5 loaded, 30
        // - 1 = 29 in reserve.
        run("OnStopFire", "OnReload", "OnAim");
        Assert.False(hud.playerPropsManager.isFiring);
        Assert.Equal("29", hud.ammo2Label.text);
        Assert.True(hud.playerPropsManager.isAiming);
        run("OnSwipWeapon");
        Assert.Equal("P90", hud.weapinSprite.spriteName);
        Assert.Equal("50/", hud.ammoLabel.text);
        // Switching also clears the helper flag, so the switch hint is not offered again.
        Assert.False(player.shouldShowSwitchBtnHelper);
    }

    [Fact]
    public void TouchesFireReloadAimAndThrow()
    {
        // Two packed items with id 30001 give the grenade button something to throw, so the touch
        // throws one and the count drops from 2 to 1 instead of buying a pack.
        player.pack.items.Add(new UserPack.PackItem { id = "30001", num = 2 });
        SnipUIManager hud = mission(0);
        run("touch:fireBtn");
        Assert.Equal("4/", hud.ammoLabel.text);
        // A touch fires a single shot and releases the trigger, so firing is already off
        // afterwards.
        Assert.False(hud.playerPropsManager.isFiring);
        run("touch:reloadBtn", "touch:aimBtn", "touch:grenadeBtnObject");
        Assert.Equal("5/", hud.ammoLabel.text);
        Assert.True(hud.playerPropsManager.isAiming);
        Assert.Equal("1", hud.grenadeNumLabel.text);
    }

    [Fact]
    public void PauseContinueAndTheTutorialPause()
    {
        mission(0);
        run("OnPause", "OnPause");
        // A second OnPause must not open a second pause panel.
        Assert.Single(Object.FindObjectsOfType<SnipUIPauseManager>());
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("RiseSdk: ShowAd pause", log.ToString());
        run("click:OnContinue");
        Assert.False(shown("PauseUI_C"));
        Assert.Equal(1f, Time.timeScale);
        // Under the fixture's tutorial state, Escape does not reopen the pause panel.
        run("key:Escape");
        Assert.False(shown("PauseUI_C"));
        run("OnTutorialsPause");
        // The tutorial pause shows the panel but leaves the time scale at 1.
        Assert.True(shown("PauseUI_C"));
        Assert.Equal(1f, Time.timeScale);
        // With tutorialsState 49 a fresh mission is loaded, and the test expects Escape followed
        // by the exit click to reach GamePanel with time running again.
        player.tutorialsState = 49;
        mission(0);
        run("key:Escape", "click:OnExit");
        Assert.Equal("GamePanel", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SettingsAreSavedAndApplied()
    {
        SnipUIManager hud = mission(0);
        run("OnPause", "click:OnSound", "click:OnMusic", "click:OnLeftHand", "OnSliderChange:0.8");
        // Reloading the saved settings before asserting proves the toggles were persisted, not
        // just applied to the live objects.
        setting.refreshGameSetting();
        Assert.False(player.isSoundOn);
        Assert.False(player.isMusicOn);
        Assert.True(player.isLeftHandAim);
        Assert.Equal(0.8f, player.sensitivity);
        Assert.Equal(0f, NGUITools.soundVolume);
        Assert.False(hud.playerPropsManager.musicSource.isPlaying);
        // Left-hand aim moves the fire button to the negative x side.
        Assert.True(hud.btfire.transform.localPosition.x < 0);
        Assert.Equal(0.8f, hud.playerPropsManager.sensitivity);
    }

    [Fact]
    public void BarsCountersAndAmmoDisplays()
    {
        SnipUIManager hud = mission(0);
        // The kill counter shows the kills still needed, 10 - 7 = 3, in the red font. The timer
        // drops the fraction: 125.7 s becomes 125 s, which is 2:05. Passing -1 as the second
        // health value hides the proof bar and lowers the health bar to y = -30.
        run("OnUpdateHp:0.5,-1", "OnUpdateKillNum:7,10", "OnUpdateTime:125.7");
        Assert.Equal(0.5f, hud.healthSlider.sliderValue);
        Assert.False(shown("proofGameObject"));
        Assert.Equal(-30f, hud.healthGameObject.transform.localPosition.y);
        Assert.Equal("3/10", hud.killNumLabel.text);
        Assert.Same(hud.redNumFont, hud.killNumLabel.font);
        Assert.Equal("2:05", hud.missionTimeLabel.text);
        // The third and fourth values switch between the counted display "3/" with the golden clip
        // sign and the "=" display.
        run("OnUpdateAmmo:3,2000,False,True");
        Assert.Equal("3/", hud.ammoLabel.text);
        Assert.True(shown("hasGoldenClipSign"));
        run("OnUpdateAmmo:3,2000,True,False");
        Assert.Equal("=", hud.ammoLabel.text);
        run("OnUpdateOil:3.5,False");
        // The oil value is split across the two ammo labels, which together read 3.50.
        Assert.Equal("3.50", hud.ammoLabel.text + hud.ammo2Label.text);
        Assert.Equal("oilFrame", hud.ammoBg.spriteName);
        run("setStoryType:Protect,Soldier");
        Assert.False(shown("killNumObject"));
        Assert.Equal(SFSM_Sniper_Zombie.StoryEnemyType.Soldier, hud.enemyType);
    }

    [Fact]
    public void SignsHurtAndWords()
    {
        SnipUIManager hud = mission(0);
        run("OnChangeFireRate:0.5", "ShowHeadShot:50", "OnUpdateKillStreak:4", "ShowBit", "ShowClaw:True", "OnHurt:10", "GotHurt:90");
        Assert.Equal("+50", label("label"));
        Assert.Contains("play headShootSource", log.ToString());
        Assert.Equal("x4", hud.killStreakUIController.label.text);
        Assert.True(shown("dogBitController") && shown("leftClaw") && shown("fade") && shown("arrow"));
        // GotHurt:90 turns the hurt arrow to 90 degrees on z.
        Assert.Equal(90f, hud.hurtDirectorController.arrow.localRotation.eulerAngles.z);
        // After 1.1 s the headshot sign and the hurt fade are both gone.
        run("wait:1.1");
        Assert.False(shown("headShotUIController"));
        Assert.False(shown("fade"));
        run("OnNoAmmo", "OnNoAmmo", "showtips:reload", "showMissionWords:kill,them", "showWarningWord:run");
        // A repeated OnNoAmmo must not stack a second blink tween on the ammo object.
        Assert.Single(hud.ammoObject.GetComponents<TweenAlphaGroup>());
        Assert.Equal("reload", hud.Msg.transform.FindChild("label").GetComponent<UILabel>().text);
        Assert.Equal("kill them", hud.missionNotificationController.label.text);
        Assert.True(shown("warningObject"));
    }

    [Fact]
    public void AGrenadeTapBuysAPackThenThrows()
    {
        SnipUIManager hud = mission(0);
        run("throwNormalGrenade");
        // With no grenades, the first tap buys a pack: gold goes from 500 to 400, shown as -100,
        // and 5 grenades appear.
        Assert.Equal(400, player.resource.gold);
        Assert.Equal("5", hud.grenadeNumLabel.text);
        Assert.Equal("-100", label("label"));
        // The second tap throws one from the bought pack, so 5 becomes 4 both in the saved pack
        // and on the label.
        run("throwNormalGrenade");
        Assert.Equal(4, setting.getPackItemNum("30001"));
        Assert.Equal("4", hud.grenadeNumLabel.text);
    }

    [Fact]
    public void ItemSlotsUseTheirItemOnlyWhenItHelps()
    {
        player.itemSlots[0].itemId = "40002";
        player.pack.items.Add(new UserPack.PackItem { id = "40002", num = 1 });
        SnipUIManager hud = mission(0);
        Assert.Equal("1", hud.itemSlots[0].numLabel.text);
        // At full health, using the healing item does nothing, so the pack still holds it.
        run("wait:0.1", "click:itemSlots0");
        Assert.Equal(1, setting.getPackItemNum("40002"));
        hud.playerPropsManager.health = 0.5f;
        run("wait:0.1", "click:itemSlots0");
        // Once health is 0.5, the same click heals to 1 and uses up the item. The reload then
        // confirms the count of 0 was saved.
        Assert.Equal(1f, hud.healthSlider.sliderValue);
        Assert.Equal("0", hud.itemSlots[0].numLabel.text);
        setting.refreshGameSetting();
        Assert.Equal(0, setting.getPackItemNum("40002"));
    }

    [Fact]
    public void BuyingAmmoTakesCashUnlessAGoldenClipIsOn()
    {
        SnipUIManager hud = mission(0);
        run("OnBuyAmmo");
        // One purchase costs 2 cash, leaving 20 - 2 = 18, and raises reserve ammo from 30 to 50.
        Assert.Equal(18, player.resource.cash);
        Assert.Equal("50", hud.ammo2Label.text);
        Assert.Equal("-2", label("label"));
        player.goldenClip.itemId = "gold";
        run("OnBuyAmmo");
        // With a golden clip equipped, buying again leaves cash at 18.
        Assert.Equal(18, player.resource.cash);
    }

    [Fact]
    public void NewZombieTypesPauseUntilDismissed()
    {
        SnipUIManager hud = mission(2);
        Assert.Equal("New: dog", hud.newZombieTypeController.label.text);
        Assert.Equal(0f, Time.timeScale);
        run("wait:1");
        // While the new-zombie card pauses time, the clock does not run.
        Assert.Equal("0:00", hud.missionTimeLabel.text);
        run("click:OnClose", "wait:1");
        Assert.False(shown("newZombieTypeController"));
        Assert.Equal(1f, Time.timeScale);
        // One second after closing, the 2:00 countdown shows 1:59.
        Assert.Equal("1:59", hud.missionTimeLabel.text);
    }

    [Fact]
    public void TheClockEndsAMissionWithItsSign()
    {
        mission(5);
        // Mission 5 is expected to end in success by 91 s, and mission 6 in failure by 121 s, with
        // the hurt fade disabled.
        run("wait:91");
        Assert.True(shown("successSignObject"));
        Assert.True(Object.FindObjectOfType<StoryController>().isOver);
        mission(6);
        run("wait:121");
        Assert.True(shown("failedSignObject"));
        Assert.False(Object.FindObjectOfType<HurtFadeController>().enabled);
    }

    [Fact]
    public void TheLowAmmoNoticeShowsTwiceAtMost()
    {
        player.tutorialsState = 49;
        setting.mainWeapon.ammo = 0;
        SnipUIManager hud = mission(0);
        run("wait:0.1");
        Assert.True(shown("luckOfAmmoNotify"));
        run("OnBuyAmmo", "wait:0.1");
        Assert.False(shown("luckOfAmmoNotify"));
        // With two showings already counted, an empty magazine no longer brings the notice back.
        player.luckOfAmmoNotifyShowedTimes = 2;
        setting.mainWeapon.ammo = 0;
        run("wait:0.1");
        Assert.False(shown("luckOfAmmoNotify"));
    }

    [Fact]
    public void ButtonSoundsFollowTheSettingAndTouchCanBeDisabled()
    {
        SnipUIManager hud = mission(0);
        run("PlayButton1Sound", "PlayButton2Sound", "PlayButtonBackSound");
        Assert.Contains("play btn1 at (0, 0, 0)\nplay btn2 at (0, 0, 0)\nplay back", log.ToString().Replace("\r", ""));
        player.isSoundOn = false;
        run("PlayButton1Sound");
        // Splitting on "play btn1" gives 2 parts, so it appeared exactly once: the call made with
        // sound off logged nothing.
        Assert.Equal(2, log.ToString().Split("play btn1").Length);
        run("setTouchDisable");
        UICamera cam = UICamera.mainCamera.GetComponent<UICamera>();
        // Disabling touch must turn off mouse, touch and keyboard input on the UI camera.
        Assert.False(cam.useMouse || cam.useTouch || cam.useKeyboard);
    }
}
