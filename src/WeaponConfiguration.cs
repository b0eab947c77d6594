/*
 * Mirrors the catalogue XML. Each item kind is an empty ShopItem subclass kept in its own field,
 * so the code picks an item by field rather than by searching ids. The weapons reuse ShopItem
 * through UserWeapon.
 */
using System.Xml.Serialization;

/// <summary>
/// The shop's catalogue, read from Resources/WeaponConfiguration.xml: the items the HUD uses and the
/// weapons.
/// </summary>
public class WeaponConfiguration
{
    public class ShopItem
    {
        /// <summary>
        /// The id is the key for the pack count and the sprite name in SnipUIItemSlot.
        /// </summary>
        [XmlAttribute]
        public string id;
        // The price.
        public Resource resource;
    }

    public class HeadLargen : ShopItem
    {
    }

    public class HealthRecover : ShopItem
    {
    }

    public class TimeFreeze : ShopItem
    {
    }

    public class ZombieAttractTarget : ShopItem
    {
    }

    public class NormalGrenade : ShopItem
    {
    }

    public class HighGrenade : ShopItem
    {
    }

    public class BurnGrenade : ShopItem
    {
    }

    public NormalGrenade normalGrenade;
    public HighGrenade highGrenade;
    public BurnGrenade burnGrenade;
    public HeadLargen headLargen;
    public HealthRecover healthRecover;
    public TimeFreeze timeFreeze;
    public ZombieAttractTarget zombieAttractTarget;

    public UserWeapon[] weapons;
}
