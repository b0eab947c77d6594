using UnityEngine;

/// <summary>
/// The red fade shown when the player is hurt; it fades out over a second while enabled.
/// </summary>
public class HurtFadeController : MonoBehaviour
{
    public UISprite fade;

    public void startHurt(int hp)
    {
        fade.alpha = 1f;
        fade.gameObject.SetActive(true);
    }

    void Update()
    {
        if (fade.gameObject.activeSelf)
        {
            fade.alpha -= Time.deltaTime;
            if (fade.alpha <= 0)
            {
                fade.gameObject.SetActive(false);
            }
        }
    }
}
