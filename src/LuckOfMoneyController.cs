using UnityEngine;

/// <summary>
/// A gift of gold and cash to collect; collecting tells pushNotificationObject to refresh its top bar.
/// </summary>
public class LuckOfMoneyController : MonoBehaviour
{
    public GameObject pushNotificationObject;
    public Resource resource;
    public UILabel goldLabel;
    public UILabel cashLabel;

    public void updateData()
    {
        goldLabel.text = "+" + resource.gold;
        cashLabel.text = "+" + resource.cash;
    }

    public void OnCollect()
    {
        GameSetting.GetInstance().playerConfiguration.resource += resource;
        GameSetting.GetInstance().save();
        pushNotificationObject.SendMessage("updateTopBar");
        Destroy(gameObject);
    }
}
