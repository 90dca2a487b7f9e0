/*
 * Runs in-game chat over a SmartFox connection. Start builds preset-phrase and emotion buttons and
 * registers OnExtensionResponse. Buttons, the send button and the Return key all go through
 * ChatGame, which only sends a "PlayerChatting" request and displays nothing itself. Lines are
 * displayed when a "PlayerChatting" response arrives and is passed to AddMessage. AddMessage shows
 * emotions on a seat's UserChat and adds text both to the scrolling log and to a seat bubble,
 * counting unread lines while the panel is hidden. GameManager.instance and Global.userLogin must
 * be set before chatting.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities;
using DG.Tweening;

public class ChatController : MonoBehaviour
{
    private static ChatController instance;
    [SerializeField] ItemChat _messageItemPlayerPrefab;
    [SerializeField] ItemChat _messageItemOtherPrefab;
    [SerializeField] VerticalLayoutGroup _vLayout;
    [SerializeField] InputField _inputField;
    public UserChat playerOrder;
    public List<UserChat> playerChats;
    public Transform parentItemUser;


    public Animator animChat;
    public GameObject objPanelChat;
    public GameObject prefabSimpleChat;
    public GameObject prefabEmotionChat;

    public Transform tfParenSimpleChat;
    public Transform tfParentEmotionChat;

    /// <summary>
    /// Each phrase in this array becomes one button in LoadSimpleChat and is sent as a plain text
    /// message.
    /// </summary>
    string[] simpleChats = {"Hay quá!", "Thua nhanh cho rồi!", "Chơi cao thủ quá!", "Chơi gà quá!", "Đông người chơi thế!", "Chơi lịch sự, không ồn ào nha!", "Nạp tiền cúng cho ta nào!" };

    string[] simpleChatChess = {"Đầu hàng đi!", "Đi nhanh lên!", "Cờ bí dí chốt!", "Liên hoàn chiếu!", "Cờ này sắp thua rồi!", "Thua nhanh đỡ bị hành!", "Phục chưa!", "Chơi lịch sự, không nhắc nước!", "Tăng tiền cược!", "Phế mã tranh thua!" };

    string[] simpleChatCard = {"Úp bài cho rồi đánh gì nữa!", "Bài xấu quá!", "bài hên quá!", "Ta là Thần bài đây!" };

    void Start()
    {
        instance = this;

        LoadEmotionChat();
        LoadSimpleChat();
        SmartFoxConnection.smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private List<ItemChat> _messageItems;
    private int numChat;
    public Text txtNumChat;
    public GameObject panelChat;

    void LoadSimpleChat()
    {
        foreach (var simpleChat in simpleChats)
        {
            GameObject obj = Instantiate(prefabSimpleChat);
            obj.transform.parent = tfParenSimpleChat;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.SetActive(true);

            obj.transform.GetComponentInChildren<Text>().text = simpleChat;
            // The lambda captures the foreach variable, which C# scopes per iteration, so each
            // button sends its own phrase.
            obj.transform.GetComponent<Button>().onClick.AddListener(() => { OnClickSimpleChat(simpleChat); });
        }
    }

    void LoadEmotionChat()
    {
        // Existing children are removed first so that calling this again does not add a second set
        // of emotion buttons.
        foreach (Transform child in tfParentEmotionChat)
        {
            Destroy(child.gameObject);
        }

        // A sprite's name is the message sent for an emotion; AddMessage loads "Chat/EmotionChat/"
        // + name, so names must stay unique within this folder.
        Object[] emotionChat = Resources.LoadAll("Chat/EmotionChat", typeof(Sprite));

       
        foreach (Sprite spr in emotionChat)
        {
            GameObject obj = Instantiate(prefabEmotionChat);
            obj.transform.parent = tfParentEmotionChat;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.SetActive(true);

            obj.transform.GetComponent<Image>().sprite = spr;
            obj.transform.GetComponent<Button>().onClick.AddListener(() => { OnClickEmotionChat(spr.name); });
        }
    }

    public void OnClickSimpleChat(string mess)
    {
        ChatGame(false, mess);
    }

    public void OnClickEmotionChat(string mess)
    {
        ChatGame(true, mess);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SendMessage();
        }
    }

    void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = evt.Params["cmd"] as string;
        // The cast gives null when "params" is not an SFSObject, and the Get calls below would
        // then throw.
        ISFSObject dataObj = evt.Params["params"] as SFSObject;

        switch (cmd)
        {
            case "PlayerChatting":
                // These keys match the ones written in ChatGame.
                int IdUser = dataObj.GetInt("IdUser");
                string nameUser = dataObj.GetUtfString("NameUser");
                string message = dataObj.GetUtfString("Message");
                int userOrder = dataObj.GetInt("OrderUser");
                bool isChatEmotion = dataObj.GetBool("IsChatEmotion");

                AddMessage(userOrder, IdUser, nameUser, message, isChatEmotion);
                break;

            // Room joins are received but nothing is done with them here.
            case "PlayerJoinRoom":

                break;
        }
    }

    /// <summary>
    /// Setting the count also refreshes txtNumChat, if it is assigned, so the badge always shows
    /// the stored value.
    /// </summary>
    public int NumChat
    {
        get =>numChat;
        set
        {
            numChat = value;
            if (txtNumChat != null)
            {
                txtNumChat.text = numChat.ToString();
            }
        }
    }
    /// <summary>
    /// An orderChat of -1 targets playerOrder; any other value indexes playerChats, so it must be
    /// within 0 to Count-1 or the lookup throws. For example, orderChat 2 updates playerChats[2].
    /// </summary>
    public void AddMessage(int orderChat, int idUser, string nameUser, string message, bool isEmotion)
    {
        if (isEmotion)
        {
            // Resources.Load returns null for an unknown name, so the seat would then be shown
            // with an empty sprite.
            Sprite spr = Resources.Load("Chat/EmotionChat/" + message, typeof(Sprite)) as Sprite;
            (orderChat == -1 ? playerOrder : playerChats[orderChat]).ChatEmotion(spr);
        }
        else
        {
            // Lines from the logged-in user use the player prefab and are shown without a name
            // prefix.
            bool playerMessage = idUser == Global.userLogin.IdUser;
            var obj = CreateMessageItem(_vLayout, playerMessage);

            if (playerMessage == true)
            {
                obj.SetMessage(message);
            }
            else
            {
                obj.SetMessage(message, nameUser);
            }


            // The list is created on first use, so it stays null until the first text message
            // arrives.
            if (_messageItems == null)
            {
                _messageItems = new List<ItemChat>();
            }
            _messageItems.Add(obj);

            if (orderChat == -1)
            {
                // Only the -1 seat bubble gets the sender's name prefixed in red; indexed seats
                // show the bare message.
                string strChat = "<size=30><color=red>" + nameUser + ": </color></size>";
                strChat += message;

                playerOrder.Chat(strChat);
            }
            else
            {               
                playerChats[orderChat].Chat(message);
            }

            // The unread count resets while the panel is open and grows otherwise; three messages
            // with the panel hidden make it 3.
            if (panelChat.activeSelf)
            {
                NumChat = 0;
            }
            else
            {
                NumChat++;
            }
        }
    }

    /// <summary>
    /// System lines go into the log with the other-player prefab but are neither stored in
    /// _messageItems nor counted as unread.
    /// </summary>
    public void AddMessageSystem(string _message)
    {
        var obj = CreateMessageItem(_vLayout, false);
        obj.SetMessageSystem(_message);
    }
    private ItemChat CreateMessageItem(VerticalLayoutGroup vLayout, bool playerMessage)
    {
        var prefab = playerMessage ? _messageItemPlayerPrefab.gameObject : _messageItemOtherPrefab.gameObject;

        var obj = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        // After reparenting under the layout group, the scale is reset to one so the row is sized
        // by the layout rather than by the instantiate-time scale.
        obj.transform.SetParent(vLayout.transform);
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);

        return obj.GetComponent<ItemChat>();
    }

    private void SendMessage()
    {
        var message = _inputField.text;

        // Empty input is ignored; the field is cleared only after a message has been sent.
        if (string.IsNullOrEmpty(message) == false)
        {
            ChatGame(false, message);
            _inputField.text = string.Empty;
        }
    }

    public void OnClickSendMessageButton()
    {
        SendMessage();
    }

    public void BtnClickView()
    {
        // Both buttons fire the same "Open" trigger and differ only in whether objPanelChat is
        // shown.
        animChat.SetTrigger("Open");
        objPanelChat.SetActive(false);
    }

    public void BtnClickChat()
    {
        animChat.SetTrigger("Open");
        objPanelChat.SetActive(true);
    }

    public void ChatGame(bool isEmotion, string message)
    {
        SFSObject dataObj = new SFSObject();
        // OrderUser is what receivers use in AddMessage to choose which seat bubble shows the
        // message.
        dataObj.PutInt("OrderUser", GameManager.instance.MyOrder);
        dataObj.PutBool("IsChatEmotion", isEmotion);
        dataObj.PutUtfString("NameUser", GameManager.instance.MyPlayer().NamePlayer);
        dataObj.PutInt("IdUser", GameManager.instance.MyPlayer().IdPlayer);
        dataObj.PutUtfString("Message", message);
        SmartFoxConnection.SendReadyMsg("PlayerChatting", dataObj);
    }
}
