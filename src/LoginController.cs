/*
 * The Login scene: OnClickLogin connects to ServerDefine's current server (moving on to the next
 * one after each failure until ServerDefine gives up and alerts), logs in with the typed name, fills
 * Global from the LOGIN reply and opens Home. A refused login shows an alert.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;

public class LoginController : MonoBehaviour
{
    public InputField inputName;
    /// <summary>
    /// The connection this controller created most recently; RemoveListeners detaches only this
    /// one.
    /// </summary>
    SmartFox sfs;

    void Awake()
    {
        Scenes.CURRENTSCENE = Scenes.SCENE_LOGIN;
    }

    public void OnClickLogin()
    {
        LoadingController.Instance.IsLoading = true;
        // moi lan dang nhap dung mot ket noi moi
        if (SmartFoxConnection.IsInitialized)
        {
            // The old connection's listeners are removed before it is disconnected, so the events
            // it raises while closing do not reach any handler.
            SmartFox old = SmartFoxConnection.Connection;
            old.RemoveAllEventListeners();
            // Clearing the shared field makes IsInitialized false, so SendReadyMsg drops any
            // messages until Connect installs the new connection.
            SmartFoxConnection.Connection = null;
            if (old.IsConnected)
                old.Disconnect();
        }
        Connect();
    }

    void Connect()
    {
        SeverConnect sv = ServerDefine.GetServer;
        sfs = new SmartFox();
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        // The new connection is stored before Connect because SmartFoxConnection.Update calls
        // ProcessEvents only on this field; without it, the CONNECTION event would never be
        // dispatched.
        SmartFoxConnection.Connection = sfs;
        ConfigData cfg = new ConfigData();
        cfg.Host = sv.SERVER_NAME;
        cfg.Port = sv.SERVER_PORT;
        cfg.Zone = sv.ZONE;
        sfs.Connect(cfg);
    }

    void RemoveListeners()
    {
        // sfs is null when this object is destroyed before any login attempt.
        if (sfs == null)
            return;
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
    }

    void OnDestroy()
    {
        RemoveListeners();
    }

    void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            SFSObject obj = new SFSObject();
            obj.PutInt(KeyParam.TYPE_LOGIN, Global.TYPE_LOGIN_DEVICE);
            obj.PutUtfString(KeyParam.LOGIN_NAME_USER, inputName.text);
            // The password is empty, and the zone matches the one used for the connection because
            // nothing moves the server on between Connect and this reply.
            sfs.Send(new LoginRequest(inputName.text, "", ServerDefine.GetServer.ZONE, obj));
            return;
        }
        // A failed connect detaches and clears this connection, so the retry in Connect starts
        // from a fresh one.
        RemoveListeners();
        SmartFoxConnection.Connection = null;
        // thu server tiep theo, den khi ServerDefine bao loi
        if (!ServerDefine.ConnectServerFail())
            Connect();
    }

    void OnConnectionLost(BaseEvent evt)
    {
        RemoveListeners();
        SmartFoxConnection.Connection = null;
        LoadingController.Instance.IsLoading = false;
    }

    void OnLogin(BaseEvent evt)
    {
        ISFSObject data = evt.Params["data"] as ISFSObject;
        UserModel user = new UserModel();
        user.IdUser = data.GetInt(KeyParam.ID_USER);
        user.UserName = data.GetUtfString(KeyParam.LOGIN_NAME_USER);
        user.Money = data.GetLong(KeyParam.MONEY_USER);
        user.UrlAvatar = data.GetUtfString(KeyParam.LOGIN_AVATAR_URL);
        user.NumAds = data.GetInt("NumAds");
        Global.userLogin = user;
        Global.moneyDailyBonus = data.GetInt(KeyParam.MONEY_ADD_LOGIN);
        Global.loginCountConsecutive = data.GetInt(KeyParam.CONSECUTIVE_LOGIN);
        Global.isActivePushCard = data.GetBool(KeyParam.KeyIsActiveButtonPushCard);
        Global.isActiveIAP = data.GetBool(KeyParam.KeyIsActiveButtonIAP);
        Global.isActiveGetCard = data.GetBool(KeyParam.KeyIsActiveButtonGetCard);
        // Only the listeners are removed: the connection stays in SmartFoxConnection so Home can
        // keep using it.
        RemoveListeners();
        Scenes.LoadSceneHome();
    }

    void OnLoginError(BaseEvent evt)
    {
        // The listeners stay attached, and clicking Login again replaces this connection with a
        // new one.
        AlertDialog.Instance.ShowAlerDialog("Đăng nhập thất bại", evt.Params["errorMessage"] as string);
    }
}
