using UnityEngine;

/// <summary>
/// The gift pack dialog: type 0 the one-mao gift, 5 the big gift.
/// </summary>
public class GiftDialogController : MonoBehaviour
{
    private static int dialogType;
    public GameEntry curGameEntry;
    public UILabel packLabel;

    public static void SetDialogType(int type)
    {
        dialogType = type;
    }

    void OnEnable()
    {
        packLabel.text = dialogType == 5 ? "Big gift pack" : "One-mao gift pack";
    }

    public void OnBuy()
    {
        curGameEntry.OnSalesOffPayment();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
