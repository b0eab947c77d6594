using UnityEngine;

/// <summary>
/// The kill streak sign.
/// </summary>
public class KillStreakUIController : MonoBehaviour
{
    public UILabel label;

    public void ShowKillStreak(int num)
    {
        label.text = "x" + num;
        gameObject.SetActive(true);
    }
}
