using UnityEngine;

/// <summary>
/// The endless sniper popup: the endless mission, and a button that starts it.
/// </summary>
public class EndlessSniperMissionViewController : MonoBehaviour
{
    public GameEntry gameEntry;
    public UILabel missionLabel;

    public void updateData()
    {
        StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.endlessMission;
        missionLabel.text = "Endless " + mission.type + " difficulty " + mission.difficulty;
    }

    public void OnStart()
    {
        LevelController.nextMission = GameSetting.GetInstance().staticMissionContent.endlessMission;
        LevelController.GetInstance().loadLevelWithLoadingScen(LevelController.nextMission.scen);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
