using System;
using UnityEngine;

/// <summary>
/// The online reward's countdown. Its end is kept in PlayerPrefs.
/// </summary>
public static class CountdownTimer
{
    private const string END_KEY = "online_reward_end";
    public const int DURATION = 600;

    /// <summary>
    /// True when the countdown has run out or never started.
    /// </summary>
    public static bool IsEnd()
    {
        return timeLeft() <= 0;
    }

    public static double timeLeft()
    {
        string end = PlayerPrefs.GetString(END_KEY, "");
        if (end.Length == 0)
        {
            return 0;
        }
        return (new DateTime(long.Parse(end)) - DateTime.Now).TotalSeconds;
    }

    public static void restart()
    {
        PlayerPrefs.SetString(END_KEY, DateTime.Now.AddSeconds(DURATION).Ticks.ToString());
    }
}
