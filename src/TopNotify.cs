/*
 * Scrolls queued text notifications right to left across a panel, one at a time. AddNotify queues
 * an item built from server data and starts playback if idle. Update moves the text each frame,
 * and once it has fully left, EndNotify counts down the front item's repeats. PlayNotify then
 * shows the next item, or hides the panel when the queue is empty.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TopNotify : MonoBehaviour {
    public static TopNotify instance = null;
    public Text textContent;
    [Header("Config")]
    public float sizeBg = 800;
    public float speedMove = 100;
    public GameObject panelNotify;
    public float posEndMove;
    public float posXMove;
    public bool isPlay;
    /// <summary>
    /// Showing or hiding the panel is tied to this flag, so an empty queue also hides it.
    /// </summary>
    public bool IsPlay {
        get { return isPlay; }
        set {
            isPlay = value;
            panelNotify.SetActive(value);
        }
    }
    public List<ItemNotifyMove> listItemNotify = new List<ItemNotifyMove>();

    private void Start()
    {
        instance = this;
        PlayNotify();
    }

    
    
    void Update()
    {
        if (IsPlay)
        {
            posXMove = textContent.rectTransform.anchoredPosition.x - speedMove * Time.deltaTime;
            // The text is gone once it has moved sizeBg plus its own width to the left: with
            // sizeBg 800 and width 300 that is x = -1100.
            posEndMove = -sizeBg - textContent.rectTransform.rect.width;
            if (posXMove > posEndMove)
            {
                textContent.rectTransform.anchoredPosition = new Vector3(posXMove, 0, 0);
            }
            else
            {
                EndNotify();
            }
        }
    }

    public void PlayNotify() {
         IsPlay = true;
        if (listItemNotify.Count > 0)
        {
           textContent.text = listItemNotify[0].messager;
            textContent.rectTransform.anchoredPosition = new Vector3();
        }
        else {
           IsPlay = false;
            Debug.Log("het rau");
        }
    }
    /// <summary>
    /// The front item is shown count times before removal; a count of 0 or less still plays once.
    /// </summary>
    public void EndNotify() {
        listItemNotify[0].count--;
        if (listItemNotify[0].count <= 0)
        {
            listItemNotify.RemoveAt(0);
        }
        PlayNotify();
    }
    public void OnClickNotify() {
        if (listItemNotify.Count == 0) return;
        if (listItemNotify[0].typeNotify == TypeNotify.Link)
        {
            Application.OpenURL(listItemNotify[0].url);
        }
      
    }
    public void AddNotify(SFSObject dataObj) {

        listItemNotify.Add(new ItemNotifyMove(dataObj));
        if (!isPlay) {
            PlayNotify();
        }
    }

    public void AddEvent() {
    }

    public void ShowNotify() {
    }

    public void eventEndNotify() {
    }

}

public class ItemNotifyMove
{
    public string messager;
    public TypeNotify typeNotify;
    public string url;
    public int count;
    /// <summary>
    /// Reads the Content, Url, Type and Count keys; Type is cast straight to TypeNotify.
    /// </summary>
    public ItemNotifyMove(SFSObject dataObj) {
        messager = dataObj.GetUtfString("Content");
        url = dataObj.GetUtfString("Url");
        typeNotify = (TypeNotify)dataObj.GetInt("Type");
        count = dataObj.GetInt("Count");
    }
}
