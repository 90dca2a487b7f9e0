/*
 * Admin screen for events. It creates an event after checking the form, lists events like the
 * player screen, and for a selected event can create codes, list them, or delete the event after a
 * confirmation. Each action is a single SmartFox request. Replies are handled elsewhere and come
 * back through ShowAllEvent or ShowListCode. eventSellect, set by OnSellectModel, is the shared
 * state that the code-list request reads.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventMangerAdmin : MonoBehaviour
{
    public static EventMangerAdmin instance;
    [Header("Event game")]
    public TimePicker timePicker;
    public InputField inputNameEvent;
    public InputField inputContentEvent;
    public InputField inputUrlEvent;
    public InputField inputMoneyBonus;
    [Header("get event")]
    public ModelEvent prefabEvent;
    public Transform parentEvent;
    [Header("select event")]
    public Text textNameEvent;
    public Text textContentEvent;
    public Text textMoneyEvent;
    public Text textLinkEvent;
    public Text textTimeOut;
    public Button btnCreateGirlCode;
    public Button btnDeleteEvent;
    public ModelEvent eventSellect;
    public GameObject panelEvent;
    [Header("ListCode")]
    public GameObject prefabItemCode;
    public Transform parentListCode;
    public GameObject panelListCode;

    // Use this for initialization
    void Start()
    {
        LoadAllEvent();
        // instance is set only after the "GetAllEvent" request has gone out, and
        // ModelEvent.OnClickModelAdmin depends on it.
        instance = this;
    }

    //send event len mang
    public void OnClickCreateEvent()
    {
        // The form is rejected if any text field is empty or the bonus is not a whole Int32.
        // TryParse also produces the moneyBonus that is sent below. For example, "5000" passes as
        // 5000, while "5k" or "" stops with an alert.
        if (inputNameEvent.text.Equals(string.Empty) || inputContentEvent.text.Equals(string.Empty) || inputUrlEvent.text.Equals(string.Empty)
            || !Int32.TryParse(inputMoneyBonus.text, out int moneyBonus))
        {
            AlertDialog.Instance.ShowAlerDialog("Nhập chưa đầy đủ thông tin");
            return;
        }
        // The picker's ticks are compared with the current local ticks, so an end time already in
        // the past is refused before anything is sent.
        if (timePicker.TimeTick < DateTime.Now.Ticks)
        {
            AlertDialog.Instance.ShowAlerDialog("Thời gian phải lớn hơn thời gian hiện tại");
            return;
        }
        SFSObject obj = new SFSObject();
        obj.PutUtfString("KeyNameEvent", inputNameEvent.text);
        obj.PutUtfString("KeyContentEvent", inputContentEvent.text);
        obj.PutUtfString("KeyURLEvent", inputUrlEvent.text);
        obj.PutLong("KeyTimeEvent", Utility.ConvertTimeCSharetoJava(timePicker.TimeTick));
        obj.PutInt("KeyMoneyEvent", moneyBonus);
        SmartFoxConnection.SendReadyMsg("CreateEvent", obj);
    }
    //get all event
    public void LoadAllEvent()
    {
        SFSObject obj = new SFSObject();
        SmartFoxConnection.SendReadyMsg("GetAllEvent", obj);
    }
    /// <summary>
    /// Same rebuild as the player list, except the scale is not reset and no button is shown or
    /// hidden.
    /// </summary>
    public void ShowAllEvent(SFSObject data)
    {
        foreach (Transform item in parentEvent)
        {
            Destroy(item.gameObject);
        }
        ISFSArray events = data.GetSFSArray("KeyAllEvent");
        List<ModelEvent> list = new List<ModelEvent>();
        foreach (SFSObject item in events)
        {
            ModelEvent model = Instantiate<ModelEvent>(prefabEvent);
            model.transform.SetParent(parentEvent);
            model.gameObject.SetActive(true);
            model.SetDataModel(item);
            list.Add(model);
        }
        if (list.Count > 0)
        {
            list[0].transform.GetComponent<Toggle>().isOn = true;
        }
    }
    public void OnSellectModel(ModelEvent _event)
    {
        eventSellect = _event;
        textNameEvent.text = _event.nameEvent;
        textContentEvent.text = _event.contentEvent;
        textLinkEvent.text = _event.url;

        textMoneyEvent.text = Utility.ConvertMoneyFormat(_event.moneyBonus);
        // Rebinding keeps one listener per button, and each listener is tied to the event captured
        // in _event when it was selected.
        btnCreateGirlCode.onClick.RemoveAllListeners();
        btnCreateGirlCode.onClick.AddListener(() =>
        {
            int id = _event.idEvent;
            CreateGirlCode(id);
        });
        btnDeleteEvent.onClick.RemoveAllListeners();
        btnDeleteEvent.onClick.AddListener(() =>
        {

           
            // The delete request is built only inside the dialog's callback, not on the first
            // click.
            AlertDialog.Instance.ShowAlerDialog("Bạn có muốn xóa event này không?", () =>
             {
                 SFSObject obj = new SFSObject();
                obj.PutInt("KeyIdEvent", _event.idEvent);
                SmartFoxConnection.SendReadyMsg("DeleteEvent", obj);
             });
        });
    }
    //create code
    public void CreateGirlCode(int idEvent)
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("KeyIdEvent", idEvent);
        SmartFoxConnection.SendReadyMsg("AdminCreateCode", obj);
    }
    //show all code cong
    public void OnClickGetListGirlCodeEvent()
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("KeyIdEvent", eventSellect.idEvent);
        SmartFoxConnection.SendReadyMsg("GetAllCode", obj);
        panelListCode.SetActive(true);
    }
    public void ShowListCode(SFSObject data)
    {
        foreach (Transform item in parentListCode)
        {
            Destroy(item.gameObject);
        }
        ISFSArray listCode = data.GetSFSArray("KeyListCodeEvent");
        // The loop runs from the last entry to the first, so an array [A, B, C] becomes children
        // C, B, A in that order.
        for (int i = listCode.Count - 1; i >= 0; i--)
        {
            ISFSObject itemCode = listCode.GetSFSObject(i);
            string code = itemCode.GetUtfString("KeyCodeEvent");
            int id = itemCode.GetInt("IdUser");
            //showitem
            GameObject ItemCode = Instantiate<GameObject>(prefabItemCode);
            // Transform.Find looks these names up among the prefab's direct children, so renaming
            // them in the prefab breaks both lookups.
            ItemCode.transform.Find("TextCode").GetComponent<InputField>().text = code;
            ItemCode.transform.Find("TextIdUserGiven").GetComponent<Text>().text = id.ToString();
            ItemCode.SetActive(true);
            ItemCode.transform.SetParent(parentListCode);

        }
    }
}
