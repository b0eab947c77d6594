/*
 * Tracks the mission's weapons, ammo, health and armour, and pushes every change to snipUIManager.
 * Start takes the main and second weapons from GameSetting with full clips, draws the HUD, and
 * applies the saved music and sensitivity. Firing spends clip rounds and reloading moves rounds
 * from the weapon's reserve. Swapping trades the weapon in hand for the stored one, each with its
 * own clip count. The private item methods each take one of their item from the pack and save.
 */
using UnityEngine;

/// <summary>
/// The player in a mission: the weapon in hand with its clip and reserve, health and armour, and the
/// items used from the HUD. It reports each change to the HUD.
/// </summary>
public class PlayerPropsManager : MonoBehaviour, IPlayerState
{
    public SnipUIManager snipUIManager;
    public AudioSource headShootSource;
    public AudioSource musicSource;

    public UserWeapon weapon;
    public int clipAmmo;
    // 1 is full health. An armour of -1 means none.
    public float health = 1f;
    public float armour = -1f;
    public bool isFiring;
    public bool isAiming;
    public float sensitivity;

    // The weapon not in hand, with its clip.
    private UserWeapon otherWeapon;
    private int otherClipAmmo;

    void Start()
    {
        weapon = GameSetting.GetInstance().mainWeapon;
        clipAmmo = weapon.clipSize;
        otherWeapon = GameSetting.GetInstance().secondWeapon;
        // With no second weapon the other clip stays 0, and OnSwipWeapon returns without a change.
        otherClipAmmo = otherWeapon == null ? 0 : otherWeapon.clipSize;
        musicSource.loop = true;

        snipUIManager.OnChangeWeapon(weapon.name);
        updateWeaponAmmo();
        snipUIManager.OnUpdateHp(health, armour);
        updateMusicState();
        OnUpdateSensitivity();
    }

    public bool isFullHealth()
    {
        return health >= 1f;
    }

    public bool showLuckAmmo
    {
        // True when the clip and reserve together hold at most one clip, and never for a melee
        // weapon. With clipSize 10, clip 3 and reserve 7 it gives true.
        get { return !weapon.isMelee && clipAmmo + weapon.ammo <= weapon.clipSize; }
    }

    public int currentAmmo()
    {
        return weapon.ammo;
    }

    public void updateWeaponAmmo()
    {
        // An empty itemId means no golden clip is equipped.
        bool hasGoldenClip = GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0;
        snipUIManager.OnUpdateAmmo(clipAmmo, weapon.ammo, weapon.isMelee, hasGoldenClip);
    }

    public void OnStartFire()
    {
        isFiring = true;
        if (weapon.isMelee)
        {
            return;
        }
        // An empty clip spends nothing and tells the HUD instead, though isFiring has already been
        // set.
        if (clipAmmo > 0)
        {
            clipAmmo--;
            updateWeaponAmmo();
        }
        else
        {
            snipUIManager.OnNoAmmo();
        }
    }

    public void OnStopFire()
    {
        isFiring = false;
    }

    public void OnReload()
    {
        // Takes what the clip lacks, capped by the reserve. With clipSize 10, clip 4 and reserve
        // 3, it moves 3 rounds, leaving the clip at 7 and the reserve at 0.
        int rounds = System.Math.Min(weapon.clipSize - clipAmmo, weapon.ammo);
        clipAmmo += rounds;
        weapon.ammo -= rounds;
        updateWeaponAmmo();
    }

    public void OnAim()
    {
        isAiming = !isAiming;
    }

    public void OnSwipWeapon()
    {
        if (otherWeapon == null)
        {
            return;
        }
        // The clip counts travel with their weapons, so switching back restores the rounds left in
        // each.
        UserWeapon lastWeapon = weapon;
        int lastClipAmmo = clipAmmo;
        weapon = otherWeapon;
        clipAmmo = otherClipAmmo;
        otherWeapon = lastWeapon;
        otherClipAmmo = lastClipAmmo;
        snipUIManager.OnChangeWeapon(weapon.name);
        updateWeaponAmmo();
    }

    public void OnPause()
    {
        // A scale of 0 stops time-scaled motion until OnContinue sets it back to 1.
        Time.timeScale = 0;
    }

    public void OnContinue()
    {
        Time.timeScale = 1;
    }

    public void OnGameExit()
    {
        GameSetting.GetInstance().save();
    }

    public void updateMusicState()
    {
        if (!GameSetting.GetInstance().playerConfiguration.isMusicOn)
        {
            musicSource.Stop();
        }
        else if (!musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void OnUpdateSensitivity()
    {
        sensitivity = GameSetting.GetInstance().playerConfiguration.sensitivity;
    }

    // The item messages. What an item does to the enemies belongs to them.
    void useHeadLargen()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.headLargen);
    }

    void healthRecover()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.healthRecover);
        // Health is refilled to full after the item is spent, and armour is kept as it was.
        health = 1f;
        snipUIManager.OnUpdateHp(health, armour);
    }

    void timeFreeze()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
    }

    void throwZombieAttracTarget()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
    }

    void throwNormalGrenade()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.normalGrenade);
    }

    void throwHighGrenade()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.highGrenade);
    }

    void throwBurnGrenade()
    {
        useItem(GameSetting.GetInstance().weaponConfiguration.burnGrenade);
    }

    private void useItem(WeaponConfiguration.ShopItem item)
    {
        // Spends one of the item by its id, then saves the whole configuration.
        GameSetting.GetInstance().GetPackItem(item.id).num--;
        GameSetting.GetInstance().save();
    }
}
