/*
 * Runs the in-game sniper HUD. It turns raycast touches and NGUI button callbacks into calls on
 * playerPropsManager or into SendMessage calls on itemMessageReciever. It also takes state pushed
 * from gameplay (health, kills, time, ammo, weapon) and redraws labels, sliders and sprites. Start
 * resets the labels, registers itself with each item slot and calls updateData, which rebuilds the
 * hints, the switch button, the grenade button binding and the item slots from the GameSetting
 * singleton. Most actions are ignored once storyController.isOver is set, and a grenade throw with
 * an empty pack buys a pack of five instead.
 */
using UnityEngine;

using System;

public class SnipUIManager : UnityEngine.MonoBehaviour, IPauseCallback, IUIItemSlotCallback {
    /// <summary>
    /// Text swapped into the flying-gold toast by ToastGrenadeFlyInfo when a grenade pack can't be
    /// afforded.
    /// </summary>
    string gold_not_enough = "Gold not enough";
	// Use this for initialization
	public GameObject btfire;
    public GameObject Msg;
	void Start () {
        // The only value this class writes is 2, so once the fire button has been pressed the
        // pulse stays off on later loads; the default 0 leaves it running.
        if (PlayerPrefs.GetInt("isshow1", 0) > 1)
        {
            btfire.transform.GetComponent<TweenScale>().enabled = false;
        }
        this.isPauseUIOn = false;
        this.killNumLabel.text = "0";
        this.missionTimeLabel.text = "0:00";
        this.isEndlessSniper = false;
		// Each slot gets this manager as its IUIItemSlotCallback, so slot presses route back here.
		foreach (SnipUIItemSlot _slot in itemSlots) {
			_slot.iUIItemSlotCallback = this;
		}
		// Must run before the first touch: ProcessEventAboutShoot calls throwGrenade, and only
		// updateData assigns that delegate.
		updateData();
	}

    public GameObject itemMessageReciever;

    public UISprite grenadeSprite;
    public UILabel grenadeNumLabel;
    public GameObject grenadeBtnObject;

    public Transform pauseUI;
    public Transform pauseUIParent;

    public PlayerPropsManager playerPropsManager;

    public UISlider healthSlider;
    public UISlider proofSlider;
    public GameObject healthGameObject;
    public GameObject proofGameObject;

    public GameObject killNumObject;
    public GameObject missionTimeObject;

	public UILabel killNumLabel;
    public UILabel missionTimeLabel;
    
    public UISprite weapinSprite;
    public UILabel ammoLabel;
    public UILabel ammo2Label;
    public UISprite ammoBg;
	public UILabel hasGoldenClipSign;
	
	public GameObject warningObject;
	public Transform warningObjectParent;
    
    public SnipUIItemSlot[] itemSlots;

    public HurtFadeController hurtFadeController;

    public GameObject successSignObject;
    public GameObject failedSignObject;

    public GameObject[] hideUIs;

    public UIFont redNumFont;

    public NewZombieTypeController newZombieTypeController;

    public StoryController storyController;

    public HurtDirectorController hurtDirectorController;

    public UISprite killAllOrProtectSprite;

    public HeadShotUIController headShotUIController;
    public KillStreakUIController killStreakUIController;

    public GameObject flyGoldOriginal;

    public SFSM_Sniper_Zombie.StoryEnemyType enemyType { get; set; }

    public bool isEndlessSniper { get; set; }

    public bool hasProof;

    public CrossHairManager crossHairManager;

    public MissionNotificationController missionNotificationController;

    public GameObject ammoObject;

    public DogBitController dogBitController;

    public ClawController clawController;

    public GameObject switchWeaponHelperLeft;
    public GameObject switchWeaponHelperRight;

    public GameObject aimWeaponHelperLeft;
    public GameObject aimWeaponHelperRight;

    public GameObject switchBtn;

    public GameObject luckOfAmmoNotify;

    public AudioClip alertClip;

    /// <summary>
    /// When true, updateData shows the aim hint on the side matching the aim hand; OnAim clears it
    /// after the first aim.
    /// </summary>
    public bool showAimHelper = false;
    /// <summary>
    /// Read from playerPropsManager every frame; Update compares it with lastShowLuckAmmo to catch
    /// the moment it changes.
    /// </summary>
    public bool showLuckAmmo {
        get {
            return this.playerPropsManager.showLuckAmmo;
        }
    }

    private bool _showZombieAttractToturial;
    /// <summary>
    /// Turning the tutorial on also raises showZombieAttractHelper, but turning it off leaves that
    /// flag as it was. While on, updateData forces slot 0 to the zombie attract target.
    /// </summary>
    public bool showZombieAttractToturial {
        get {
            return _showZombieAttractToturial;
        }
        set {
            _showZombieAttractToturial = value;
            if (_showZombieAttractToturial) {
                showZombieAttractHelper = true;
            }
        }
    }
    /// <summary>
    /// Cleared in OnUserItem the first time a zombie attract target is used.
    /// </summary>
    public bool showZombieAttractHelper = false;

    public GameObject zombieAttractHelper;


    /// <summary>
    /// Bound by updateData to throwNormalGrenade, throwHighGrenade or throwBurnGrenade, according
    /// to the equipped grenade id.
    /// </summary>
    delegate void ThrowGrenade();
    private ThrowGrenade throwGrenade;


    /// <summary>
    /// Value of showLuckAmmo from the previous frame, used for edge detection.
    /// </summary>
    private bool lastShowLuckAmmo = false;
    // Update is called once per frame
    void Update () {
        // Escape (the Android back key) opens the pause screen only after the tutorials are
        // finished.
        if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
        {
            this.OnPause();
        }

        // Rising edge of showLuckAmmo, capped by a counter in playerConfiguration: with the count
        // at 0 or 1 the notice shows and the count grows; at 2 further rises show nothing.
        if (!lastShowLuckAmmo && showLuckAmmo && GameSetting.GetInstance().isTutorialsOver && GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes < 2) {
            this.luckOfAmmoNotify.SetActive(true);
            GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes ++;
        }
        // Falling edge hides the notice whatever the counter is.
        if (lastShowLuckAmmo && !showLuckAmmo) {
            this.luckOfAmmoNotify.SetActive(false);
        }
        lastShowLuckAmmo = showLuckAmmo;
        ProcessEventAboutShoot();
    }

    /// <summary>
    /// Casts a ray from the NGUI camera for each touch, up to 80 units against the NGUI layer only,
    /// and dispatches by substring of the hit object's name. Began, Moved and Stationary all count,
    /// so a held finger repeats the action every frame. The checks are ordered, so a name
    /// containing both "grenade" and "reload" goes to the grenade branch.
    /// </summary>
    private void ProcessEventAboutShoot()
    {
        RaycastHit hit;
        float distance = 80f;

        // Uses the camera cached by NGUI's UICamera so the rays match the UI's projection.
        UICamera cam = UICamera.mainCamera.GetComponent<UICamera>();
        Camera uiCamera = cam.cachedCamera;
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
            {
                // Convert the touch to a ray
                Ray ray = uiCamera.ScreenPointToRay(t.position);
                if (Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("NGUI")))
                {
                    
                    string nameStr = hit.collider.gameObject.name;
                    if (nameStr.Contains("grenade"))
                    {
                        // Calls whichever throw method updateData bound; that method does its own
                        // isOver check.
                        this.throwGrenade();
                    }
					else if (nameStr.Contains("reload"))
					{
						OnReload();    
					}
					else if (nameStr.Contains("aim"))
					{
						OnAim();
					}
					else if (nameStr.Contains("fireBtn")){
						// Goes straight to OnStartFire_Mouse, so a touch here doesn't turn off the
						// btfire pulse the way OnStartFire does.
						OnStartFire_Mouse();
					}

                }
            }
            else if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
            {
                // Convert the touch to a ray
                Ray ray = uiCamera.ScreenPointToRay(t.position);
                // On release, only a ray that still hits a collider named with "fireBtn" stops
                // firing on this path.
                if (Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("NGUI")))
                {
					string nameStr = hit.collider.gameObject.name;
					if (nameStr.Contains("fireBtn"))
					{
						OnStopFire_Mouse();
					}
                }
            }
        }
    }
    
    /// <summary>
    /// IPauseCallback entry from the pause screen; clearing isPauseUIOn lets OnPause open a new
    /// pause screen later.
    /// </summary>
    public void OnContinue()
    {
        this.isPauseUIOn = false;
        
        if(this.playerPropsManager != null){
            this.playerPropsManager.OnContinue();
        }
    }

    public void OnExit()
    {
        // Exit goes ahead only when tutorialsState is above 48; otherwise the call does nothing.
        if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {
            // The time scale is reset to 1 so the menu scene loaded next doesn't run on a stopped
            // or slowed clock.
            Time.timeScale = 1;
            this.playerPropsManager.OnGameExit();
            LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
        }
    }

    public void OnHurt(int hp)
    {
        this.hurtFadeController.startHurt(hp);
    }


    public void GotHurt(float angle)
    {
        this.hurtDirectorController.GotHurt(angle);
    }

    public void OnNoAmmo()
    {
        // The tween is added only if absent, so repeated no-ammo calls don't stack several
        // flashing tweens.
        if (this.ammoObject.GetComponent<TweenAlphaGroup>() == null)
        {
            this.ammoObject.AddComponent<TweenAlphaGroup>();
        }
    }

    public void OnPause()
    {
        // Opens at most one pause screen: it must not already be open, the HUD object must be
        // active and the story must not be over.
        if (this.isPauseUIOn == false && this.gameObject.activeSelf && !this.storyController.isOver)
        {
            Transform t = Instantiate(this.pauseUI) as Transform;
			t.gameObject.name = "PauseUI_C";
            t.parent = this.pauseUIParent;
            t.localScale = new Vector3(1, 1, 1);
            // Placed at local z of -15, unlike the z of 0 used by OnTutorialsPause.
            t.localPosition = new Vector3(0, 0, -15);
            t.gameObject.SetActive(true);
            
            // The new pause screen reports continue and exit back through this manager.
            t.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;

            if (this.playerPropsManager != null) {
                this.playerPropsManager.OnPause();
            }

            this.isPauseUIOn = true;
        }
        // The ad request sits outside the guard, so it runs on every OnPause call, even when no
        // pause screen is opened.
        RiseSdk.Instance.ShowAd("pause");
    }

    public void OnReload()
    {
        if (!storyController.isOver)
        {
            this.playerPropsManager.OnReload();
        }
    }
    public void _throwGrenade()
    {
        if (!storyController.isOver)
        {
            throwGrenade();
        }
    }

    private void OnStartFire_Mouse() {
        if (!storyController.isOver)
        {
            this.playerPropsManager.OnStartFire();
        }
    }

    /// <summary>
    /// The first real press stops the pulse and stores 2, which Start's check of greater than 1
    /// then sees on the next load.
    /// </summary>
    public void OnStartFire()
    {
        if (btfire.transform.GetComponent<TweenScale>().enabled)
        {
            btfire.transform.GetComponent<TweenScale>().enabled = false;
            PlayerPrefs.SetInt("isshow1", 2);
        }

        this.OnStartFire_Mouse();
    }


    /// <summary>
    /// Not gated on isOver, so a stop always reaches playerPropsManager.
    /// </summary>
    private void OnStopFire_Mouse() {
        this.playerPropsManager.OnStopFire();
    }

    public void OnStopFire()
    {
        this.OnStopFire_Mouse();
    }


    /// <summary>
    /// Using the switch once clears the helper flag, and updateData then hides both switch hints.
    /// </summary>
    public void OnSwipWeapon()
    {
        if (!storyController.isOver)
        {
            this.playerPropsManager.OnSwipWeapon();
            GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper = false;
            updateData();
        }
    }

    public void OnAim()
    {
        if (!this.storyController.isOver)
        {
            this.playerPropsManager.OnAim();
        }

        // The aim hint is cleared on the first aim even when the story is over.
        if (this.showAimHelper) {
            this.showAimHelper = false;
            updateData();
        }
    }

    public void OnUpdateHp(float healthRate, float proofRate)
    {
        this.healthSlider.sliderValue = healthRate;
        this.proofSlider.sliderValue = proofRate;

        // A negative proofRate means no armour bar: it is hidden and the health bar moves to y
        // -30, keeping its x and setting z to 0.
        if (proofRate < 0)
        {
            this.proofGameObject.SetActive(false);
            Vector3 oldPos = this.healthGameObject.transform.localPosition;
            this.healthGameObject.transform.localPosition = new Vector3(oldPos.x, -30, 0);
        }
      
    }

    public void OnUpdateKillStreak(int num) {
        this.killStreakUIController.ShowKillStreak(num);
    }

    public void OnUpdateKillNum(int num, int sum)
    {
        // Shows remaining over total, e.g. num 7 and sum 20 give "13/20".
        this.killNumLabel.text = (sum-num).ToString() + "/" + sum.ToString();
        
        // Under six remaining (13 of 18 killed leaves 5), the label turns red and gets a 0.3 s pop
        // from scale 15 to 10, added again on each such update.
        if (sum - num < 6)
        {
            this.killNumLabel.font = this.redNumFont;
            TweenScale tween = this.killNumLabel.gameObject.AddComponent<TweenScale>();
            tween.duration = 0.3f;
            tween.from = new Vector3(15, 15, 1);
            tween.to = new Vector3(10, 10, 1);
        }
        
        
    }
    public void OnUpdateTime(float time)
    {
        // Negative time is clamped, so a late tick shows "0:00" and not a negative value.
        if (time < 0)
        {
            time = 0;
        }
        // Truncated to whole seconds: 75.9 becomes 75, giving "1" and 15, so "1:15"; 65 gives
        // "1:05" through the zero padding below.
        int wholeSeconds = (int)time;


        string minutes = (wholeSeconds / 60).ToString();
        int seconds = wholeSeconds  % 60;
        string sec = seconds.ToString();
        if (seconds < 10)
        {
            sec = "0" + sec;
        }

        this.missionTimeLabel.text = minutes + ":" + sec;


        

        // Uses the clamped float, so every update from just under 11 seconds down to 0 turns the
        // timer red and adds a pop tween.
        if (time < 11)
        {
            TweenScale tween = this.missionTimeLabel.gameObject.AddComponent<TweenScale>();
            tween.duration = 0.3f;
            tween.from = new Vector3(15, 15, 1);
            tween.to = new Vector3(10, 10, 1);
            this.missionTimeLabel.font = this.redNumFont;
        }
    }

    public void OnUpdateWeapon(string name)
    {
        
        
    }
    
    /// <summary>
    /// The cap on max only changes the display; ammo itself is shown uncapped.
    /// </summary>
    public void OnUpdateAmmo(int ammo, int max, bool isInfinity, bool hasGoldenClip) {

        ammoBg.spriteName = "bullets";
        if (max > 999)
        {
            max = 999;
        }
        // Three layouts: finite without golden clip, e.g. 12 and 1500, shows "12/" and "999";
        // finite with golden clip shows "12/", an empty second label and the golden sign; infinite
        // shows "=" with no sign.
        if (!isInfinity) {

			if(!hasGoldenClip){
				this.ammoLabel.text = ammo + "/";
				this.ammo2Label.text = max.ToString ();

				hasGoldenClipSign.gameObject.SetActive(false);
			}
			else
			{
				this.ammoLabel.text = ammo + "/";
				this.ammo2Label.text = string.Empty;
				hasGoldenClipSign.gameObject.SetActive(true);
			}
        }
        else
        {
            this.ammoLabel.text = "=";
            this.ammo2Label.text = string.Empty;
			hasGoldenClipSign.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Splits the fuel value into whole units and truncated hundredths, e.g. 3.5 shows "3." and
    /// "50"; with a golden clip it shows "=" instead.
    /// </summary>
    public void OnUpdateOil(float ammo, bool hasGoldenClip)
    {
        ammoBg.spriteName = "oilFrame";
		if(!hasGoldenClip){
			int intValue = (int)ammo;
			int decimalValue = (int)((ammo - intValue) * 100);
			this.ammoLabel.text = intValue + ".";
			
			this.ammo2Label.text = decimalValue.ToString("00");

			hasGoldenClipSign.gameObject.SetActive(false);
		}
		else
		{
			this.ammoLabel.text = "=";
			this.ammo2Label.text = string.Empty;
			hasGoldenClipSign.gameObject.SetActive(false);
		}

    }

    /// <summary>
    /// Each item type maps to a message name on itemMessageReciever; the type checks are
    /// independent ifs, not else-ifs. Unity's SendMessage expects the receiver to define that
    /// method.
    /// </summary>
    public void OnUserItem(WeaponConfiguration.ShopItem item)
    {
        if (!storyController.isOver)
        {
            if (item is WeaponConfiguration.HeadLargen)
            {
                itemMessageReciever.SendMessage("useHeadLargen");
            }
            if (item is WeaponConfiguration.HealthRecover)
            {
                itemMessageReciever.SendMessage("healthRecover");
            }
            if (item is WeaponConfiguration.TimeFreeze)
            {
                itemMessageReciever.SendMessage("timeFreeze");
            }
            if (item is WeaponConfiguration.ZombieAttractTarget)
            {
                itemMessageReciever.SendMessage("throwZombieAttracTarget");
                if (showZombieAttractHelper)
                {
                    showZombieAttractHelper = false;
                    updateData();
                }
            }
            if (item is WeaponConfiguration.NormalGrenade)
            {
                itemMessageReciever.SendMessage("throwNormalGrenade");
            }
            if (item is WeaponConfiguration.HighGrenade)
            {
                itemMessageReciever.SendMessage("throwHighGrenade");
            }
            if (item is WeaponConfiguration.BurnGrenade)
            {
                itemMessageReciever.SendMessage("throwBurnGrenade");
            }
            // Refreshes slot counts and hints after any item use.
            this.updateData();
        }
    }

    public void showMissionWords(string[] words)
    {
        // Indexes words[0], so callers must pass at least one entry or this throws before the
        // notification shows.
        Debug.Log("showMissionWords:"+words.Length+" 1:"+words[0]);
        this.missionNotificationController.ShowNotification(words);
    }

	public void showWarningWord(string word)
	{
		// Spawns a fresh warning prefab under warningObjectParent at its origin and plays the
		// alert sound through NGUI's volume setting.
		GameObject w = Instantiate(this.warningObject) as GameObject;
		w.transform.parent = this.warningObjectParent;
		w.transform.localPosition = new Vector3 (0, 0, 0);
		w.transform.localScale = new Vector3 (1, 1, 1);
        
        NGUITools.PlaySound(this.alertClip);
	}
    /// <summary>
    /// Shows the new-zombie panel and fades it to 0.8 alpha over 0.5 s while gameplay input is
    /// paused. hideNewZombieTypeController undoes this, and the flag lets it know the panel is up.
    /// </summary>
    public void ShowNewZombieTypeController(string[] zombies) {
        this.isNewZombieTypeControllerOn = true;
        this.newZombieTypeController.gameObject.SetActive(true);
        this.newZombieTypeController.snipUIManager = this;
        this.newZombieTypeController.setZombies(zombies);

        TweenAlpha alphaTween = this.newZombieTypeController.gameObject.AddComponent<TweenAlpha>();
        alphaTween.duration = 0.5f;
        alphaTween.from = 0;
        alphaTween.to = 0.8f;

        this.playerPropsManager.OnPause();
    }
    private bool isNewZombieTypeControllerOn;

    public void ShowSuccessSignObject() {

        // Stops the hurt flash on this object, then fades every listed HUD part to zero alpha over
        // 0.5 s before showing the result sign.
        this.GetComponent<HurtFadeController>().enabled = false;

        foreach(GameObject _go in this.hideUIs) {
            TweenAlphaGroup.Begin(_go, 0.5f, 0);
        }

        this.successSignObject.SetActive(true);
    }

    public void ShowFailedSignObject() {

        // Same teardown as the success path, ending on the failure sign.
        this.GetComponent<HurtFadeController>().enabled = false;

        foreach(GameObject _go in this.hideUIs) {
            TweenAlphaGroup.Begin(_go, 0.5f, 0);
        }

        this.failedSignObject.SetActive(true);
    }

    public void hideNewZombieTypeController() {

        if (this.isNewZombieTypeControllerOn)
        {
            // Fades from the 0.8 set on show down to 0, resumes play and the mission, and destroys
            // the panel after 0.5 s so the fade can finish first.
            TweenAlpha alphaTween = this.newZombieTypeController.gameObject.AddComponent<TweenAlpha>();
            alphaTween.duration = 0.5f;
            alphaTween.from = 0.8f;
            alphaTween.to = 0;

            this.playerPropsManager.OnContinue();
            this.storyController.continueMission();

            Destroy(this.newZombieTypeController.gameObject, 0.5f);
            this.isNewZombieTypeControllerOn = false;
        }
        
    }

    
    
    private bool isPauseUIOn;

    /// <summary>
    /// Spawns a flying-gold effect offset by (-100, -40, 5) from the grenade button and animates
    /// the cost as a negative amount. For a warning it hides the coin sprite and shows
    /// gold_not_enough; the buy sound plays in both cases when sound is on.
    /// </summary>
    private void ToastGrenadeFlyInfo(int _cash,bool _isWarning)
    {	
        GameObject f = Instantiate(this.flyGoldOriginal) as GameObject;
        f.transform.parent = this.grenadeBtnObject.transform.parent;
        f.transform.localPosition = this.grenadeBtnObject.transform.localPosition + new Vector3(-100, -40, 5);
        f.transform.localScale = new Vector3(1, 1, 1);

        f.GetComponent<FlyingGoldController>().startNegativeAnim(_cash, 0.5f);
        f.GetComponent<FlyingGoldController>().sprite.spriteName = "gold";

        if(_isWarning)
        {
            f.GetComponent<FlyingGoldController>().sprite.gameObject.SetActive(false);

            f.GetComponent<FlyingGoldController>().label.text = gold_not_enough;
        }

        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(Resources.Load("audio/buy_bullet") as AudioClip, playerPropsManager.transform.position);
        }
    }

    public void setStoryType(SFSM_Sniper_Zombie.StoryType type, SFSM_Sniper_Zombie.StoryEnemyType enemyType)
    {
        // KillAll missions keep the kill counter and hide the timer; every other story type hides
        // the kill counter and keeps the timer.
        if (type == SFSM_Sniper_Zombie.StoryType.KillAll)
        {
            this.missionTimeObject.SetActive(false);
        }
        else
        {
            this.killNumObject.SetActive(false);

        }

        if (enemyType == SFSM_Sniper_Zombie.StoryEnemyType.Soldier)
        {
            killAllOrProtectSprite.spriteName = "xueliang";
            killAllOrProtectSprite.MakePixelPerfect();
        } else {
            killAllOrProtectSprite.spriteName = "xueliang";
            killAllOrProtectSprite.MakePixelPerfect();
        }
        this.enemyType = enemyType;
    }

    public void OnChangeFireRate(float fireRate){
        this.headShotUIController.fireRate = fireRate;
    }

    public void ShowHeadShot(int gold){
        this.headShotUIController.ShowHeadShot(gold);

        // The head-shot sound is started only if not already playing, so rapid head shots don't
        // restart it.
        if (!this.playerPropsManager.headShootSource.isPlaying)
        {
            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                this.playerPropsManager.headShootSource.Play();
            }
        }
    }

    public void ShowBit() {
        this.dogBitController.ShowBit();
    }

    public void ShowClaw(bool isLeft) {
        this.clawController.ShowClaw(isLeft);
    }

    public void OnUpdateSensitivity(float val) {
        this.playerPropsManager.OnUpdateSensitivity();
    }

    public void OnUpdateMusicState(bool isOn) {
        this.playerPropsManager.updateMusicState();
    }

    public void OnUpdateSoundState(bool isOn)
    {
        // Volume is taken from the stored isSoundOn setting: 1 when on, 0 when off.
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            NGUITools.soundVolume = 1;
        }
        else
        {
            NGUITools.soundVolume = 0;
        }
    }

    public void OnUpdateLeftHandAimState(bool isOn) {
        // Rebuilds the left/right layout first, then updateData moves the hints to the matching
        // side.
        this.GetComponent<LeftRightUIController>().OnUpdateData();
        updateData();
    }

    /// <summary>
    /// Set by OnChangeWeapon; OnBuyAmmo reads it, so a weapon must have been chosen before an ammo
    /// purchase.
    /// </summary>
    private UserWeapon currentWeapon;
    public void OnBuyAmmo() {
        // The checks short-circuit in order (not melee, no golden clip item id, fewer than 999
        // rounds), so buyAmmo, which does the purchase, runs only when all the earlier checks
        // pass.
        if (!currentWeapon.isMelee && GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length <= 0 && playerPropsManager.currentAmmo() < 999 && GameSetting.GetInstance().buyAmmo(currentWeapon)) {
            Resource _r = currentWeapon.buyAmmoResource();
            GameObject f = Instantiate(flyGoldOriginal) as GameObject;
            f.transform.parent = weapinSprite.transform.parent;
            f.transform.localPosition = weapinSprite.transform.localPosition + new Vector3(-100, -40, 5);
            f.transform.localScale = new Vector3(1, 1, 1);

            // The cash amount from buyAmmoResource drives the negative flying-gold animation near
            // the weapon sprite.
            f.GetComponent<FlyingGoldController>().startNegativeAnim(_r.cash, 0.5f);

            this.playerPropsManager.updateWeaponAmmo();
            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                AudioSource.PlayClipAtPoint(Resources.Load("audio/buy_bullet") as AudioClip, playerPropsManager.transform.position);
            }
        }
    }

    public void OnChangeWeapon(string name) {
        // One name serves as the weapon sprite name, the lookup key for currentWeapon and the
        // stored current weapon name.
        this.weapinSprite.spriteName = name;

        this.currentWeapon = GameSetting.GetInstance().weaponWithName(name);

        GameSetting.GetInstance().curWpName = name;
    }

    /// <summary>
    /// Buys a fixed pack of five grenades of the given id. Gold and cash are each checked against
    /// price times five, e.g. a gold price of 20 needs 100 gold. A shortfall shows the warning
    /// toast and changes nothing.
    /// </summary>
    public void AddGrenade(string _id)
    {
        int num = 5;

        UserPack.PackItem _packItem = null;
        WeaponConfiguration.ShopItem _shopItem = null;
        GameSetting _gameSetting = GameSetting.GetInstance();
        if (_id == _gameSetting.weaponConfiguration.normalGrenade.id)
        {
            _packItem = _gameSetting.GetPackItem(_gameSetting.weaponConfiguration.normalGrenade.id);
            _shopItem = _gameSetting.weaponConfiguration.normalGrenade;
        }
        else if (_id == _gameSetting.weaponConfiguration.highGrenade.id)
        {
            _packItem = _gameSetting.GetPackItem(_gameSetting.weaponConfiguration.highGrenade.id);
            _shopItem = _gameSetting.weaponConfiguration.highGrenade;
        }
        else if (_id == _gameSetting.weaponConfiguration.burnGrenade.id)
        {
            _packItem = _gameSetting.GetPackItem(_gameSetting.weaponConfiguration.burnGrenade.id);
            _shopItem = _gameSetting.weaponConfiguration.burnGrenade;
        }

        if (_gameSetting.playerConfiguration.resource.gold < _shopItem.resource.gold * num
            ||  _gameSetting.playerConfiguration.resource.cash < _shopItem.resource.cash * num)
        {

            ToastGrenadeFlyInfo(_shopItem.resource.gold * num, true);
            return ;
        }

        // Subtracts the whole pack price as one Resource value, then credits the pack and saves
        // the settings.
        _gameSetting.playerConfiguration.resource -= (_shopItem.resource * num);

        ToastGrenadeFlyInfo(_shopItem.resource.gold * num, false);
        // The throw methods call this only when the pack count is zero or below, so the label
        // shows the new pack size.
        this.grenadeNumLabel.text = string.Empty + num;
        _packItem.num += num;
        _gameSetting.save();
    }

    /// <summary>
    /// Makes sure a pack item exists for the normal grenade. An empty pack buys five instead of
    /// throwing, so that tap only restocks and the next tap throws. Otherwise it sends the throw
    /// message and refreshes the counts.
    /// </summary>
    public void throwNormalGrenade() {
        if (!storyController.isOver) {


            WeaponConfiguration.ShopItem _shopItem = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
            string _id = _shopItem.id;
            UserPack.PackItem _packItem = GameSetting.GetInstance().GetPackItem(_id);

            if (_packItem == null)
            {
                _packItem = new UserPack.PackItem() {id = _id};
                GameSetting.GetInstance().addPackItem(_packItem);
            }

            if (GameSetting.GetInstance().GetPackItem(_id).num <= 0)
            {
                AddGrenade(_id);
                return;
            }

            itemMessageReciever.SendMessage("throwNormalGrenade");
            this.updateData();
        }
    }
    /// <summary>
    /// Same flow as throwNormalGrenade for the high grenade.
    /// </summary>
    public void throwHighGrenade() {
        if (!storyController.isOver) {

            WeaponConfiguration.ShopItem _shopItem = GameSetting.GetInstance().weaponConfiguration.highGrenade;
            string _id = _shopItem.id;
            UserPack.PackItem _packItem = GameSetting.GetInstance().GetPackItem(_id);
            if (_packItem == null)
            {
                _packItem = new UserPack.PackItem() {id = _id};
                GameSetting.GetInstance().addPackItem(_packItem);
            }
            if (GameSetting.GetInstance().GetPackItem(_id).num <= 0)
            {
                AddGrenade(_id);
                return;
            }

            itemMessageReciever.SendMessage("throwHighGrenade");
            this.updateData();

        }
    }
    /// <summary>
    /// Same flow as throwNormalGrenade for the burn grenade.
    /// </summary>
    public void throwBurnGrenade() {
        if (!storyController.isOver) {

            WeaponConfiguration.ShopItem _shopItem = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
            string _id = _shopItem.id;
            UserPack.PackItem _packItem = GameSetting.GetInstance().GetPackItem(_id);

            if (_packItem == null)
            {
                _packItem = new UserPack.PackItem() {id = _id};
                GameSetting.GetInstance().addPackItem(_packItem);
            }
            if (GameSetting.GetInstance().GetPackItem(_id).num <= 0)
            {
                AddGrenade(_id);
                return;
            }
            itemMessageReciever.SendMessage("throwBurnGrenade");
            this.updateData();            
        }
    }

    public void showtips(string str)
    {
        // Needs Msg to have a direct child named "label" that carries a UILabel.
        Msg.transform.FindChild("label").GetComponent<UILabel>().text = str;
        Msg.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the HUD state that depends on settings: the switch and aim hints, the switch
    /// button, the grenade binding and count, and the item slots. It is called after most actions
    /// that change any of these.
    /// </summary>
    public void updateData() {
        // The switch hint needs a second weapon and the not-yet-used flag. It appears on the side
        // opposite the aim hand: left-hand aim shows the right hint.
        if (GameSetting.GetInstance().secondWeapon != null &&  GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper) {
            if (GameSetting.GetInstance().playerConfiguration.isLeftHandAim) {
                switchWeaponHelperLeft.SetActive(false);
                switchWeaponHelperRight.SetActive(true);
            } else {
                switchWeaponHelperRight.SetActive(false);
                switchWeaponHelperLeft.SetActive(true);
            }
        } else {
            switchWeaponHelperRight.SetActive(false);
            switchWeaponHelperLeft.SetActive(false);
        }

        if (showAimHelper) {
            if (GameSetting.GetInstance().playerConfiguration.isLeftHandAim) {
                aimWeaponHelperLeft.SetActive(true);
                aimWeaponHelperRight.SetActive(false);
            } else {
                
                aimWeaponHelperLeft.SetActive(false);
                aimWeaponHelperRight.SetActive(true);
            }
        } else {
            aimWeaponHelperLeft.SetActive(false);
            aimWeaponHelperRight.SetActive(false);
        }

        // Switching needs both a main and a second weapon; otherwise the button is hidden.
        if (GameSetting.GetInstance().secondWeapon == null || GameSetting.GetInstance().mainWeapon == null) {
            switchBtn.SetActive(false);
        } else {
            switchBtn.SetActive(true);
        }

        string _grenadeId = GameSetting.GetInstance().playerConfiguration.grenade.itemId;

        WeaponConfiguration.ShopItem _shopItem = null;

        if (_grenadeId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id) {
            _shopItem = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
            // The button's UIButtonMessage and the touch delegate are set to the same method, so
            // clicks and raycast touches throw the same grenade.
            this.grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwNormalGrenade";
            throwGrenade = new ThrowGrenade(throwNormalGrenade);
        } else if (_grenadeId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id) {
            _shopItem = GameSetting.GetInstance().weaponConfiguration.highGrenade;
            this.grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwHighGrenade";
            throwGrenade = new ThrowGrenade(throwHighGrenade);
        } else if (_grenadeId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id) {
            _shopItem = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
            this.grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwBurnGrenade";
            throwGrenade = new ThrowGrenade(throwBurnGrenade);
        } else { 
            Debug.LogError("Empty grenade");
        }

        if (_shopItem != null) {
            grenadeNumLabel.gameObject.SetActive(true);
            int _num = GameSetting.GetInstance().getPackItemNum(_shopItem.id);

            grenadeNumLabel.text = _num.ToString();

            // Green when at least one grenade is left, red at zero or below.
            if (_num > 0) {
                grenadeNumLabel.color = new Color(159f/255f, 230f/255f, 89f/255f, 1f);
            } else {
                grenadeNumLabel.color = new Color(255f/255f, 0f/255f, 0f/255f, 1f);
            }
        } else {
            grenadeNumLabel.gameObject.SetActive(false);
        }

        if (!showZombieAttractToturial) {
            // Loops over the configured slots but indexes this.itemSlots, so the HUD array must be
            // at least as long as the configuration's slot list.
            for (int i = 0; i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; ++i) {
                PlayerConfiguration.EquipSlot _equipSlot = GameSetting.GetInstance().playerConfiguration.itemSlots[i];

                // A slot with an item id shows the matching shop item. An id matching none of the
                // four item types still shows the slot, with a null item.
                if (_equipSlot != null && _equipSlot.itemId != null && _equipSlot.itemId.Length > 0) {
                    WeaponConfiguration.ShopItem _s = null;
                    if (_equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id) {
                        _s = GameSetting.GetInstance().weaponConfiguration.headLargen;
                    }
                    if (_equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id) {
                        _s = GameSetting.GetInstance().weaponConfiguration.healthRecover;
                    }
                    if (_equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id) {
                        _s = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
                    }
                    if (_equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id) {
                        _s = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
                    }

                    itemSlots[i].gameObject.SetActive(true);
                    this.itemSlots[i].item = _s;
                    itemSlots[i].updateData();
                    GameObject _slot = itemSlots[i].gameObject;
                    // The health-recover checker is added once per slot object, only when the slot
                    // holds health recover, and stays attached afterwards.
                    if (_slot.gameObject.GetComponent<CheckHealthRecoverBtn>() == null && _s == GameSetting.GetInstance().weaponConfiguration.healthRecover) {
                        _slot.gameObject.AddComponent<CheckHealthRecoverBtn>().iPlayerState = this.playerPropsManager;
                    }
                } else {
                    itemSlots[i].gameObject.SetActive(false);
                    
                }
            }
            zombieAttractHelper.SetActive(false);
        } else {
            // Tutorial mode forces slot 0 to the zombie attract target, hides every other slot and
            // shows the helper while showZombieAttractHelper is set.
            for (int i = 0; i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; ++i) {
                if (i == 0) {
                    itemSlots[i].gameObject.SetActive(true);
                    itemSlots[i].item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
                    itemSlots[i].updateData();
                } else {
                    itemSlots[i].gameObject.SetActive(false);
                }
            }

            if (showZombieAttractHelper) {
                zombieAttractHelper.SetActive(true);
            } else {
                zombieAttractHelper.SetActive(false);
            }
        }
    }
    
    public AudioClip btn1;
    public AudioClip btn2;
    public AudioClip back;
    /// <summary>
    /// Button sounds play at the player's position and only when sound is enabled in the settings.
    /// </summary>
    public void PlayButton1Sound(){
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(this.btn1, playerPropsManager.transform.position);
        }
    }
    public void PlayButton2Sound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(this.btn2, playerPropsManager.transform.position);
        }
    }

    public void PlayButtonBackSound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(this.back, playerPropsManager.transform.position);
        }
    }
    /// <summary>
    /// Opens the pause screen like OnPause, but without the isPauseUIOn guard or flag, without
    /// pausing playerPropsManager or showing an ad, and at z 0.
    /// </summary>
    public void OnTutorialsPause(){
        if (!storyController.isOver)
        {
            Transform t = Instantiate(this.pauseUI) as Transform;
            t.gameObject.name = "PauseUI_C";
            t.parent = this.pauseUIParent;
            t.localScale = new Vector3(1, 1, 1);
            t.localPosition = new Vector3(0, 0, 0);
            t.gameObject.SetActive(true);

            t.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
        }
    }

    /// <summary>
    /// Stops NGUI from handling mouse, touch and keyboard input. ProcessEventAboutShoot reads Input
    /// directly, so it doesn't depend on these flags.
    /// </summary>
    public void setTouchDisable() {
        UICamera _cam = UICamera.mainCamera.GetComponent<UICamera>();
        _cam.useMouse = false;
        _cam.useTouch = false;
        _cam.useKeyboard = false;
    }
}
