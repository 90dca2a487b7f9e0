/*
 * Listens for SmartFox extension responses and sends each command to the right piece of the
 * interface: dialogs through AlertDialog, top banners through TopNotify, purchase results through
 * IAPManager, and top-up money animations through HomeController. The listener is added in Start,
 * or later through AddConnect, only while the shared connection exists and is connected, and it is
 * removed in OnDestroy.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour {

    public AlertDialog alertDialog;
    public Toast toast;
    public NotificationController notify;
    private SmartFox sfConnectObj;

    void OnDestroy()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            SmartFoxConnection.Connection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }

    public void AddConnect()
    {
        ConnectSFS();
    }

    void Start()
    {
        ConnectSFS();
    }

    /// <summary>
    /// Does nothing when the connection is missing or not yet connected, so AddConnect has to be
    /// called once a connection exists if Start ran too early.
    /// </summary>
    void ConnectSFS()
    {
        if (SmartFoxConnection.IsInitialized && SmartFoxConnection.Connection.IsConnected)
        {
            Debug.Log(">>>>>>>>>>>");
            sfConnectObj = SmartFoxConnection.Connection;
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }

    /// <summary>
    /// Every extension response on the connection arrives here; commands without a matching case
    /// are ignored.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = evt.Params["cmd"] as string;
        Debug.Log("Notifitication cmd = "+cmd);
        SFSObject detail = evt.Params["params"] as SFSObject;

        switch (cmd)
        {
            case "AddFriend":
                string IdUser = detail.GetUtfString("IdUser");
                string NameUser = detail.GetUtfString("NameUser");
                string mess = "<color=yellow>" + NameUser + "</color>muốn kết bạn! ";
                break;
            case "SendNotifycation":
                string title = detail.GetUtfString("TitleMessage");
                string content = detail.GetUtfString("Messager");
                int type = detail.GetInt("TypeNotify");
                // Types 0, 2 and 3 all show the title-and-text dialog with only a closing button;
                // any other type shows nothing.
                if (type == 0)
                {
                    alertDialog.ShowAlerDialog(title, content);
                }
                else if (type == 1)
                {
                    // Type 1 shows OK and Cancel: OK closes the dialog and opens the purchase
                    // screen, and Cancel only closes.
                    alertDialog.ShowAlerDialog(title, content, () => 
                    {
                        Debug.Log("hết tiền");
                        alertDialog.IsOpen = false;
                        Purchase.Instance.Open();
                    });
                }
                else if (type == 2)
                {
                    alertDialog.ShowAlerDialog(title, content);
                }
                else if (type == 3)
                {
                    alertDialog.ShowAlerDialog(title, content);
                }
                break;
            case "InviteUserJoinRoom":
                break;
            case "SendNotifyTop":
                TopNotify.instance.AddNotify(detail);
                break;
            case "CreateIAP":
                IAPManager.instance.SendIAPSuccess(detail);
                break;
            case "CharngingCard":
                // The top-up amount is animated only while the Home scene is current; elsewhere
                // the response is dropped.
                if (Scenes.CURRENTSCENE.Equals(Scenes.SCENE_HOME))
                {
                    long moneyAdd = detail.GetLong("money_user");
                    HomeController.instance.EffectAddMoney(moneyAdd);
                }
                break;
        }
    }
}
