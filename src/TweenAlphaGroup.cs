using UnityEngine;

/// <summary>
/// Sets the alpha of every widget under its object. Begin fades them to a value; added bare, it
/// blinks them every duration.
/// </summary>
public class TweenAlphaGroup : MonoBehaviour
{
    public float duration = 0.5f;
    public bool blink = true;
    private float time;

    public static TweenAlphaGroup Begin(GameObject go, float duration, float alpha)
    {
        TweenAlphaGroup tween = go.GetComponent<TweenAlphaGroup>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlphaGroup>();
        }
        tween.duration = duration;
        tween.blink = false;
        tween.setAlpha(alpha);
        return tween;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (blink && time >= duration)
        {
            time = 0;
            UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
            setAlpha(widgets.Length > 0 && widgets[0].alpha > 0 ? 0f : 1f);
        }
    }

    private void setAlpha(float alpha)
    {
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>())
        {
            widget.alpha = alpha;
        }
    }
}
