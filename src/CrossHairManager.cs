using UnityEngine;

/// <summary>
/// The crosshair. Nothing here calls it.
/// </summary>
public class CrossHairManager : MonoBehaviour
{
}
