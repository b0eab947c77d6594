using UnityEngine;

/// <summary>
/// The bite marks shown when a dog bites the player.
/// </summary>
public class DogBitController : MonoBehaviour
{
    public void ShowBit()
    {
        gameObject.SetActive(true);
    }
}
