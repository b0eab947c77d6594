using UnityEngine;

/// <summary>
/// Puts its transforms on the side the aim hand setting picks: the left for a left-hand aim.
/// </summary>
public class LeftRightUIController : MonoBehaviour
{
    public Transform[] transforms;

    public void OnUpdateData()
    {
        float side = GameSetting.GetInstance().playerConfiguration.isLeftHandAim ? -1f : 1f;
        foreach (Transform t in transforms)
        {
            Vector3 pos = t.localPosition;
            t.localPosition = new Vector3(side * System.Math.Abs(pos.x), pos.y, pos.z);
        }
    }
}
