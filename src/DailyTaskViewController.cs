/*
 * Shows each daily task's progress in one label, and collects the finished tasks' rewards, saves,
 * and refreshes both this popup and the main screen.
 */
using UnityEngine;

/// <summary>
/// The daily tasks popup: each task's progress, and a button that takes the finished tasks' rewards.
/// </summary>
public class DailyTaskViewController : MonoBehaviour
{
    public GameEntry gameEntry;
    public UILabel tasksLabel;

    public void updateData()
    {
        DailyTaskController controller = GameSetting.GetInstance().dailyTaskController;
        string text = "";
        for (int i = 0; i < controller.tasks.Length; ++i)
        {
            int goal = DailyTaskController.goals[i];
            string state = controller.tasks[i].collected ? "collected" : "+" + DailyTaskController.rewards[i] + " gold";
            // Progress is capped at the goal. For example, progress 7 against a goal of 5 shows
            // 5/5.
            text += (i > 0 ? " | " : "") + "finish " + goal + ": " + System.Math.Min(controller.tasks[i].progress, goal) + "/" + goal + " " + state;
        }
        tasksLabel.text = text;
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
