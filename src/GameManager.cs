/*
 * Runs the fish room scene: it rebuilds the room from the connection's saved data, registers
 * SmartFox listeners and pumps their events each frame. Extension responses, together with this
 * manager, are handed to SFSResponse.ExecuteCMD. The players array is indexed by seat order, and
 * listFish holds the live fish that create, catch and path-end events add and remove. Local input
 * aims and fires the gun at MyOrder. Leaving the room, losing the connection or destroying the
 * scene clears the listeners.
 */
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public static GameManager instance;
    public Sprite[] sprMaps;
    public Image imgBackround;
    public Transform tfParentFish;

    /// <summary>
    /// Live fish in the scene. EventCreateFish fills it; RemoveFish and each fish's path-end
    /// handler empty it.
    /// </summary>
    public List<Fish> listFish;

    /// <summary>
    /// Indexed by seat order: OrderUser and MyOrder from the server pick the slot, so the array
    /// needs a slot for every order the server sends.
    /// </summary>
    public Player[] players;
    SmartFox sfConnectObj;

    private int myOrder;
    bool isRun = true;
    public bool isStartGame;

    private void Awake() {
        // Without saved room data the login scene is loaded. Listeners left by a previous scene
        // are removed before Start registers this scene's own.
        instance = this;

        if (SmartFoxConnection.PersistentData == null) {
            Scenes.LoadSceneLogin();
        }

        Debug.Log("RemoveAllEventListeners");
        SmartFoxConnection.Connection.RemoveAllEventListeners();
    }

    void Start() {
        isRun = true;
        listFish = new List<Fish>();
        if (SmartFoxConnection.PersistentData != null) {
            // InitGame runs before CreateSFS, so the initial room state is applied before any
            // event handler is registered.
            InitGame(SmartFoxConnection.PersistentData);
            CreateSFS();
        } else {
            Scenes.LoadSceneLogin();
        }
    }

    void OnApplicationPause(bool pause) {
        isRun = !pause;
    }

    void Update() {
        if (sfConnectObj != null) {
            // Queued SmartFox events are dispatched from this call, so the handlers registered in
            // CreateSFS run inside Update.
            sfConnectObj.ProcessEvents();
        }

        if (Aquarium.isPointerOver) {
            // A z of 4.5 sets the depth for ScreenToWorldPoint. FireFish and OnAquarium use the
            // same value, so aim and shot agree.
            var mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 4.5f));
            players[myOrder].SetOriented(mousePos);
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            LeaveRoom();
        }
    }

    /// <summary>
    /// Rời phòng nếu rời xóa delegate, và chuyển về home
    /// </summary>
    public void LeaveRoom() {
        // Leaves the room first, then drops listeners so no later response reaches this scene,
        // then switches to home.
        SFSResponse.LeaveRoom();
        UnregisterSFSSceneCallbacks();
        Scenes.LoadSceneHome();
    }

    /// <summary>
    /// lưu thứ tự của mình
    /// </summary>
    public int MyOrder {
        get {
            return myOrder;
        }

        set {
            myOrder = value;
        }
    }

    /// <summary>
    /// trả về player của mình
    /// </summary>
    /// <returns></returns>
    public Player MyPlayer() {
        // Indexes players by myOrder, so it throws if that order is outside the array.
        return players[myOrder];
    }

    /// <summary>
    /// tạo kết nối sfs
    /// </summary>
    private void CreateSFS() {
        // Listeners are added only when SmartFoxConnection is initialized; otherwise sfConnectObj
        // stays null and Update pumps nothing.
        if (SmartFoxConnection.IsInitialized) {
            sfConnectObj = SmartFoxConnection.Connection;

            SmartFoxConnection.Connection.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.OBJECT_MESSAGE, OnObjectMessage);
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.CONNECTION_RESUME, OnReconnectionResume);
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.CONNECTION_RETRY, OnReconnectionRetry);
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.PING_PONG, OnPingPong);

        }
    }

    /// <summary>
    /// khi khởi tạo game
    /// </summary>
    /// <param name="_sfsParams"></param>
    private void InitGame(SFSObject _sfsParams) {
        // isStartGame stays false while the existing players are seated, so Player.PlayerJoinRoom
        // shows no join toast for them. It is true for joins handled afterwards.
        isStartGame = false;
        // MyOrder is set before seating so EventPlayerJoinRoom can tell which seat is the local
        // player.
        MyOrder = _sfsParams.GetInt("MyOrder");
        SetInforGame(_sfsParams);
        ISFSArray playersSfs = _sfsParams.GetSFSArray("Players");
        foreach (var item in playersSfs) {
            EventPlayerJoinRoom((SFSObject)item);
        }
        isStartGame = true;
        // id_map indexes sprMaps directly; a value outside the array throws.
        imgBackround.sprite = sprMaps[_sfsParams.GetInt("id_map")];
    }

    /// <summary>
    /// setup các thông số của trò chơi
    /// </summary>
    /// <param name="_params"></param>
    public void SetInforGame(SFSObject _params) {

    }

    #region SFS Event

    void OnExtensionResponse(BaseEvent evt) {
        string cmd = evt.Params["cmd"] as string;
        SFSObject dataObj = evt.Params["params"] as SFSObject;
        // cmd selects the handling inside SFSResponse, which receives this manager along with the
        // payload.
        SFSResponse.ExecuteCMD(dataObj, cmd, this);
    }

    void OnPingPong(BaseEvent evt) {
        Debug.Log("Ping pong");
    }

    void OnConnectionLost(BaseEvent evt) {
        Debug.Log("RemoveAllEventListeners");
        Debug.Log("Connection was lost, Reason: " + evt.Params["reason"]);
        // The connection is dropped and nulled; the only way on is the dialog's callback to the
        // login scene.
        SmartFoxConnection.Connection.RemoveAllEventListeners();
        SmartFoxConnection.Connection = null;
        AlertDialog.Instance.ShowDisconect("Mất kết nối", "Bạn bị mất kết nối", () => {
            Scenes.LoadSceneLogin();
        });

    }

    void OnReconnectionResume(BaseEvent evt) {
        Debug.Log("reconnect resum");
    }

    void OnReconnectionRetry(BaseEvent evt) {
        Debug.Log("reconnect retry");
    }

    void OnObjectMessage(BaseEvent evt) {
        Debug.Log("OnObjectMesssage");

    }
    #endregion

    /// <summary>
    /// xóa sự kiện sfs
    /// </summary>
    private void UnregisterSFSSceneCallbacks() {
        // Reached from both LeaveRoom and OnDestroy.
        if (SmartFoxConnection.IsInitialized) {
            Debug.Log("RemoveAllEventListeners");
            SmartFoxConnection.Connection.RemoveAllEventListeners();
        }
    }

    private void OnDestroy() {
        UnregisterSFSSceneCallbacks();
    }

    /// <summary>
    /// Chạm vào vị trí trong map
    /// </summary>
    public void FireFish() {
        var mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 4.5f));
        Debug.Log(mousePos);
    }

    /// <summary>
    /// Bắn đạn
    /// </summary>
    public void OnAquarium() {
        var mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 4.5f));
        // Only sends the target and the local gun type; nothing is drawn here, and bullets appear
        // through EventPlayerBullet.
        SFSResponse.PlayerBullet(mousePos, players[MyOrder].gunPlayer.TypeGun);
    }

    /// <summary>
    /// tìm cá
    /// </summary>
    /// <param name="idFish"></param>
    /// <returns></returns>
    public Fish GetFish(int idFish) {

        // Linear scan by id. Returns null when no live fish matches, for example after the fish
        // swam off or was already caught.
        foreach (var item in listFish) {
            if (item.idFish == idFish) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// remove cáx
    /// </summary>
    /// <param name="idFish"></param>
    public void RemoveFish(int idFish) {
        foreach (var item in listFish) {
            if (item.idFish == idFish) {
                // Returning right after Remove stops the foreach from continuing over the changed
                // list; only the first match is removed.
                Destroy(item.gameObject);
                listFish.Remove(item);
                return;
            }
        }
    }



    /// <summary>
    /// khi có người chơi tham gia
    /// </summary>
    /// <param name="data"></param>
    public void EventPlayerJoinRoom(SFSObject data) {
        int oderUser = data.GetInt("OrderUser");
        // The second argument marks the local seat, which turns on that player's own-player
        // objects.
        players[oderUser].PlayerJoinRoom(data, MyOrder == oderUser);
    }

    /// <summary>
    /// trời người chơi rời phòng
    /// </summary>
    /// <param name="data"></param>
    public void EventPlayerLeaveRoom(SFSObject data) {
        int orderUser = data.GetInt("OrderUser");
        players[orderUser].PlayerLeaveRoom(data);
    }

    /// <summary>
    /// khi có cá mới
    /// </summary>
    /// <param name="data"></param>
    public void EventCreateFish(SFSObject data) {
        int typeFish = data.GetInt("TypeFish");
        // GlobalGame.GetFish returns the template for this type. The copy is activated, parented
        // under tfParentFish and given its server data before its Start runs, so movement uses the
        // server's path and speed.
        Fish fish = Instantiate(GlobalGame.instance.GetFish(typeFish));
        fish.gameObject.SetActive(true);
        fish.transform.parent = tfParentFish;
        fish.SetData(data);
        listFish.Add(fish);
    }

    /// <summary>
    /// khi có người chơi bắn
    /// </summary>
    /// <param name="data"></param>
    public void EventPlayerBullet(SFSObject data) {
        var x = data.GetFloat("x");
        var y = data.GetFloat("y");
        var z = data.GetFloat("z");
        var target = new Vector3(x, y, z);

        int idBullet = data.GetInt("IdBullet");
        int typeGun = data.GetInt("TypeGun");

        ISFSObject infoPlayer = data.GetSFSObject("InfoPlayer");
        int orderPlayer = infoPlayer.GetInt("OrderUser");

        // Money arrives with each shot and is set before the shot, which starts the money count
        // animation.
        players[orderPlayer].MoneyPlayer = infoPlayer.GetLong("MoneyUser");
        players[orderPlayer].PlayerShoot(target, idBullet, typeGun);
        SoundManager.Instance.PlayerFire(typeGun);
    }

    /// <summary>
    /// khi có người chơi ăn cá
    /// </summary>
    /// <param name="data"></param>
    public void EventPlayerEatFish(SFSObject data) {
        int idFish = data.GetInt("IdFish");
        // A null fish still updates money and plays the sound; only the catch effect is skipped.
        Fish fish = GetFish(idFish);

        int money = data.GetInt("Money");
        ISFSObject infoPlayer = data.GetSFSObject("InfoPlayer");
        int orderPlayer = infoPlayer.GetInt("OrderUser");

        players[orderPlayer].MoneyPlayer = infoPlayer.GetLong("MoneyUser");
        if (fish != null) {
            fish.EffectEatFish(players[orderPlayer], money);
        }
        SoundManager.Instance.EatFish();
    }


    /// <summary>
    /// khi đổi sung
    /// </summary>
    /// <param name="data"></param>
    public void EventPlayerChangeGun(SFSObject data) {
        ISFSObject infoPlayer = data.GetSFSObject("InfoPlayer");
        int orderPlayer = infoPlayer.GetInt("OrderUser");
        players[orderPlayer].PlayerSetInfor(infoPlayer);
        SoundManager.Instance.PlayerChangeGun();
    }

    /// <summary>
    /// boss xuất hiện
    /// </summary>
    /// <param name="data"></param>
    public void EventCreateBoss(SFSObject data) {
        Debug.Log(" thông báo boss xuất hiện  =>>>");
        InForBoss.instance.CreateBoss(data);
    }

    /// <summary>
    /// boss bắt đầu tạo ra
    /// </summary>
    /// <param name="data"></param>
    public void EventStartBoss(SFSObject data) {
        Debug.Log("Tạo boss =>>>");
        // The boss is created through the normal fish path, then each fish of its group, and only
        // then is InForBoss told the boss started.
        EventCreateFish((SFSObject)data.GetSFSObject("BossFish"));

        foreach (var item in data.GetSFSArray("GroupFish")) {
            EventCreateFish((SFSObject)item);
        }
        InForBoss.instance.BossStart(data);
    }

    /// <summary>
    /// update boss
    /// </summary>
    /// <param name="data"></param>
    public void EventUpdateBoss(SFSObject data) {
        InForBoss.instance.UpdateInforBoss((SFSObject)data.GetSFSObject("Data"));
        Debug.Log("UpdateBoss =>>>");
    }

    /// <summary>
    /// boss bị giết
    /// </summary>
    /// <param name="data"></param>
    public void EventBossDie(SFSObject data) {
        Debug.Log("Thông báo boss chết");
        InForBoss.instance.BossEat(data);
    }

    /// <summary>
    /// khi boss kết thúc lộ trình
    /// </summary>
    public void EventBossEndMove() {
        // Called by FishBoss.EndMove when the boss reaches its path end.
        InForBoss.instance.BossEndMove();
    }

    /// <summary>
    /// cập nhập toàn bộ thời gian
    /// </summary>
    /// <param name="data"></param>
    public void EventBossUpdate(SFSObject data) {
    }
}
