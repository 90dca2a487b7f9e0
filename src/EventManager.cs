/*
 * Lists events for the player and lets them submit a code for one. LoadAllEvent sends
 * "GetAllEvent", and the home screen's response handler passes the reply to ShowAllEvent through
 * the static instance. ShowAllEvent rebuilds the list from ModelEvent prefabs. Picking an entry
 * calls OnSellectModel, which fills the detail panel and rebinds both buttons to that event.
 */
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
    public static EventManager instance;

    [Header("get event")]
    public ModelEvent prefabEvent;
    public Transform parentEvent;
    public GameObject btnEvent;
    [Header("User send event")]
    public InputField inputGirlCode;
    [Header("select event")]
    public Text textNameEvent;
    public Text textContentEvent;
    public Button btnUserSendCode;
    public Button btnUserFindCode;

    public GameObject panelEvent;
    public ModelEvent eventSellect;

    private void Awake()
    {
        // ShowAllEvent and ModelEvent.OnClickModel reach this component only through this field,
        // so it must be set before the server reply comes back.
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        LoadAllEvent();

    }
    //get all event
    public void LoadAllEvent()
    {
        SFSObject obj = new SFSObject();
        SmartFoxConnection.SendReadyMsg("GetAllEvent", obj);
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old entries are still under parentEvent
    /// while the new ones are added. With zero events the list ends up empty and btnEvent is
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
            model.transform.localScale = new Vector3(1, 1, 1);
            list.Add(model);
        }
        if (events.Count > 0)
        {
            btnEvent.SetActive(true);
        }
        else
        {
            btnEvent.SetActive(false);
        }
        if (list.Count > 0)
        {
            // Turning on the first entry's Toggle gives the list a starting selection.
            list[0].transform.GetComponent<Toggle>().isOn = true;
        }
    }

    public void OnSellectModel(ModelEvent _event)
    {
        panelEvent.SetActive(true);
        eventSellect = _event;
        textNameEvent.text = _event.nameEvent;
        textContentEvent.text = _event.contentEvent + "\n";
        // Clearing the runtime listeners first leaves one handler per button. Without it, each
        // selection would add another listener, and one click would send a request for every event
        // picked before.
        btnUserSendCode.onClick.RemoveAllListeners();
        btnUserSendCode.onClick.AddListener(() =>
        {

            SFSObject obj = new SFSObject();
            obj.PutInt("KeyIdEvent", _event.idEvent);
            obj.PutUtfString("KeyCodeEvent", inputGirlCode.text);
            obj.PutInt("IdUser", Global.userLogin.IdUser);
            SmartFoxConnection.SendReadyMsg("UserPutCode", obj);
        });

        btnUserFindCode.onClick.RemoveAllListeners();
        btnUserFindCode.onClick.AddListener(() =>
        {
            Application.OpenURL(_event.url);
        });
    }
}
