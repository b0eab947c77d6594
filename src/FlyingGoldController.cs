using UnityEngine;

/// <summary>
/// A short toast of gold or cash spent, gone after its duration.
/// </summary>
public class FlyingGoldController : MonoBehaviour
{
    public UISprite sprite;
    public UILabel label;
    private float showTime;

    public void startNegativeAnim(int amount, float duration)
    {
        label.text = "-" + amount;
        showTime = duration;
    }

    void Update()
    {
        showTime -= Time.deltaTime;
        if (showTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
