using UnityEngine;

/// <summary>
/// The map tutorial's event mask, which guides the player's taps.
/// </summary>
public class PlayerTutorialsController : MonoBehaviour
{
    public GameObject eventMask;

    public void enableEventMask()
    {
        eventMask.SetActive(true);
    }
}
