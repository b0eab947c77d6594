using System.Xml.Serialization;

/// <summary>
/// The missions, read from Resources/StaticMissionContent.xml: 0 to 99 the story (0 and 1 the
/// tutorial), 100 to 144 the pool the map draws from once the story is done.
/// </summary>
public class StaticMissionContent
{
    public class Mission
    {
        // killAll, protect, boss or timeLimit.
        [XmlAttribute]
        public string type;
        // 1 to 5.
        [XmlAttribute]
        public int difficulty;
        // The scene the mission is played in.
        [XmlAttribute]
        public string scen;
        // Seconds on the clock, 0 for none.
        [XmlAttribute]
        public int time;
        // zombie or soldier.
        [XmlAttribute]
        public string enemy;
        // The zombie types this mission brings for the first time.
        [XmlAttribute]
        public string[] zombies;
    }

    public Mission[] missions;
    public Mission endlessMission;
}
