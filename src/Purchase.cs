/*
 * The shop panel. A product button (OnClickBuyIAP with the product id) orders it from the server
 * with CreateIAP, whose reply IAPManager pays through the store; the card top-up form sends the
 * card's type, serial and number with SFSResponse.SendChargingCard.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Purchase : MonoBehaviour
{
    public static Purchase Instance;
    public GameObject panelPurchase;
    [Header("Card")]
    public InputField inputTypeCard, inputSeriCard, inputNumberCard;

    void Awake()
    {
        Instance = this;
    }

    public void Open()
    {
        panelPurchase.SetActive(true);
    }

    public void OnClickClose()
    {
        panelPurchase.SetActive(false);
    }

    public void OnClickBuyIAP(string idProduct)
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("IdUser", Global.userLogin.IdUser);
        obj.PutUtfString("id_product_iap", idProduct);
        SmartFoxConnection.SendReadyMsg("CreateIAP", obj);
    }

    public void OnClickChargingCard()
    {
        if (inputTypeCard.text.Equals(string.Empty) || inputSeriCard.text.Equals(string.Empty) || inputNumberCard.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Vui lòng nhập đầy đủ thông tin thẻ");
            return;
        }
        SFSResponse.SendChargingCard(inputTypeCard.text, inputSeriCard.text, inputNumberCard.text);
    }
}
