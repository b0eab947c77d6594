using UnityEngine;

/// <summary>
/// Recommends a weapon the player doesn't own, with its price.
/// </summary>
public class CommendWeaponDialogCtrl : MonoBehaviour
{
    private static int weaponId;
    public UILabel nameLabel;
    public UILabel priceLabel;

    public static void SetWeaponId(int id)
    {
        weaponId = id;
    }

    void OnEnable()
    {
        UserWeapon weapon = GameSetting.GetInstance().weaponWithId("" + weaponId);
        nameLabel.text = weapon.name;
        priceLabel.text = weapon.resource.gold + " gold " + weapon.resource.cash + " cash";
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
