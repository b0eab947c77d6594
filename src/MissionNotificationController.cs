using UnityEngine;

/// <summary>
/// Shows the mission's words to the player.
/// </summary>
public class MissionNotificationController : MonoBehaviour
{
    public UILabel label;

    public void ShowNotification(string[] words)
    {
        label.text = string.Join(" ", words);
        gameObject.SetActive(true);
    }
}
