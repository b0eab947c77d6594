using UnityEngine;

/// <summary>
/// The daily tasks popup: each task's progress, and a button that takes the finished tasks' rewards.
/// </summary>
public class DailyTaskViewController : MonoBehaviour
{
    public GameEntry gameEntry;
    public UILabel[] taskLabels;

    public void updateData()
    {
        DailyTaskController controller = GameSetting.GetInstance().dailyTaskController;
        for (int i = 0; i < taskLabels.Length && i < controller.tasks.Length; ++i)
        {
            int goal = DailyTaskController.goals[i];
            string state = controller.tasks[i].collected ? "collected" : "+" + DailyTaskController.rewards[i] + " gold";
            taskLabels[i].text = "Finish " + goal + ": " + System.Math.Min(controller.tasks[i].progress, goal) + "/" + goal + " " + state;
        }
    }

    public void OnCollect()
    {
        GameSetting.GetInstance().dailyTaskController.collect();
        GameSetting.GetInstance().save();
        updateData();
        gameEntry.updateData();
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
