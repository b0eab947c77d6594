using System.Xml.Serialization;

/// <summary>
/// A weapon of the catalogue, and the player's copy of it with its reserve ammo.
/// </summary>
public class UserWeapon : WeaponConfiguration.ShopItem
{
    // The weapon's name is its sprite name too.
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public bool isMelee;
    [XmlAttribute]
    public int clipSize;
    // Rounds in reserve, outside the clip.
    [XmlAttribute]
    public int ammo;
    [XmlAttribute]
    public int ammoPerBuy;
    public Resource ammoResource;
    [XmlAttribute]
    public bool owned;
    [XmlAttribute]
    public bool isNew;

    public bool hasWeapon()
    {
        return owned;
    }

    /// <summary>
    /// The price of one ammo purchase, which adds ammoPerBuy rounds.
    /// </summary>
    public Resource buyAmmoResource()
    {
        return ammoResource;
    }
}
