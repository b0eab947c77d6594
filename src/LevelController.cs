using UnityEngine;

/// <summary>
/// Loads the levels, and carries the next mission and one object from a scene to the next.
/// </summary>
public class LevelController
{
    private static LevelController instance;
    public static StaticMissionContent.Mission nextMission;
    public object transmitObject;
    private string lastLevel;

    public static LevelController GetInstance()
    {
        if (instance == null)
        {
            instance = new LevelController();
        }
        return instance;
    }

    public void loadLevel(string name)
    {
        lastLevel = Application.loadedLevelName;
        Application.LoadLevel(name);
    }

    public void loadLevelAsync(string name)
    {
        lastLevel = Application.loadedLevelName;
        Application.LoadLevelAsync(name);
    }

    public void loadLevelWithLoadingScen(string name)
    {
        loadLevelAsync(name);
    }

    public void loadLevelWithClearAndLoadingScen(string name)
    {
        transmitObject = null;
        loadLevelWithLoadingScen(name);
    }

    /// <summary>
    /// Loads the level before this one; the first level loads itself again.
    /// </summary>
    public void backLastLevel()
    {
        loadLevel(lastLevel != null ? lastLevel : Application.loadedLevelName);
    }
}
