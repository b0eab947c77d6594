using UnityEngine;

/// <summary>
/// A mission on the debug panel; a click starts it at once.
/// </summary>
public class DebugMapButton : MonoBehaviour
{
    public int missionIndex;

    void OnClick()
    {
        FindObjectOfType<GameEntry>().OnStartStory(missionIndex);
    }
}
