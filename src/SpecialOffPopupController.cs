/*
 * Shows a fixed pack label. Buy hands the purchase to gameEntry.OnSalesOffPayment and leaves the
 * popup open, while Close destroys it.
 */
using UnityEngine;

/// <summary>
/// The special-off pack popup.
/// </summary>
public class SpecialOffPopupController : MonoBehaviour
{
    public GameEntry gameEntry;
    public UILabel packLabel;

    public void updateData()
    {
        packLabel.text = "Special off pack";
    }

    public void OnBuy()
    {
        gameEntry.OnSalesOffPayment();
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
