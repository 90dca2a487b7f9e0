/*
 * Runs an admin panel by sending SmartFox extension requests and filling Unity UI from the
 * replies. Start registers a single EXTENSION_RESPONSE handler. It switches on the reply's cmd,
 * and for RequestDB and UpdateDB also on TypeRequest, then hands the payload to this class's
 * loaders or to the user-info and event panels. The config tab sends boss odds, VIP ids and
 * feature toggles out and reads them back using the shared key constants, so outgoing and incoming
 * field names must match. Reward review stores the opened request in itemSellect, which every
 * accept or refuse path reads when building AdminAcceptReward.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using Sfs2X;
using System;
public class ToolAdminController : MonoBehaviour
{
    public Dropdown dropboxSellectAdmin;
    /// <summary>
    /// Holds one panel per dropdown option, shown by index in OnSellectDropdown, so the list order
    /// must match the option order.
    /// </summary>
    public List<GameObject> panelToolAdmin;
    public ItemReward prefabReward;
    public Transform tfParentReward;// tab view reward
    /// <summary>
    /// Decides in Start whether the whole tool object stays active.
    /// </summary>
    public bool isAdmin;
    public GameObject panelAdmin;
    public Toggle toggleAutoReward;
    public static ToolAdminController instance;
    public const string CMD_LOAD_DATA_CONFIG = "CmdLoadDataConfig";
    public const string CMD_ADD_USER_VIP = "CmdAddUserVIP";
    public const string CMD_REMOVE_USER_VIP = "CmdRemoveUserVIP";
    /// <summary>
    /// These key strings are used both to read the config reply and to send ReloadInforGame, so
    /// renaming one breaks both directions.
    /// </summary>
    public const string KeyPerEatBoss = "KeyPerEatBoss";
    public const string KeyPerNoPushMoneyEatBoss = "KeyPerNoPushMoneyEatBoss";
    public const string KeyPerVIPEatBoss = "KeyPerVIPEatBoss";
    public const string KeyListUserVIP = "KeyListUserVIP";
    public const string KeyTimeShowBoss = "TimeShowBoss";
    public const string KeyIsMuliFish = "KeyMulFish";
    [Header("config game")]
    public InputField inputPerEatBoss;
    public InputField inputPerNoPutMoneyEatBoss;
    public InputField inputPerEatBossVIP;
    public InputField inputTimeShowBoss;
    public GameObject prefabUserVIP;
    public Transform parentUserVip;
    public Toggle toggleActiveGetCard;
    public Toggle toggleActivePushCard;
    public Toggle toggleActiveIAP;
    public Toggle toggleMulFish;
    public InputField inputIdUserVIP;
    [Header("SendReward")]
    public GameObject panelAcceptReward;
    public InputField inputContentReward,inputNumberCardReward,inputSeriReward;
    /// <summary>
    /// The request currently open in the accept panel, set only by OpenPanelSendReward; it must be
    /// non-null before any quick-text helper or SendAccept runs.
    /// </summary>
    ItemReward itemSellect;
    [Header("Send notify top")]
    public InputField inputContent, inputUrl,inputCount;
    private void Start()
    {
        instance = this;
        ConnectSFS();
        gameObject.SetActive(isAdmin);
    }
    public void GetAllRequestReward()
    {
        // Three requests go out here; because every extension reply clears the loading flag, the
        // first reply to arrive clears it even while the others are pending.
        panelAdmin.SetActive(true);
        LoadingController.Instance.IsLoading = true;
        SmartFoxConnection.SendReadyMsg("GetListRequestReward", new SFSObject());
        EventManager.instance.LoadAllEvent();
        GetConfigGame();
        
    }
    //SFS
    private void ConnectSFS()
    {
        // The handler is added only if the connection is already up when Start runs; otherwise no
        // reply is routed here.
        if (SmartFoxConnection.IsInitialized && SmartFoxConnection.Connection.IsConnected)
        {
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }
    void OnExtensionResponse(BaseEvent evt)
    {
        
        string cmd = evt.Params["cmd"] as string;
        SFSObject datas = evt.Params["params"] as SFSObject;
        // This is cleared for every reply, including commands this switch ignores.
        LoadingController.Instance.IsLoading = false;
        switch (cmd)
        {
            case "GetListRequestReward":
                {
                    Debug.Log("GET_LIST_REQUEST_REWARD");
                    ShowListRequestReward(datas);
                }
                break;

            case "GetAllEvent":
                {
                    if (EventMangerAdmin.instance != null)
                    {
                        EventMangerAdmin.instance.ShowAllEvent(datas);
                    }
                }
                break;
            case "GetAllCode":
                {
                    EventMangerAdmin.instance.ShowListCode(datas);
                }
                break;
            case CMD_LOAD_DATA_CONFIG:
                {
                    LoadConfigGame(datas);
                }
                break;
            case "RequestDB":
                {
                    // RequestDB and UpdateDB replies carry a TypeRequest sub-command that picks
                    // the user-info handler.
                    switch (datas.GetUtfString("TypeRequest"))
                    {
                        case "InfoUserRequest":
                            {
                                // An empty data array means no matching user, so an alert is shown
                                // instead of the info view.
                                if(datas.GetSFSArray("data").Count>0)
                                    WatchInfoUser.instance.ShowInfoUser(datas.GetSFSArray("data").GetSFSObject(0));
                                else
                                    AlertDialog.Instance.ShowAlerDialog("Không tìm thấy user");
                            }
                            break;
                        case "GetTransactionUserRequest":
                            {
                                WatchInfoUser.instance.ShowTransaction(datas.GetSFSArray("data"));
                            }
                            break;
                        case "GetIAPUserRequest":
                            {
                                WatchInfoUser.instance.ShowIAPUser(datas.GetSFSArray("data"));
                            }break;
                        case "AddMoneyUser":
                            {
                                AlertDialog.Instance.ShowAlerDialog("Công tiền thành công");
                            }break;
                    }

                }
                break;
            case "UpdateDB":
                {
                    switch (datas.GetUtfString("TypeRequest"))
                    {
                        case "AddMoneyUser":
                            {
                                // The completion callback runs only when the server reports
                                // IsUpdate true.
                                if (datas.GetBool("IsUpdate"))
                                {
                                    WatchInfoUser.instance.AddMoneyComple();
                                }
                            }break;
                    }
                }break;
        }

    }

    public void GetConfigGame()
    {
        SmartFoxConnection.SendReadyMsg(CMD_LOAD_DATA_CONFIG, new SFSObject());
    }
    public void LoadConfigGame(SFSObject data)
    {
        // Integers are shown as text so the same fields can be edited and parsed back in
        // OnClickReloadInforGame.
        inputPerEatBoss.text = data.GetInt(KeyPerEatBoss).ToString();
        inputPerNoPutMoneyEatBoss.text = data.GetInt(KeyPerNoPushMoneyEatBoss).ToString();
        inputPerEatBossVIP.text = data.GetInt(KeyPerVIPEatBoss).ToString();
        inputTimeShowBoss.text = data.GetInt(KeyTimeShowBoss).ToString();
        //Load list user
        int[] arrIdUser = data.GetIntArray(KeyListUserVIP);
        // Destroy is deferred to the end of the frame, so removing children while iterating the
        // Transform does not disturb the loop, and the old rows are gone before the new ones
        // render.
        foreach(Transform tf in parentUserVip)
        {
            Destroy(tf.gameObject);
        }
        foreach(int _idUseVip in arrIdUser)
        {
            GameObject newItem = Instantiate(prefabUserVIP);
            newItem.transform.SetParent(parentUserVip);
            newItem.transform.Find("TextIdUser").GetComponent<Text>().text = _idUseVip.ToString();
            // The foreach variable is fresh on each iteration, so each row's remove button
            // captures its own id; the row for 42 asks for confirmation and then sends
            // CMD_REMOVE_USER_VIP with 42.
            newItem.transform.Find("ButtonRemove").GetComponent<Button>().onClick.AddListener(() => {
                AlertDialog.Instance.ShowAlerDialog("bạn có muốn xóa user " + _idUseVip, () => {
                    OnRemoveUserVIP(_idUseVip);
                });
            });
            newItem.SetActive(true);
        }
        toggleActiveGetCard.isOn = data.GetBool("IsActiveGetCard");
        toggleActivePushCard.isOn = data.GetBool("IsActivePushCard");
        toggleActiveIAP.isOn = data.GetBool("IsActiveIAP");
        toggleMulFish.isOn = data.GetBool(KeyIsMuliFish);

    }
    public void OnClickReloadInforGame()
    {
        SFSObject objSend = new SFSObject();
        // int.Parse throws FormatException on empty or non-numeric text, which ends the method
        // before anything is sent.
        if (int.Parse(inputPerEatBoss.text) > 100)
        {
            AlertDialog.Instance.ShowAlertInGame("không được lớn hơn 100");
            return;
        }
        // The normal rate must be at most 100 and not above the VIP rate: 30 with VIP 20 is
        // rejected, while 30 with VIP 50 is sent.
        if(int.Parse(inputPerEatBoss.text)>int.Parse(inputPerEatBossVIP.text))
        {
            AlertDialog.Instance.ShowAlertInGame("VIP < user");
            return;
        }
        objSend.PutInt(KeyPerEatBoss,int.Parse(inputPerEatBoss.text));
        objSend.PutInt(KeyPerNoPushMoneyEatBoss,int.Parse(inputPerNoPutMoneyEatBoss.text));
        objSend.PutInt(KeyPerVIPEatBoss,int.Parse(inputPerEatBossVIP.text));
        objSend.PutInt(KeyTimeShowBoss, int.Parse(inputTimeShowBoss.text));

        objSend.PutBool("IsActiveGetCard", toggleActiveGetCard.isOn);
        objSend.PutBool("IsActivePushCard", toggleActivePushCard.isOn);
        objSend.PutBool("IsActiveIAP", toggleActiveIAP.isOn);
        objSend.PutBool(KeyIsMuliFish, toggleMulFish.isOn);
        SmartFoxConnection.SendReadyMsg("ReloadInforGame",objSend);
        LoadingController.Instance.IsLoading = true;
    }
    public void OnAddUserVIP()
    {
        if (inputIdUserVIP.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Chưa nhập id user vip");
            return;
        }
        // Only empty text is caught above; non-numeric text makes int.Parse throw before the
        // request is built.
        int idUser = int.Parse(inputIdUserVIP.text);
        SFSObject objSend = new SFSObject();
        objSend.PutInt("IdUser", idUser);
        SmartFoxConnection.SendReadyMsg(CMD_ADD_USER_VIP, objSend);
    }
    public void OnRemoveUserVIP(int idUserVip)
    {
        SFSObject objSend = new SFSObject();
        objSend.PutInt("IdUser", idUserVip);
        SmartFoxConnection.SendReadyMsg(CMD_REMOVE_USER_VIP, objSend);
    }
    public void ShowListRequestReward(SFSObject datas)
    {
        foreach (Transform tf in tfParentReward)
        {
            Destroy(tf.gameObject);
        }
        // Rows come from the "Data" array, and ItemReward.SetInfor builds each one from a single
        // SFSObject.
        ISFSArray saArr = datas.GetSFSArray("Data");
        foreach (SFSObject cell in saArr)
        {
            ItemReward newItem = Instantiate<ItemReward>(prefabReward);
            newItem.transform.SetParent(tfParentReward);
            // SetParent keeps world scale by default, so local scale is reset to keep rows at
            // prefab size under a scaled canvas.
            newItem.transform.localScale = new Vector3(1, 1, 1);
            newItem.gameObject.SetActive(true);
            newItem.SetInfor(cell);
        }
        LoadingController.Instance.IsLoading = false;
        // Mirrors the server's auto-reward switch once the list is rebuilt.
        toggleAutoReward.isOn = datas.GetBool("isAutoReward");
    }
    public void ToggleCheckAutoReward()
    {
        SFSObject objSend = new SFSObject();
        objSend.PutBool("isAutoReward", toggleAutoReward.isOn);
        SmartFoxConnection.SendReadyMsg("AutoReward", objSend);
    }
    public void SendEmail()
    {
        Debug.Log("test mail");
        int idUser = 32238;
        string title = "Khôi Phục mã thẻ";
        string content = "absssss";
        SFSObject objSend = new SFSObject();
        objSend.PutInt("IdUser",idUser);
        objSend.PutUtfString("Title", title);
        objSend.PutUtfString("Content", content);
        SmartFoxConnection.SendReadyMsg("SendMail",objSend);
    }
    public void OpenPanelSendReward(ItemReward _itemSelect)
    {
        // Stores the request so the quick-text helpers and SendAccept know which user and card
        // they act on.
        itemSellect = _itemSelect;
        panelAcceptReward.SetActive(true);
        // The panel opens prefilled with the approval message; the cancel helper replaces it.
        AutoQuickTextSendCard();
    }
    public void OnClickNotAccept()
    {
        // A refusal needs only a reason; the card number and serial are sent as whatever the
        // fields hold.
        if (inputContentReward.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Nhập lý do không gởi mã thẻ");
            return;
        }
        AlertDialog.Instance.ShowAlerDialog("Thông báo", "Bạn không đồng ý gởi thẻ cho lời yêu cầu này", () => {
            SendAccept(-1);
        });
    }
    public void OnClickAutoAccept()
    {
        AlertDialog.Instance.ShowAlerDialog("Thông báo", "Gởi thưởng bằng phương pháp tự động", () => {
            SendAccept(1);
        });
    }
    /// <summary>
    /// The message is built from the selected row's displayed user and card names, so the row must
    /// have filled those Text fields.
    /// </summary>
    public void AutoQuickTextSendCard()
    {
        inputContentReward.text = "Chào bạn " + itemSellect.textNameUser.text + ".\nHệ thống trao thưởng cho bạn thẻ cào " + itemSellect.textNameCard.text + " cho bạn";
    }
    public void AutoQuickTextCanelCard()
    {
        // The refusal template includes the card name and money_change formatted by
        // Utility.ConvertMoneyFormat. It clears the serial and card number fields, so a refusal
        // carries neither.
        inputContentReward.text = "Chào bạn " + itemSellect.textNameUser.text + ".\nHệ thống hủy thưởng vì số tiền hiện tại của bạn dưới 200k coin. Hệ thống hoàn trả lại bạn gói " + itemSellect.textNameCard.text + " = " + Utility.ConvertMoneyFormat(itemSellect.money_change) +" coin cho bạn. Bạn có thể thực hiện lại giao dịch.\nXin Cảm ơn bạn! ";
        inputSeriReward.text = string.Empty;
        inputNumberCardReward.text = string.Empty;
    }
    /// <summary>
    /// Manual approval needs the card number, serial and message, checked in that order, and the
    /// first missing one is reported.
    /// </summary>
    public void OnClickBaseAccept()
    {
        if(inputNumberCardReward.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Mã thẻ chưa có");
            return;
        }
        if (inputSeriReward.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Số seri chưa có");
            return;
        }
        if (inputContentReward.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Nhập nội dung trao thưởng");
            return;
        }
        AlertDialog.Instance.ShowAlerDialog("Thông báo", "Gởi thưởng bằng phương pháp thủ công", () => {
            SendAccept(0);
        });
    }
    /// <summary>
    /// TypeAccept is -1 for refusal, 0 for manual and 1 for automatic. Every case sends the request
    /// id plus the three text fields, and the loading flag stays set until the next reply.
    /// </summary>
    public void SendAccept(int _typeAccept)
    {
        LoadingController.Instance.IsLoading = true;
        SFSObject objSend = new SFSObject();
        objSend.PutInt("IdReward", itemSellect.IdReward);
        objSend.PutInt("TypeAccept",_typeAccept);
        objSend.PutUtfString("ContentAccept",inputContentReward.text);
        objSend.PutUtfString("SeriCard",inputSeriReward.text);
        objSend.PutUtfString("NumberCard",inputNumberCardReward.text);
        SmartFoxConnection.SendReadyMsg("AdminAcceptReward", objSend);
    }
    public void OnSellectDropdown()
    {
        foreach(GameObject obj in panelToolAdmin)
        {
            obj.SetActive(false);
        }
        // Shows only the panel at the dropdown's index: value 2 hides all panels and activates
        // panelToolAdmin[2], so the list needs an entry for every option.
        panelToolAdmin[dropboxSellectAdmin.value].SetActive(true);
    }
    public void SendNotifyTop()
    {
        if(inputContent.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Vui lòng nhập nội dung");
            return;
        }
        if (inputUrl.text.Equals(string.Empty))
        {
            AlertDialog.Instance.ShowAlerDialog("Vui lòng nhập URL");
            return;
        }
        SFSObject objSend = new SFSObject();
        objSend.PutUtfString("Content", inputContent.text);
        objSend.PutUtfString("Url", inputUrl.text);
        // Type is always 1; Count goes through int.Parse, so blank or non-numeric inputCount text
        // throws and nothing is sent.
        objSend.PutInt("Type", 1);
        objSend.PutInt("Count", int.Parse(inputCount.text));
        SmartFoxConnection.SendReadyMsg("SendNotifyTop", objSend);
    }
}
