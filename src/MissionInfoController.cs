using UnityEngine;

/// <summary>
/// The mission info panel: the mission's type and difficulty, and a button that starts it.
/// </summary>
public class MissionInfoController : MonoBehaviour
{
    public StaticMissionContent.Mission mission;
    public GameEntry curGameEntry;
    public UILabel typeLabel;
    public UILabel difficultyLabel;

    public void UpdateUI()
    {
        typeLabel.text = mission.type;
        difficultyLabel.text = "difficulty " + mission.difficulty;
    }

    // GameEntry.OnShowMissionInfo set nextMission to this panel's mission.
    public void OnStart()
    {
        LevelController.GetInstance().loadLevelWithLoadingScen(LevelController.nextMission.scen);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
