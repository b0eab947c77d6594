using System.Xml.Serialization;

/// <summary>
/// The player's save, kept in playerConfiguration.xml. The field values are a new player's.
/// </summary>
public class PlayerConfiguration
{
    public class MissionInfo
    {
        [XmlAttribute]
        public int index;
        [XmlAttribute]
        public float x;
        [XmlAttribute]
        public float y;
    }

    public class EquipSlot
    {
        // "" when the slot is empty.
        [XmlAttribute]
        public string itemId = "";
    }

    public MissionInfo[] missionInfoList = new MissionInfo[0];
    public bool isSoundOn = true;
    public bool isMusicOn = true;
    public float sensitivity = 0.5f;
    public int tutorialsState;
    public EquipSlot[] itemSlots = { new EquipSlot(), new EquipSlot() };
    public bool shouldShowSwitchBtnHelper = true;
    public int luckOfAmmoNotifyShowedTimes;
    public bool isLeftHandAim;
    public Resource resource = new Resource(500, 20);
    // One flag a story mission, set once it is completed.
    public bool[] missionPrecess = new bool[100];
    public EquipSlot grenade = new EquipSlot();
    public EquipSlot goldenClip = new EquipSlot();
    public int freeSpinCount;
    // The main and second weapon slots hold a weapon name.
    public EquipSlot mainWeapon = new EquipSlot();
    public EquipSlot secondWeapon = new EquipSlot();
    public UserWeapon[] weapons;
    public UserPack pack = new UserPack();
    public DailyTaskController.DailyTask[] dailyTasks;
    public string lastLoginDay = "";
}
