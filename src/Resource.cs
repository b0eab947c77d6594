using System.Xml.Serialization;

/// <summary>
/// An amount of gold and cash: what the player holds, a price or a reward.
/// </summary>
public class Resource
{
    [XmlAttribute]
    public int gold;
    [XmlAttribute]
    public int cash;

    public Resource()
    {
    }

    public Resource(int gold, int cash)
    {
        this.gold = gold;
        this.cash = cash;
    }

    public static Resource operator +(Resource a, Resource b)
    {
        return new Resource(a.gold + b.gold, a.cash + b.cash);
    }

    public static Resource operator -(Resource a, Resource b)
    {
        return new Resource(a.gold - b.gold, a.cash - b.cash);
    }

    public static Resource operator *(Resource a, int num)
    {
        return new Resource(a.gold * num, a.cash * num);
    }
}
