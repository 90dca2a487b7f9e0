/*
 * Shows a short message in one shared toast panel and hides it after a delay, 3 seconds unless a
 * time is given. The static instance is set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour {

    public Image imgBackGroundToast;
    public Text txtContent;
    public GameObject panelToast;

    public static Toast instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowToast(string mess)
    {
        StartCoroutine(IEShowToast(mess, 3));
    }

    public void ShowToastGame(string mess)
    {
        StartCoroutine(IEShowToast(mess, 3));
    }

    public void ShowToast(string mess, float time)
    {
        StartCoroutine(IEShowToast(mess, time));
    }

    void OpenToast()
    {
        panelToast.SetActive(true);
    }

    void CloseToast()
    {
        panelToast.SetActive(false);
    }

    /// <summary>
    /// Calls are not cancelled, so each coroutine hides the shared panel when its own time ends,
    /// even if a later message is showing.
    /// </summary>
    IEnumerator IEShowToast(string mess, float time)
    {
        txtContent.text = mess;
        OpenToast();
        yield return new WaitForSeconds(time);
        CloseToast();
    }
}
