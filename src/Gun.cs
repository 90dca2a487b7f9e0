/*
 * Shows and fires one seat's gun. TypeGun picks the gun sprites and the bullet prefab. AddGun and
 * SubGun step through the gun types with wrap-around and report the choice to the server.
 */
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;

public class Gun : MonoBehaviour {


    public Transform tfGunBurrel;
    public Image imageGun;
    public Image imageGunFire;
    public Text textMoneyGun;
    private int typeGun;
    public int TypeGun {
        get {
            return typeGun;
        }

        set {
            // Setting the same type does nothing, so repeated server updates don't replay the
            // punch or the change-gun effect.
            if (typeGun != value) {
                typeGun = value;
                iTween.PunchScale(gameObject, iTween.Hash("x", 0.012f, "y", 0.012f, "z", 1.3f, "time", 0.4f, "delay", 0.05f, "looptype", iTween.LoopType.none));

                imageGun.sprite = GlobalGame.instance.guns[typeGun];
                imageGunFire.sprite = GlobalGame.instance.gunsFire[typeGun];
                var t_effectChangeGun = Instantiate(GlobalGame.instance.prefabChangeGun, transform.position, transform.rotation);
                Destroy(t_effectChangeGun, 0.5f);

            }
        }
    }

    public void GunFire(Vector3 posTarget, Player _player, int _idGun, int _typeGun) {
        // The prefab comes from this gun's TypeGun, while _typeGun from the event is what gets
        // stored on the bullet.
        Bullet bullet = Instantiate<Bullet>(GlobalGame.instance.bullets[TypeGun], tfGunBurrel.position, Utility.EulerQuaternion(tfGunBurrel.position, posTarget));
        bullet.SetInforBullet(_idGun, _typeGun, _player);
        bullet.gameObject.SetActive(true);
    }

    public void AddGun() {
        // With three bullets, the types go 0, 1, 2, then back to 0; SubGun walks the same ring
        // backward.
        if (typeGun < (GlobalGame.instance.bullets.Count - 1)) {
            TypeGun++;
        } else {
            TypeGun = 0;
        }
        SendChangeGun();
    }

    public void SubGun() {
        if (typeGun == 0) {
            TypeGun = GlobalGame.instance.bullets.Count - 1;
        } else {
            TypeGun--;
        }
        SendChangeGun();
    }

    /// <summary>
    /// Gửi lên server để server bắn
    /// </summary>
    public void SendChangeGun() {
        SFSResponse.PlayerChangeGun(TypeGun);
    }
}
