using UnityEngine;

/// <summary>
/// An item slot of the HUD: the item's sprite and how many the pack holds. A click uses one.
/// </summary>
public class SnipUIItemSlot : MonoBehaviour
{
    public WeaponConfiguration.ShopItem item;
    public IUIItemSlotCallback iUIItemSlotCallback;
    public UISprite sprite;
    public UILabel numLabel;

    public void updateData()
    {
        sprite.spriteName = item == null ? "" : item.id;
        numLabel.text = item == null ? "" : GameSetting.GetInstance().getPackItemNum(item.id).ToString();
    }

    void OnClick()
    {
        if (item != null && GameSetting.GetInstance().getPackItemNum(item.id) >= 1)
        {
            iUIItemSlotCallback.OnUserItem(item);
        }
    }
}
