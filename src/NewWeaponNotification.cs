using UnityEngine;

/// <summary>
/// Tells of a weapon just got, and equips it on request.
/// </summary>
public class NewWeaponNotification : MonoBehaviour
{
    public GameEntry gameEntry;
    public UILabel nameLabel;
    private UserWeapon weapon;

    public void setWeaponInfo(UserWeapon weapon)
    {
        this.weapon = weapon;
        nameLabel.text = weapon.name;
    }

    public void OnEquip()
    {
        gameEntry.tryEquipAutomatic(weapon);
        gameObject.SetActive(false);
    }
}
