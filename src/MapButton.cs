using UnityEngine;

/// <summary>
/// A mission on the map; a click opens its info panel.
/// </summary>
public class MapButton : MonoBehaviour
{
    public int missionIndex;
    public UISprite colorChangerSprie;

    void OnClick()
    {
        FindObjectOfType<GameEntry>().OnShowMissionInfo(missionIndex);
    }
}
