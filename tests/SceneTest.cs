/*
 * Base class for the scene tests. Its constructor points persistent data at a temp folder, resets
 * the GameSetting singleton, session counters and clocks, and routes console output into log.
 * Static helpers read the singleton, look up objects by name, and use Host to run commands or load
 * scenes.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from a fresh player and session, with the log captured.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// Gets all Console output from the constructor onward, so tests can search it for logged
    /// calls.
    /// </summary>
    protected StringWriter log = new StringWriter();

    protected SceneTest()
    {
        // CreateDirectory also returns a folder that already exists, so every test shares one temp
        // folder.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sniper-tests")).FullName;
        GameSetting setting = GameSetting.GetInstance();
        setting.reset();
        setting.refreshGameSetting();
        setting.failTimes = 0;
        setting.completeMissionThisSession = 0;
        setting.completecntbyMpFive = 0;
        // One chained assignment sets both the first load time and the current real time to 0.
        GameSetting.firstLoadTime = Time.realtimeSinceStartup = 0;
        Time.timeScale = 1;
        LevelController.GetInstance().transmitObject = null;
        Console.SetOut(log);
    }

    protected static GameSetting setting
    {
        get { return GameSetting.GetInstance(); }
    }

    protected static PlayerConfiguration player
    {
        get { return GameSetting.GetInstance().playerConfiguration; }
    }

    protected static bool shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string label(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    protected static string run(params string[] commands)
    {
        // Only the screen from the last command is returned, and null if no commands are given.
        string screen = null;
        foreach (string command in commands)
        {
            screen = Host.Run(command);
        }
        return screen;
    }

    protected static GameEntry map(int tutorialsState)
    {
        // The tutorial state is set before the panel loads, so the panel is built with it.
        player.tutorialsState = tutorialsState;
        return (GameEntry)Host.Load("GamePanel");
    }

    protected static SnipUIManager mission(int index)
    {
        // Picks the mission first, then loads the scene named by its scen field.
        LevelController.nextMission = setting.staticMissionContent.missions[index];
        return (SnipUIManager)Host.Load(LevelController.nextMission.scen);
    }
}
