using UnityEngine;

/// <summary>
/// The map's top bar: the player's gold and cash, and the loading sign shown while a level loads.
/// </summary>
public class TopBarLogic : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel cashLabel;
    public GameObject loadingObject;

    void Start()
    {
        updateUserInfo();
    }

    public void showLoading()
    {
        loadingObject.SetActive(true);
    }

    public void updateUserInfo()
    {
        Resource resource = GameSetting.GetInstance().playerConfiguration.resource;
        goldLabel.text = resource.gold.ToString();
        cashLabel.text = resource.cash.ToString();
    }
}
