/*
 * Displays one seat: name, avatar, money and gun, filled from the server's user object by
 * PlayerSetInfor. Money changes count up or down on screen, and the own-player objects show only
 * for the local seat. Shooting and aiming rotate the gun holder toward a world point.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    int idPlayer;
    long moneyPlayer;
    public bool IsMyPlayer {
        get { return isMyPlayer; }
        set {
            isMyPlayer = value;
            // Each listed object follows the flag, so they show only for the local seat.
            foreach (var item in objMyPlayers) {
                item.SetActive(value);
            }
        }
    }
    Coroutine corChangeMoney;
    public List<GameObject> objMyPlayers;
    bool isMyPlayer;

    public int IdPlayer {
        get {
            return idPlayer;
        }
    }

    private string urlAvatar;
    private string namePlayer;

    public int orderPlayer;
    public long MoneyPlayer {
        get {
            return moneyPlayer;
        }

        set {
            if (corChangeMoney != null) {
                StopCoroutine(corChangeMoney);
            }
            // The coroutine starts before moneyPlayer is overwritten, so it counts from the old
            // value. A newer change stops the previous count.
            corChangeMoney = StartCoroutine(IEEffectChangeMoney(moneyPlayer, value));
            moneyPlayer = value;


            if (IsMyPlayer) {
                // The local seat also mirrors its money to Global.userLogin.
                Global.userLogin.Money = value;
            }
        }
    }

    private float timeChangeMoney = 0.5f;
    private int per = 10;
    IEnumerator IEEffectChangeMoney(long moneyBegin, long moneyEnd) {

        // Uses integer division. From 1000 to 1500 the step is 50, showing 1050 through 1500 every
        // 0.05 s. From 1000 to 1005 the step is 0, so only the final line shows the exact end.
        long value = (moneyEnd - moneyBegin) / (per);

        for (int i = 0; i < per; i++) {
            yield return new WaitForSeconds(timeChangeMoney / per);
            textMoneyUser.text = Utility.ConvertMoneyFormat(moneyBegin + value * (i + 1));
        }

        textMoneyUser.text = Utility.ConvertMoneyFormat(moneyEnd);
    }

    public string UrlAvarta {
        get {
            return urlAvatar;
        }
        set {
            // Only a changed URL starts a new load; if the load fails, the old sprite stays.
            if (urlAvatar != value) {
                urlAvatar = value;
                StartCoroutine(Utility.IELoadSprite(urlAvatar, (Sprite result) => {
                    if (result != null) {
                        imageAvataUser.sprite = result;
                    } else {
                        Debug.Log("don't get image  : " + urlAvatar);
                    }
                }));
            }
        }
    }

    public string NamePlayer {
        get {
            return namePlayer;
        }
        set {
            namePlayer = value;
            textNameUser.text = value;
        }
    }



    [Header("Main")]
    public GameObject UI;
    [Header("gun")]
    public Gun gunPlayer;
    public GameObject objFire;

    [Header("infor user")]
    public Image imageAvataUser;
    public Text textNameUser;
    public Text textMoneyUser;
    public Transform tfGun;


    /// <summary>
    /// khi người chơi bắn ở mỗi người chơi nếu là của mình thì gửi lên server, nếu phải đợi server xử lí
    /// </summary>
    /// <param name="touchPosition"></param>
    public void PlayerShoot(Vector3 touchPosition, int idBullet, int typeGun) {
        // Rotates the gun holder toward the target, then the gun spawns the bullet.
        tfGun.rotation = Utility.EulerQuaternion(transform.position, touchPosition);
        gunPlayer.GunFire(touchPosition, this, idBullet, typeGun);
    }

    /// <summary>
    /// Xy lanh xoay trược chuột
    /// </summary>
    /// <param name="oriented"></param>
    public void SetOriented(Vector3 oriented) {
        tfGun.rotation = Utility.EulerQuaternion(transform.position, oriented);
    }

    public void PlayerJoinRoom(ISFSObject data, bool _isMyPlayer) {
        UI.SetActive(true);
        PlayerSetInfor(data);
        IsMyPlayer = _isMyPlayer;
        // Toasts only for other players who join after the initial seating in
        // GameManager.InitGame.
        if (!isMyPlayer && GameManager.instance.isStartGame) {
            Toast.instance.ShowToast(data.GetUtfString("NameUser") + " vừa vào phòng");
        }
    }

    public void PlayerSetInfor(ISFSObject data) {
        idPlayer = data.GetInt("IdUser");
        NamePlayer = data.GetUtfString("NameUser");
        // Setting MoneyPlayer here also starts the count animation from the previous value.
        MoneyPlayer = data.GetLong("MoneyUser");
        orderPlayer = data.GetInt("OrderUser");
        UrlAvarta = data.GetUtfString("UrlAvatarUser");
        gunPlayer.textMoneyGun.text = data.GetInt("MoneyBullet") + "";
        // Set last; the gun's own setter plays its change effect only when the type differs.
        gunPlayer.TypeGun = data.GetInt("TypeGun");

    }

    public void PlayerLeaveRoom(SFSObject data) {
        UI.SetActive(false);
        Toast.instance.ShowToast(NamePlayer + " vừa rời phòng");
    }
}
