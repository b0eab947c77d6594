// Stand-in for NGUI, the engine's UI kit, which can't be had here. It holds only the widgets, button,
// camera and tween members this project calls, as plain fields: nothing is drawn and no tween
// animates.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

public class UISprite : UIWidget
{
    public string spriteName = "";

    /// <summary>
    /// Sizes the sprite to its art, which is not drawn here.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIRoot : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    /// <summary>
    /// Puts the active children one a row, cellHeight apart.
    /// </summary>
    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(0f, -cellHeight * row++, child.localPosition.z);
            }
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName);
    }
}

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
}

public class TweenRotation : UITweener
{
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
}

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static void PlaySound(AudioClip clip)
    {
        if (clip != null && soundVolume > 0.01f)
        {
            Debug.Log("play " + clip.name);
        }
    }
}
