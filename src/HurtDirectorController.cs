using UnityEngine;

/// <summary>
/// The arrow that points where the hurt came from.
/// </summary>
public class HurtDirectorController : MonoBehaviour
{
    public Transform arrow;

    public void GotHurt(float angle)
    {
        arrow.localRotation = Quaternion.Euler(0f, 0f, angle);
        arrow.gameObject.SetActive(true);
    }
}
