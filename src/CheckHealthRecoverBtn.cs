using UnityEngine;

/// <summary>
/// Keeps the health recover slot's collider on only while the player's health isn't full.
/// </summary>
public class CheckHealthRecoverBtn : MonoBehaviour
{
    public IPlayerState iPlayerState;

    void Update()
    {
        GetComponent<Collider>().enabled = !iPlayerState.isFullHealth();
    }
}
