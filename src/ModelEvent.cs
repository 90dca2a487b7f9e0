/*
 * One entry in an event list. SetDataModel copies an event's server fields into public fields and
 * the entry's labels. The click handlers pass this entry to the player or admin manager, which
 * then reads those fields.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ModelEvent : MonoBehaviour
{
    public int idEvent;
    public string nameEvent;
    public string contentEvent;
    public string url;
    public Int32 moneyBonus;
    public long timeOut;


    [Header("Item event")]
    public Text textNameEvent;
    public Text textDateEnd;
    public InputField inputCode;
    public Text textContentCode;

    /// <summary>
    /// Expects every key to be present in data. timeOut is stored as received and only converted
    /// for display.
    /// </summary>
    public void SetDataModel(ISFSObject data)
    {
        idEvent = data.GetInt("KeyIdEvent");
        nameEvent = data.GetUtfString("KeyNameEvent");
        contentEvent = data.GetUtfString("KeyContentEvent");
        url = data.GetUtfString("KeyURLEvent");
        moneyBonus = data.GetInt("KeyMoneyEvent");
        timeOut = data.GetLong("KeyTimeEvent");
        textNameEvent.text = nameEvent;
        textDateEnd.text = Utility.ConvertStringTimeJavaToCShare(timeOut);
    }
    public void SendGirlCode()
    {
        SFSObject obj = new SFSObject();
    }
    public void OnClickModel()
    {
        EventManager.instance.OnSellectModel(this);
    }
    /// <summary>
    /// EventMangerAdmin.instance must already be set when this runs.
    /// </summary>
    public void OnClickModelAdmin()
    {
        EventMangerAdmin.instance.OnSellectModel(this);
    }
}
