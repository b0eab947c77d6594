/*
 * Shows either the time left on CountdownTimer or, once it has ended, a ready reward of
 * REWARD_GOLD gold. Collecting a ready reward adds the gold, restarts the timer and saves. It then
 * refreshes the top bar, the game entry and this popup, so the popup redraws from the restarted
 * timer.
 */
using UnityEngine;

/// <summary>
/// The online reward popup: the time left, and once the countdown ends a reward to collect.
/// </summary>
public class OnlineRewardsViewController : MonoBehaviour
{
    private const int REWARD_GOLD = 100;
    public TopBarLogic topBarLogic;
    public GameEntry gameEntry;
    public UILabel timeLabel;

    public void updateData()
    {
        if (CountdownTimer.IsEnd())
        {
            timeLabel.text = "Reward ready: " + REWARD_GOLD + " gold";
        }
        else
        {
            int left = (int)CountdownTimer.timeLeft();
            // Minutes, then seconds padded to two digits: 125 seconds left shows 2:05.
            timeLabel.text = left / 60 + ":" + (left % 60).ToString("00");
        }
    }

    public void OnCollect()
    {
        if (CountdownTimer.IsEnd())
        {
            GameSetting.GetInstance().playerConfiguration.resource.gold += REWARD_GOLD;
            CountdownTimer.restart();
            GameSetting.GetInstance().save();
            topBarLogic.updateUserInfo();
            gameEntry.updateData();
            updateData();
        }
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
