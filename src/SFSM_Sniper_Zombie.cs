/// <summary>
/// The kinds of mission and enemy a story is played with.
/// </summary>
public class SFSM_Sniper_Zombie
{
    public enum StoryType
    {
        KillAll,
        Protect,
        Boss,
        TimeLimit
    }

    public enum StoryEnemyType
    {
        Zombie,
        Soldier
    }
}
