using UnityEngine;

/// <summary>
/// Shows the zombie types a mission brings for the first time.
/// </summary>
public class NewZombieTypeController : MonoBehaviour
{
    public SnipUIManager snipUIManager;
    public UILabel label;

    public void setZombies(string[] names)
    {
        label.text = "New: " + string.Join(", ", names);
    }

    public void OnClose()
    {
        snipUIManager.hideNewZombieTypeController();
    }
}
