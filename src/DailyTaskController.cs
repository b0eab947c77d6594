/*
 * Keeps today's three tasks in the player's save, indexed in step with goals and rewards. The
 * constructor makes fresh tasks when the save has none, each finished mission raises every task's
 * progress, collect pays the finished tasks not yet collected, and reset starts them over.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Today's tasks: finish 1, 3 and 5 missions, each for a gold reward. Their state is kept in the
/// player's save.
/// </summary>
public class DailyTaskController
{
    public class DailyTask
    {
        [XmlAttribute]
        public int progress;
        [XmlAttribute]
        public bool collected;
    }

    /// <summary>
    /// reset sizes tasks from goals, so all three arrays share one length.
    /// </summary>
    public static readonly int[] goals = { 1, 3, 5 };
    public static readonly int[] rewards = { 50, 150, 300 };

    private PlayerConfiguration playerConfiguration;

    public DailyTaskController(PlayerConfiguration playerConfiguration)
    {
        this.playerConfiguration = playerConfiguration;
        if (playerConfiguration.dailyTasks == null)
        {
            reset();
        }
    }

    public DailyTask[] tasks
    {
        get { return playerConfiguration.dailyTasks; }
    }

    public bool isFinished(int index)
    {
        // Progress keeps counting past the goal: after 4 missions, tasks 0 and 1 are finished but
        // task 2 is not.
        return tasks[index].progress >= goals[index];
    }

    public bool isAllCollect()
    {
        return Array.TrueForAll(tasks, t => t.collected);
    }

    public bool hasCompletedMissionButNotGetReward()
    {
        for (int i = 0; i < tasks.Length; ++i)
        {
            if (isFinished(i) && !tasks[i].collected)
            {
                return true;
            }
        }
        return false;
    }

    public void onMissionComplete()
    {
        foreach (DailyTask task in tasks)
        {
            task.progress++;
        }
    }

    /// <summary>
    /// Adds the rewards of the finished tasks not yet collected to the player's gold.
    /// </summary>
    public void collect()
    {
        for (int i = 0; i < tasks.Length; ++i)
        {
            if (isFinished(i) && !tasks[i].collected)
            {
                tasks[i].collected = true;
                // After 3 missions with nothing collected, this adds 50 + 150 = 200 gold; the
                // collected flag stops a second payout.
                playerConfiguration.resource.gold += rewards[i];
            }
        }
    }

    public void reset()
    {
        playerConfiguration.dailyTasks = Array.ConvertAll(goals, g => new DailyTask());
    }
}
