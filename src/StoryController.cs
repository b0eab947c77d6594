using System;
using UnityEngine;

/// <summary>
/// Runs LevelController.nextMission: sets the HUD up for its type, counts down a timed mission and
/// saves the result when it is over.
/// </summary>
public class StoryController : MonoBehaviour
{
    public SnipUIManager snipUIManager;
    public bool isOver;
    public StaticMissionContent.Mission mission;
    private float timeLeft;
    // The clock waits while the new zombie types are shown.
    private bool isWaiting;

    void Start()
    {
        mission = LevelController.nextMission;
        timeLeft = mission.time;
        SFSM_Sniper_Zombie.StoryType type = (SFSM_Sniper_Zombie.StoryType)Enum.Parse(typeof(SFSM_Sniper_Zombie.StoryType), mission.type, true);
        SFSM_Sniper_Zombie.StoryEnemyType enemyType = (SFSM_Sniper_Zombie.StoryEnemyType)Enum.Parse(typeof(SFSM_Sniper_Zombie.StoryEnemyType), mission.enemy, true);
        snipUIManager.setStoryType(type, enemyType);
        if (mission.zombies != null && mission.zombies.Length > 0)
        {
            isWaiting = true;
            snipUIManager.ShowNewZombieTypeController(mission.zombies);
        }
    }

    void Update()
    {
        if (mission.time > 0 && !isOver && !isWaiting)
        {
            timeLeft -= Time.deltaTime;
            snipUIManager.OnUpdateTime(timeLeft);
            // When the clock runs out a protect mission is won and any other is lost.
            if (timeLeft <= 0)
            {
                finishMission(mission.type == "protect");
            }
        }
    }

    public void continueMission()
    {
        isWaiting = false;
    }

    private void finishMission(bool success)
    {
        isOver = true;
        GameSetting setting = GameSetting.GetInstance();
        if (success)
        {
            int index = Array.IndexOf(setting.staticMissionContent.missions, mission);
            if (index >= 0 && index < setting.playerConfiguration.missionPrecess.Length)
            {
                setting.playerConfiguration.missionPrecess[index] = true;
            }
            setting.completeMissionThisSession++;
            // Every fifth mission of the session owes the special-off popup, once.
            if (setting.completeMissionThisSession % 5 == 0 && setting.completecntbyMpFive == 0)
            {
                setting.completecntbyMpFive = 1;
            }
            setting.dailyTaskController.onMissionComplete();
            setting.save();
            snipUIManager.ShowSuccessSignObject();
        }
        else
        {
            setting.failTimes++;
            setting.save();
            snipUIManager.ShowFailedSignObject();
        }
    }
}
