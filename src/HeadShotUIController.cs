using UnityEngine;

/// <summary>
/// The headshot sign with the gold it gave, shown for one shot's time.
/// </summary>
public class HeadShotUIController : MonoBehaviour
{
    public float fireRate = 1f;
    public UILabel label;
    private float showTime;

    public void ShowHeadShot(int gold)
    {
        label.text = "+" + gold;
        showTime = fireRate;
        gameObject.SetActive(true);
    }

    void Update()
    {
        showTime -= Time.deltaTime;
        if (showTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
