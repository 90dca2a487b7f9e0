/*
 * Admin panel that looks up one user by numeric id and shows their profile, recent transactions
 * and IAP records, and can add coins to that user. Each request sends raw SQL text through
 * SmartFoxConnection, "RequestDB" for reads and "UpdateDB" for writes, tagged with a TypeRequest
 * string that names the reply. ShowInfoUser fills the profile from a reply object, then reads the
 * id back from the search field and fires the transaction and IAP queries. ShowTransaction and
 * ShowIAPUser rebuild their row lists from the returned arrays. The search field and the shown id
 * label carry the current user between these steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class WatchInfoUser : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static WatchInfoUser instance;
    //Infor user
    [Header("InforUser")]
    public Image imageUser;
    public Text textNameUser;
    public Text textMoneyUser;
    public Text textIdUser;
    public Text textMoneyCard;
    public Text textMoneyIAP;
    public Text textMoneyGetCard;
    [Header("Search user")]
    public InputField inputIDUser;
    public GameObject panelWatchInforUser; //panel tra thông tin
    [Header("Prefab")]
    public GameObject pfTran;//transaction
    [Header("Prefab")]
    public GameObject pfIAP;//IAP
    public Transform trParenTransaction;//parent transaction
    public Transform trParentIAP;//parent IAP
    //Add money User
    [Header("Add money user")]
    public InputField inputMoney;

    private void Start()
    {
        instance = this;
    }
    //Lây thông tin user cơ bản
    public void GetInfoUser(int _idUser)
    {
        // Writing the id into the search field matters: ShowInfoUser later parses this text to
        // request the transaction and IAP lists, so it must still hold the id when the reply
        // arrives.
        inputIDUser.text = _idUser.ToString();
        panelWatchInforUser.SetActive(true);
        ISFSObject _dataOut = new SFSObject();
        // The id is joined into the SQL text, and the TypeRequest value labels the reply so it can
        // be matched to this query.
        _dataOut.PutUtfString("sql", "SELECT * FROM `user` WHERE id_user = " + _idUser);
        _dataOut.PutUtfString("TypeRequest", "InfoUserRequest");
        SmartFoxConnection.SendReadyMsg("RequestDB", _dataOut);
    }
    //nut tim kiem user
    public void OnClickSearchInforUser()
    {
        // TryParse leaves _idUser at 0 for empty or non-numeric text, so "abc" sends a query for
        // id_user = 0.
        int.TryParse(inputIDUser.text, out int _idUser);
        GetInfoUser(_idUser);
        // xoa parentTrans
        foreach (Transform childTran in trParenTransaction)
        {
            Destroy(childTran.gameObject);
        }
        //Xoa parentIAP
        foreach (Transform childTran in trParentIAP)
        {
            Destroy(childTran.gameObject);
        }
    }
    //Lấy thông tin day của nguoi chơi
    public void GetInfoTransaction(int _idUser)
    {
        // xoa parentTrans
        foreach (Transform childTran in trParenTransaction)
        {
            Destroy(childTran.gameObject);
        }
        //request transition user
        ISFSObject _dataOut = new SFSObject();
        // Newest first, capped at 100 rows.
        _dataOut.PutUtfString("sql", "SELECT * FROM `transation` WHERE id_user = " + _idUser +" ORDER BY date_transaction DESC  limit 100");
        _dataOut.PutUtfString("TypeRequest", "GetTransactionUserRequest");
        SmartFoxConnection.SendReadyMsg("RequestDB", _dataOut);
    }
    //Lay thong tin IAP cua user hoan 
    public void GetInfoIAPUser(int _idUser)
    {
        // xoa parentIAP
        foreach (Transform childTran in trParentIAP)
        {
            Destroy(childTran.gameObject);
        }
        //request IAP user
        ISFSObject _dataOut = new SFSObject();
        // Ordered by creation time, newest first, at most 100 rows.
        _dataOut.PutUtfString("sql", "SELECT * FROM `iap_request` WHERE id_user = "+ _idUser + " ORDER BY time_create DESC  limit 100");
        _dataOut.PutUtfString("TypeRequest", "GetIAPUserRequest");
        SmartFoxConnection.SendReadyMsg("RequestDB", _dataOut);
    }
    //Show data
    public void ShowInfoUser(ISFSObject _data)
    {
        textNameUser.text = _data.GetUtfString("name_user");
        // Money columns are read as long and shown through Utility.ConvertMoneyFormat.
        textMoneyUser.text = Utility.ConvertMoneyFormat(_data.GetLong("money_user"));
        textIdUser.text = _data.GetInt("id_user").ToString();
        textMoneyCard.text= Utility.ConvertMoneyFormat(_data.GetLong("money_put_card"));
        textMoneyIAP.text = Utility.ConvertMoneyFormat(_data.GetLong("money_iap"));
        textMoneyGetCard.text = Utility.ConvertMoneyFormat(_data.GetLong("money_get_card"));
        // The avatar loads asynchronously. A null result keeps the current sprite, so the previous
        // user's picture can remain.
        StartCoroutine(Utility.IELoadSprite(_data.GetUtfString("url_avatar"), (Sprite result) =>
        {
            if (result != null)
            {
                imageUser.sprite = result;
            }
        }));
        // int.Parse throws on text that isn't a whole number, in which case the transaction and
        // IAP requests are not sent.
        int _idUser = int.Parse(inputIDUser.text);
        GetInfoTransaction(_idUser);
        GetInfoIAPUser(_idUser);
    }
    //show transition
    public void ShowTransaction(ISFSArray _data)
    {
        // xoa parentTrans
        foreach (Transform childTran in trParenTransaction)
        {
            Destroy(childTran.gameObject);
        }
        //ShowData
        foreach(SFSObject item in _data)
        {
            
            // Each row is a copy of the prefab, and its child Text objects are found by name. A
            // missing child name makes Find return null and the GetComponent call throw.
            GameObject _info = Instantiate(pfTran);
            _info.transform.Find("TextIDTransaction").GetComponent<Text>().text = item.GetInt("id_transaction").ToString();
            _info.transform.Find("TextDescription").GetComponent<Text>().text = item.GetUtfString("description");
            _info.transform.Find("TextTimeTransaction").GetComponent<Text>().text = Utility.ConvertStringTimeJavaToCShare(item.GetLong("date_transaction"));
            _info.transform.Find("MoneyOld").GetComponent<Text>().text = Utility.ConvertMoneyFormat(item.GetLong("money_old"));
            _info.transform.Find("TextMoneyNew").GetComponent<Text>().text = Utility.ConvertMoneyFormat(item.GetLong("money_new"));
            _info.transform.SetParent(trParenTransaction.transform);
            _info.SetActive(true);
            // SetParent with one argument keeps the world transform, so scale is reset to 1 and z
            // set to 0 to keep the row in the parent's plane at normal size.
            _info.transform.localScale = new Vector3(1, 1, 1);
            _info.transform.position = new Vector3(_info.transform.position.x, _info.transform.position.y, 0);
        }
    }
    //show IAP user
    public void ShowIAPUser(ISFSArray _data)
    {
        // xoa parentIAP
        foreach (Transform childTran in trParentIAP)
        {
            Destroy(childTran.gameObject);
        }
        //ShowData
        foreach (SFSObject item in _data)
        {
            // Same row-building steps as ShowTransaction, using the IAP prefab and its named child
            // texts.
            GameObject _info = Instantiate(pfIAP);
            _info.transform.Find("id_product_iap").GetComponent<Text>().text = item.GetUtfString("id_product_iap");
            _info.transform.Find("time_create").GetComponent<Text>().text = Utility.ConvertStringTimeJavaToCShare(item.GetLong("time_create"));
            _info.transform.Find("time_success").GetComponent<Text>().text = Utility.ConvertStringTimeJavaToCShare(item.GetLong("time_success"));
            _info.transform.Find("state_iap").GetComponent<Text>().text = item.GetInt("state_iap").ToString();
            _info.transform.Find("id_transaction").GetComponent<Text>().text = item.GetUtfString("id_transaction");
            _info.transform.Find("data").GetComponent<Text>().text = item.GetUtfString("data");
            _info.transform.SetParent(trParentIAP.transform);
            _info.SetActive(true);
            _info.transform.localScale = new Vector3(1, 1, 1);
            _info.transform.position = new Vector3(_info.transform.position.x, _info.transform.position.y, 0);
        }
    }
    //them tien cho user
    public void AddMoneyUserCheck()
    {
        // Reads the id shown by the last profile reply, not the search field. An empty label makes
        // int.Parse throw. Id 0 stops here without sending anything.
        int _idUser = int.Parse(textIdUser.text);
        if (_idUser == 0)
        {
            return;
        }
        // The amount is added in SQL, so a negative value lowers the balance, e.g. -500 gives
        // money_user + -500.
        int _money = int.Parse(inputMoney.text);
        // The UPDATE is built and sent only inside the confirm callback, so cancelling the dialog
        // sends nothing.
        AlertDialog.Instance.ShowAlerDialog("Cộng tiền", "Cộng cho id = " + textIdUser.text +" "+ Utility.ConvertMoneyFormat(_money) + " Coin ", () =>
        {
            ISFSObject _dataOut = new SFSObject();
            _dataOut.PutUtfString("sql", "UPDATE user SET money_user = money_user + " + _money + " WHERE `user`.`id_user` = " + _idUser);
            Debug.Log("UPDATE user SET money_user = money_user + " + _money + " WHERE `user`.`id_user` = " + _idUser);
            _dataOut.PutUtfString("TypeRequest", "AddMoneyUser");
            SmartFoxConnection.SendReadyMsg("UpdateDB", _dataOut);
        });
    }
    //cộng tiền cho user thành công
    public void AddMoneyComple()
    {
        AlertDialog.Instance.ShowAlerDialog("Cộng tiền", "Cộng tiền thành công");
        // Re-runs the search so the balance and lists are fetched again. The search uses the id
        // currently in the search field.
        OnClickSearchInforUser();
    }
}
