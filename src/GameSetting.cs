using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's data, the player's save and the state of this session, made once and shared by every
/// scene.
/// </summary>
public class GameSetting
{
    public enum BANK_SOURCE
    {
        BOTTOMPANEL,
        MAP
    }

    private static GameSetting instance;
    public static float firstLoadTime;

    public StaticMissionContent staticMissionContent;
    public WeaponConfiguration weaponConfiguration;
    public PlayerConfiguration playerConfiguration;
    public DailyTaskController dailyTaskController;
    public string failOfferGift;
    public BANK_SOURCE bankSource;

    public bool notShowAdThisSession = true;
    public bool needPopupSpecialOff;
    public int completecntbyMpFive;
    public int failTimes;
    public int completeMissionThisSession;
    public string curWpName;

    // Where the map places its buttons when a mission has no saved position.
    public Vector2[] list_missionPos = { new Vector2(-300f, 100f), new Vector2(-150f, -60f), new Vector2(40f, 120f), new Vector2(180f, -80f), new Vector2(320f, 60f) };

    public static GameSetting GetInstance()
    {
        if (instance == null)
        {
            instance = new GameSetting();
            firstLoadTime = Time.realtimeSinceStartup;
            instance.refreshGameSetting();
        }
        return instance;
    }

    private string savePath
    {
        get { return Path.Combine(Application.persistentDataPath, "playerConfiguration.xml"); }
    }

    public void refreshGameSetting()
    {
        staticMissionContent = load<StaticMissionContent>("StaticMissionContent");
        weaponConfiguration = load<WeaponConfiguration>("WeaponConfiguration");
        if (File.Exists(savePath))
        {
            using (StreamReader reader = new StreamReader(savePath))
            {
                playerConfiguration = (PlayerConfiguration)new XmlSerializer(typeof(PlayerConfiguration)).Deserialize(reader);
            }
        }
        else
        {
            // A new player holds copies of the catalogue's weapons and starts with the one owned.
            playerConfiguration = new PlayerConfiguration();
            playerConfiguration.weapons = load<WeaponConfiguration>("WeaponConfiguration").weapons;
            playerConfiguration.mainWeapon.itemId = Array.Find(playerConfiguration.weapons, w => w.owned).name;
            playerConfiguration.grenade.itemId = weaponConfiguration.normalGrenade.id;
        }
        failOfferGift = PlayerPrefs.GetString("fail_offer_gift_name", "");
        dailyTaskController = new DailyTaskController(playerConfiguration);
    }

    private static T load<T>(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(asset.text));
    }

    public void save()
    {
        using (StreamWriter writer = new StreamWriter(savePath))
        {
            new XmlSerializer(typeof(PlayerConfiguration)).Serialize(writer, playerConfiguration);
        }
    }

    public void reset()
    {
        File.Delete(savePath);
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// On the first start of a day the daily tasks begin again.
    /// </summary>
    public void checkTime()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (playerConfiguration.lastLoginDay != today)
        {
            playerConfiguration.lastLoginDay = today;
            dailyTaskController.reset();
            save();
        }
    }

    public bool isTutorialsOver
    {
        get { return playerConfiguration.tutorialsState > 48; }
    }

    /// <summary>
    /// When the big gift was last offered, kept in PlayerPrefs so the 24-hour rule holds across starts.
    /// </summary>
    public DateTime GiftTime
    {
        get { return new DateTime(long.Parse(PlayerPrefs.GetString("gift_time", "0"))); }
        set { PlayerPrefs.SetString("gift_time", value.Ticks.ToString()); }
    }

    public UserWeapon mainWeapon
    {
        get { return weaponWithName(playerConfiguration.mainWeapon.itemId); }
    }

    public UserWeapon secondWeapon
    {
        get { return weaponWithName(playerConfiguration.secondWeapon.itemId); }
    }

    public UserWeapon weaponWithName(string name)
    {
        return Array.Find(playerConfiguration.weapons, w => w.name == name);
    }

    public UserWeapon weaponWithId(string id)
    {
        return Array.Find(playerConfiguration.weapons, w => w.id == id);
    }

    public bool hasNewWeapon()
    {
        return Array.Exists(playerConfiguration.weapons, w => w.owned && w.isNew);
    }

    public UserPack.PackItem GetPackItem(string id)
    {
        return playerConfiguration.pack.items.Find(p => p.id == id);
    }

    public void addPackItem(UserPack.PackItem item)
    {
        playerConfiguration.pack.items.Add(item);
    }

    public int getPackItemNum(string id)
    {
        UserPack.PackItem item = GetPackItem(id);
        return item == null ? 0 : item.num;
    }

    /// <summary>
    /// Takes the price of one ammo purchase and adds its rounds to the weapon's reserve, when both
    /// gold and cash cover it.
    /// </summary>
    public bool buyAmmo(UserWeapon weapon)
    {
        Resource price = weapon.buyAmmoResource();
        if (playerConfiguration.resource.gold < price.gold || playerConfiguration.resource.cash < price.cash)
        {
            return false;
        }
        playerConfiguration.resource -= price;
        weapon.ammo += weapon.ammoPerBuy;
        save();
        return true;
    }

    /// <summary>
    /// Puts the item in the first empty slot of its kind: a weapon in the main or second slot, a
    /// grenade in the grenade slot, another item in an item slot.
    /// </summary>
    public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
    {
        if (item is UserWeapon)
        {
            if (playerConfiguration.mainWeapon.itemId.Length == 0)
            {
                playerConfiguration.mainWeapon.itemId = ((UserWeapon)item).name;
            }
            else if (playerConfiguration.secondWeapon.itemId.Length == 0)
            {
                playerConfiguration.secondWeapon.itemId = ((UserWeapon)item).name;
            }
        }
        else if (item is WeaponConfiguration.NormalGrenade || item is WeaponConfiguration.HighGrenade || item is WeaponConfiguration.BurnGrenade)
        {
            if (playerConfiguration.grenade.itemId.Length == 0)
            {
                playerConfiguration.grenade.itemId = item.id;
            }
        }
        else
        {
            PlayerConfiguration.EquipSlot slot = Array.Find(playerConfiguration.itemSlots, s => s.itemId.Length == 0);
            if (slot != null)
            {
                slot.itemId = item.id;
            }
        }
        save();
    }
}
