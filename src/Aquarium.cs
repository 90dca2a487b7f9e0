/*
 * Turns a press on this element into repeated selection events: one at once, then repeats while
 * the pointer stays down. It also tracks in a static flag whether the pointer is over it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class Aquarium : MonoBehaviour, IPointerDownHandler,IPointerUpHandler ,IPointerEnterHandler, IPointerExitHandler
{
    
    public UnityEvent eventSelect;
    private Coroutine corSendEvent;
    private float timeDelay = 0.2f;
    private float timeDelayFirst = 0.5f;
    private bool isSend;
    /// <summary>
    /// Static, so it is shared by every Aquarium: true while the pointer is over any of them.
    /// </summary>
    public static bool isPointerOver;

    #region EventSystems

    public void OnPointerDown(PointerEventData eventData)
    {
        // Stopping first keeps a second press from running two repeat loops. Holding for 1 second
        // fires at 0, 0.5, 0.7 and 0.9 seconds, four events in all.
        StopAllCoroutines();
        corSendEvent = StartCoroutine(IESendEvent());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.StopAllCoroutines();
        isSend = false;
    }

    IEnumerator IESendEvent()
    {
        isSend = true;
        eventSelect.Invoke();
        yield return new WaitForSeconds(timeDelayFirst);
        while (isSend)
        {
            eventSelect.Invoke();
            yield return new WaitForSeconds(timeDelay);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerOver = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerOver = false;
    }
    #endregion
}
