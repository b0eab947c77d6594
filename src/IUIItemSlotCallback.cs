/// <summary>
/// What an item slot reports when the player uses its item.
/// </summary>
public interface IUIItemSlotCallback
{
    void OnUserItem(WeaponConfiguration.ShopItem item);
}
