using UnityEngine;

/// <summary>
/// The claw marks shown on the side the player was clawed from.
/// </summary>
public class ClawController : MonoBehaviour
{
    public GameObject leftClaw;
    public GameObject rightClaw;

    public void ShowClaw(bool isLeft)
    {
        (isLeft ? leftClaw : rightClaw).SetActive(true);
    }
}
