/*
 * The mail box: GetMail asks for the player's mails, its own listener fills the list from the
 * GetMail reply and counts the unread ones (eventNumMailUnread fires when the count changes), and
 * OpenPanelMail shows the box and marks the mails read. Each row is cloned from an inactive
 * template whose children TextTitle and TextContent take the mail.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoxMailController : MonoBehaviour
{
    public static BoxMailController instance;
    public GameObject panelMail;
    public GameObject prefabMail;
    public Transform parentMail;
    public UnityEvent eventNumMailUnread = new UnityEvent();
    int numMailUnread;

    public int NumMailUnread
    {
        get { return numMailUnread; }
        set
        {
            if (numMailUnread != value)
            {
                numMailUnread = value;
                eventNumMailUnread.Invoke();
            }
        }
    }

    void Awake()
    {
        instance = this;
        if (SmartFoxConnection.IsInitialized)
        {
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }

    void OnDestroy()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            SmartFoxConnection.Connection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }

    public void GetMail()
    {
        SendMailCmd("GetMail");
    }

    public void OpenPanelMail()
    {
        panelMail.SetActive(true);
        //danh dau da doc
        SendMailCmd("ReadMail");
    }

    public void OnClickClose()
    {
        panelMail.SetActive(false);
    }

    void SendMailCmd(string cmd)
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("IdUser", Global.userLogin.IdUser);
        SmartFoxConnection.SendReadyMsg(cmd, obj);
    }

    void OnExtensionResponse(BaseEvent evt)
    {
        if (evt.Params["cmd"] as string != "GetMail")
            return;
        SFSObject data = evt.Params["params"] as SFSObject;
        foreach (Transform tf in parentMail)
        {
            if (tf.gameObject != prefabMail)
                Destroy(tf.gameObject);
        }
        int unread = 0;
        foreach (SFSObject mail in data.GetSFSArray("Data"))
        {
            bool isRead = mail.GetBool("IsRead");
            if (!isRead)
                unread++;
            GameObject row = Instantiate(prefabMail);
            row.transform.SetParent(parentMail);
            row.transform.localScale = new Vector3(1, 1, 1);
            row.transform.Find("TextTitle").GetComponent<Text>().text = (isRead ? "" : "(mới) ") + mail.GetUtfString("Title");
            row.transform.Find("TextContent").GetComponent<Text>().text = mail.GetUtfString("Content");
            row.SetActive(true);
        }
        NumMailUnread = unread;
    }
}
