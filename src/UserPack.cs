using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The items the player holds, with how many of each.
/// </summary>
public class UserPack
{
    public class PackItem
    {
        [XmlAttribute]
        public string id;
        [XmlAttribute]
        public int num;
    }

    public List<PackItem> items = new List<PackItem>();
}
