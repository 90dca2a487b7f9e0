/*
 * Shows one shared notification panel with a message and caller-supplied button actions for ten
 * seconds, then hides it through a coroutine. The static instance is set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NotificationController : MonoBehaviour {
    
    public GameObject prefNotify;
    public GameObject ContentAllNotify;
    public GameObject panelNotify;
    public Text txtContentNotify;
    public Button btnOK, btnCancel;
    

    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken.
    /// </summary>
    public static NotificationController instance;

    void Awake()
    {
        instance = this;
    }


    public void OpenNotify()
    {
        panelNotify.SetActive(true);
    }

    public void CloseNotify()
    {
        panelNotify.SetActive(false);
    }

    /// <summary>
    /// Replaces only OK's listeners and leaves btnCancel's listeners as they were; neither overload
    /// adds a closing action to the buttons, so the panel hides through the timer or through
    /// CloseNotify.
    /// </summary>
    public void ShowNotify(string mess, UnityEngine.Events.UnityAction eventBtnOK)
    {
        txtContentNotify.text = mess;
        btnOK.onClick.RemoveAllListeners();
        btnOK.onClick.AddListener(eventBtnOK);
        StopAllCoroutines();
        StartCoroutine(IEShowNotify(10));
    }
    /// <summary>
    /// Each call stops the earlier call's timer and starts a new 10-second one, so the panel shows
    /// the latest message for its full ten seconds.
    /// </summary>
    public void ShowNotify(string mess, UnityEngine.Events.UnityAction eventBtnOK, UnityEngine.Events.UnityAction eventBtnCancel)
    {
        txtContentNotify.text = mess;
        btnOK.onClick.RemoveAllListeners();
        btnOK.onClick.AddListener(eventBtnOK);
        btnCancel.onClick.RemoveAllListeners();
        btnCancel.onClick.AddListener(eventBtnCancel);
        StopAllCoroutines();
        StartCoroutine(IEShowNotify(10));
    }

    IEnumerator IEShowNotify(float time)
    {
        OpenNotify();
        yield return new WaitForSeconds(time);
        CloseNotify();
    }
}
