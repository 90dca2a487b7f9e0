/*
 * Holds scene-wide assets and builds a lookup from fish type to template fish. The templates come
 * from the children of the five parent transforms and from listBossFish. GameManager clones these
 * templates when fish are created. Gun reads the bullet prefabs, gun sprites and change-gun prefab
 * from here.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalGame : MonoBehaviour {
    public static GlobalGame instance;
    public List<Bullet> bullets;
    public List<Sprite> guns;
    public List<Sprite> gunsFire;
    public GameObject prefabFishDead;
    public GameObject prefabChangeGun;

    public const string messDisconect = "Bạn đã bị mất kết nối";
    public const string messErroConect = "Không thể kết nối đến sever";

    /// <summary>
    /// Keyed by typeFish; rebuilt from scratch each time SetFishs runs.
    /// </summary>
    public Dictionary<int, Fish> dirFish;
    /// <summary>
    /// Danh sách cá
    /// </summary>
    public List<FishBoss> listBossFish;

    /// <summary>
    /// List cá
    /// </summary>
    public Transform parentFish1x;
    public Transform parentFish2x;
    public Transform parentFish3x;
    public Transform parentFish4x;
    public Transform parentFish5x;


    private void Awake() {
        instance = this;
        SetFishs();
    }

    public void SetFishs() {
        dirFish = new Dictionary<int, Fish>();
        // Every child must carry a Fish, and every typeFish must be unique across all groups and
        // bosses, since Dictionary.Add throws on a repeated key.
        foreach (Transform t in parentFish1x) {
            Fish t_fish = t.GetComponent<Fish>();
            dirFish.Add(t_fish.typeFish, t_fish);
        }

        foreach (Transform t in parentFish2x) {
            Fish t_fish = t.GetComponent<Fish>();
            dirFish.Add(t_fish.typeFish, t_fish);
        }

        foreach (Transform t in parentFish3x) {
            Fish t_fish = t.GetComponent<Fish>();
            dirFish.Add(t_fish.typeFish, t_fish);
        }

        foreach (Transform t in parentFish4x) {
            Fish t_fish = t.GetComponent<Fish>();
            dirFish.Add(t_fish.typeFish, t_fish);
        }

        foreach (Transform t in parentFish5x) {
            Fish t_fish = t.GetComponent<Fish>();
            dirFish.Add(t_fish.typeFish, t_fish);
        }

        foreach (FishBoss item in listBossFish) {
            dirFish.Add(item.typeFish, item);
        }
    }

    public void CreateBoss() {

    }

    /// <summary>
    /// tạo ra cá
    /// </summary>
    /// <param name="_idFish"></param>
    /// <returns></returns>
    public Fish GetFish(int _idFish) {
        // An unknown type throws KeyNotFoundException rather than returning null.
        return dirFish[_idFish];
    }
}
