/*
 * Pays the order that CreateIAP returns through the store: an unpaid purchase only alerts; a paid
 * one sends SendIAPSuccess with the order id and the store's receipt, and the server credits it.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    void Awake()
    {
        instance = this;
    }

    public void SendIAPSuccess(SFSObject detail)
    {
        string idTransaction = detail.GetUtfString("id_transaction");
        Store.Buy(detail.GetUtfString("id_product_iap"), (paid, receipt) =>
        {
            if (!paid)
            {
                AlertDialog.Instance.ShowAlerDialog("Thanh toán", "Giao dịch chưa được thanh toán");
                return;
            }
            SFSObject obj = new SFSObject();
            obj.PutUtfString("id_transaction", idTransaction);
            obj.PutUtfString("data", receipt);
            SmartFoxConnection.SendReadyMsg("SendIAPSuccess", obj);
        });
    }
}
