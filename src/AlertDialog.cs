/*
 * Shows the game's modal alert and confirm dialog and its short floating in-game alerts, reachable
 * from anywhere through the static Instance set in Awake. Every ShowAlerDialog-style method
 * follows the same steps: open the panel and cover through IsOpen, fill in the title and text,
 * choose which of the two shared buttons are visible, then replace their click listeners. Each
 * listener set includes one that sets IsOpen back to false, so any visible button closes the
 * dialog. The floating alerts work differently: each is its own prefab copy, animated upward by
 * iTween and destroyed by a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AlertDialog : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake, so Instance is null until this component has woken, and it points at
    /// whichever AlertDialog woke last if there is more than one.
    /// </summary>
    static AlertDialog instance;
    public static AlertDialog Instance
    {
        get
        {
            return AlertDialog.instance;
        }
    }

    [SerializeField]
    public Button popupCover;
    [SerializeField]
    public GameObject panelAlerDialog;
    [SerializeField]
    public Text txtContent;
    [SerializeField]
    public Text txtTitle;
    [SerializeField]
    public Button BtnOK;
    [SerializeField]
    public Button BtnCancel;

    /// <summary>
    /// The prefab's first child must carry a Text, because EffectShowAlertGame writes the message
    /// into it.
    /// </summary>
    [SerializeField]
    public GameObject prefabAlertGame;//prefab thông báo trong game

    private bool isOpen;

    /// <summary>
    /// Fixed messages for the canned alerts below: the first four go to the modal dialog and the
    /// PHOM_ ones go to the floating in-game alert.
    /// </summary>
    const string FIRST_HIT = "Bạn là người đánh trước!!!";
    const string START_NOT_READY = "Vui lòng chờ đối thủ!!!";
    const string NOT_ENOUGE_MONEY = "Bạn không đủ tiền!!!";
    const string CANNOT_HIT_CARD = "Vui lòng chọn quân bài khác!!!";
    const string CANNOT_KICK = "Không thể kick người chơi khi game đang bắt đầu!!!";
    const string PHOM_CANNOT_CREATE_PHOM = "Không thể tạo phỏm!!!";
    const string PHOM_CANNOT_SHOW_PHOM = "Vui lòng tạo phỏm!!!";
    const string PHOM_CANNOT_CATCH_CARD = "Không thể ăn bài!!!";
    const string PHOM_CANNOT_SEND_CARD = "Không thể gửi bài!!!";

    void Awake()
    {
        instance = this;
        panelAlerDialog.SetActive(false);
    }

    public void ALertFirstHit()
    {
        ShowAlerDialog(FIRST_HIT);
    }

    public void AlertCannotHitCard()
    {
        ShowAlerDialog(CANNOT_HIT_CARD);
    }

    public void AlertNotEnoughMoney()
    {
        ShowAlerDialog(NOT_ENOUGE_MONEY);
    }

    public void AlertNotReady()
    {
        ShowAlerDialog(START_NOT_READY);
    }

    /// <summary>
    /// Each call starts its own coroutine, so in-game alerts do not replace one another; several
    /// can be on screen at once, each lasting 2 seconds.
    /// </summary>
    public void ShowAlertInGame(string _mess)
    {
        StartCoroutine(EffectShowAlertGame(_mess));
    }

    public void AlertCannotCreatePhom()
    {
        ShowAlertInGame(PHOM_CANNOT_CREATE_PHOM);
    }

    public void AlertCannotCatchCard()
    {
        ShowAlertInGame(PHOM_CANNOT_CATCH_CARD);
    }

    public void AlertCannotSendCard()
    {
        ShowAlertInGame(PHOM_CANNOT_SEND_CARD);
    }

    public void AlertCannotShowPhom()
    {
        ShowAlertInGame(PHOM_CANNOT_SHOW_PHOM);
    }

    public IEnumerator EffectShowAlertGame(string _mess)
    {
        GameObject alert = Instantiate(prefabAlertGame, new Vector3(0, 0, 0), Quaternion.identity);
        // Setting transform.parent keeps the world position, which is why the scale and local
        // position are set explicitly right after.
        alert.transform.parent = this.transform;
        alert.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // Starts 250 units below this object's centre; the tween lifts it to local y = 100 over 1
        // second, a rise of 350, and it then stays for one more second before Destroy.
        alert.GetComponent<RectTransform>().localPosition = new Vector3(0, -250, 0);
        alert.transform.GetChild(0).GetComponent<Text>().text = _mess;
        iTween.MoveTo(alert, iTween.Hash("x", 0, "y", 100,"time",1,"islocal", true));
        yield return new WaitForSeconds(2);
        Destroy(alert);
    }

    /// <summary>
    /// Shows or hides the panel and the cover together; the dialog hides only when this is set
    /// false, which every button listener below does.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return this.isOpen;
        }	
        set
        {
            isOpen = value;
            if (isOpen)
            {
                panelAlerDialog.SetActive(true);
                popupCover.gameObject.SetActive(true);
            }
            else
            {
                panelAlerDialog.SetActive(false);
                popupCover.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only this overload clears LoadingController.Instance.IsLoading, so a dialog raised through
    /// it also removes the loading state; only Cancel is shown, and it just closes.
    /// </summary>
    public void ShowAlerDialog(string _title, string _content)
    {
        IsOpen = true;
        LoadingController.Instance.IsLoading = false;
        this.txtContent.text = _content;
        this.txtTitle.text = _title;
        BtnOK.gameObject.SetActive(false);
        BtnCancel.gameObject.SetActive(true);
        // Every overload reuses the same two buttons, so each clears their listeners first;
        // otherwise actions from earlier dialogs would fire again. RemoveAllListeners leaves
        // listeners set in the Inspector in place.
        BtnCancel.onClick.RemoveAllListeners();
        BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    public void ShowAlerDialog(string _content)//no event
    {
        IsOpen = true;
        txtContent.text = _content;
        txtTitle.text = "Thông báo";
        BtnOK.gameObject.SetActive(false);
        BtnCancel.gameObject.SetActive(true);
        BtnCancel.onClick.RemoveAllListeners();
        BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    /// <summary>
    /// The caller's actions are added before the closing listeners, so on either button the action
    /// runs first and then the dialog closes.
    /// </summary>
    public void ShowAlerDialog(string _title, string _content, UnityEngine.Events.UnityAction deligateBtnOK, UnityEngine.Events.UnityAction deligateBtnCancel)
    {
        IsOpen = true;
        this.txtContent.text = _content;
        this.txtTitle.text = _title;
        this.BtnOK.gameObject.SetActive(true);
        this.BtnCancel.gameObject.SetActive(true);
        this.BtnCancel.onClick.RemoveAllListeners();
        this.BtnOK.onClick.RemoveAllListeners();
        this.BtnOK.onClick.AddListener(deligateBtnOK);
        this.BtnCancel.onClick.AddListener(deligateBtnCancel);
        this.BtnOK.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
        this.BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    /// <summary>
    /// Same as the four-argument version, but with the fixed default title used by the untitled
    /// overloads.
    /// </summary>
    public void ShowAlerDialog(string _content, UnityEngine.Events.UnityAction deligateBtnOK, UnityEngine.Events.UnityAction deligateBtnCancel)//no title
    {
        IsOpen = true;
        this.txtContent.text = _content;
        txtTitle.text = "Thông báo";
        this.BtnOK.gameObject.SetActive(true);
        this.BtnCancel.gameObject.SetActive(true);
        this.BtnCancel.onClick.RemoveAllListeners();
        this.BtnOK.onClick.RemoveAllListeners();
        this.BtnOK.onClick.AddListener(deligateBtnOK);
        this.BtnCancel.onClick.AddListener(deligateBtnCancel);
        this.BtnOK.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
        this.BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    /// <summary>
    /// Only OK gets a caller action; Cancel stays visible and only closes the dialog.
    /// </summary>
    public void ShowAlerDialog(string _title, string _content, UnityEngine.Events.UnityAction deligateBtnOK)
    {
        IsOpen = true;
        this.txtContent.text = _content;
        this.txtTitle.text = _title;
        this.BtnOK.gameObject.SetActive(true);
        this.BtnCancel.gameObject.SetActive(true);
        this.BtnCancel.onClick.RemoveAllListeners();
        this.BtnOK.onClick.RemoveAllListeners();
        this.BtnOK.onClick.AddListener(deligateBtnOK);
        this.BtnOK.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
        this.BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    public void ShowAlerDialog(string _content, UnityEngine.Events.UnityAction deligateBtnOK)//no title
    {
        IsOpen = true;
        this.txtContent.text = _content;
        this.txtTitle.text = "Thông báo";
        this.BtnOK.gameObject.SetActive(true);
        this.BtnCancel.gameObject.SetActive(true);
        this.BtnCancel.onClick.RemoveAllListeners();
        this.BtnOK.onClick.RemoveAllListeners();
        this.BtnOK.onClick.AddListener(deligateBtnOK);
        this.BtnOK.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
        this.BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    /// <summary>
    /// Cancel is hidden, so OK is the only way out: it runs the given action and then closes the
    /// dialog.
    /// </summary>
    public void ShowDisconect(string _title, string _content, UnityEngine.Events.UnityAction deligateBtnOK)
    {
        IsOpen = true;
        this.txtContent.text = _content;
        this.txtTitle.text = _title;
        this.BtnOK.gameObject.SetActive(true);
        this.BtnCancel.gameObject.SetActive(false);
        this.BtnCancel.onClick.RemoveAllListeners();
        this.BtnOK.onClick.RemoveAllListeners();
        this.BtnOK.onClick.AddListener(deligateBtnOK);
        this.BtnOK.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
        this.BtnCancel.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }

    /// <summary>
    /// Shows only OK, with a fixed title; no listener is added to Cancel here because it stays
    /// hidden.
    /// </summary>
    public void DalyBonus(string content, UnityEngine.Events.UnityAction deligateBtnOK)
    {
        IsOpen = true;
        this.txtContent.text = content;
        this.txtTitle.text = "Tặng thưởng hằng ngày";
        this.BtnOK.gameObject.SetActive(true);
        this.BtnCancel.gameObject.SetActive(false);
        this.BtnCancel.onClick.RemoveAllListeners();
        this.BtnOK.onClick.RemoveAllListeners();
        this.BtnOK.onClick.AddListener(deligateBtnOK);
        this.BtnOK.onClick.AddListener(delegate
        {
            this.IsOpen = false;
        });
    }
    
}
