/*
 * Drives one fish on screen: SetData fills its id, type, speed, scale and path from a server
 * object, and Start hands that path to splineMove. When the fish reaches the end of its path, it
 * is removed from GameManager.listFish and destroyed. A hit flashes the sprite dark and back. A
 * catch plays a bubble, flies the fish to the catching player while shrinking it, then asks
 * GameManager to remove it by id.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;

public class Fish : MonoBehaviour {

    public GameObject pfEffectEatFish;
    public int idFish;

    public int typeFish = 1;
    public string nameFish;
    public int healthFish;
    public int valueFish;
    public float speedFish = 1;
    public float rotateSpeed;
    public float scaleFish = 1;

    public enum SizeFish {
        Small,
        Nomal,
        Big,
        Boss
    }

    public SizeFish sizeFish;
    /// <summary>
    /// Fallback path of three points. SetData replaces it whole, and GameManager.EventCreateFish
    /// calls SetData before this object's Start runs.
    /// </summary>
    public List<Vector3> ways = new List<Vector3>(new Vector3[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(0, 2, 0) });
    public GameObject bubble;
    public SplineMove splineMove;
    public Ease TypeMove;
    public SpriteRenderer spriteFish;
    private Coroutine corShootFish;
    private Coroutine corShootFish1;
    private Coroutine corShootFish2;

    void Start() {
        StartMove();
    }

    public void StartMove() {
        splineMove.speed = speedFish;
        splineMove.SetPath(ways.ToArray());
        splineMove.reverse = true;
        splineMove.ResetToStart();
        splineMove.StartMove();
        splineMove.easeType = TypeMove;
        // EndMove runs between the list removal and Destroy, so a subclass such as FishBoss can
        // react while the object still exists.
        splineMove.eventMoveFinish.AddListener(() => {
            GameManager.instance.listFish.Remove(this);
            EndMove();
            Destroy(gameObject);
        });
    }

    public virtual void EndMove() {

    }

    public void EatFish() {

    }

    public void EffectShootFish() {
        // Restarting drops an earlier flash, so two quick hits don't run two flashes at once.
        if (corShootFish != null) {
            StopCoroutine(corShootFish);
        }
        corShootFish = StartCoroutine(IEEffectShootFish());
    }

    private IEnumerator IEEffectShootFish() {
        if (corShootFish1 != null) {
            StopCoroutine(corShootFish1);
        }
        if (corShootFish2 != null) {
            StopCoroutine(corShootFish2);
        }
        // Darkens to 0.3 gray in 0.1 s, holds until 0.15 s, then fades back to white in 0.2 s.
        // Both color handles are stopped first, so a new hit cancels the previous fade.
        corShootFish1 = StartCoroutine(TweenValue.IETweenColor(spriteFish, new Color(0.3f, 0.3f, 0.3f, 1), 0.1f));
        yield return new WaitForSeconds(0.15f);
        corShootFish2 = StartCoroutine(TweenValue.IETweenColor(spriteFish, new Color(1, 1, 1, 1), 0.2f));
    }

    public void SetData(SFSObject _data) {
        idFish = _data.GetInt("IdFish");
        typeFish = _data.GetInt("TypeFish");
        speedFish = _data.GetFloat("SpeedFish");
        scaleFish = _data.GetFloat("ScaleFish");
        transform.localScale = new Vector3(scaleFish, scaleFish, scaleFish);
        ISFSArray waysSfs = _data.GetSFSArray("Ways");
        ways = new List<Vector3>();
        foreach (var item in waysSfs) {
            // Each entry supplies x and y; z is fixed at 0 so the path stays on the 2D plane.
            ways.Add(new Vector3(((SFSObject)item).GetFloat("x"), ((SFSObject)item).GetFloat("y"), 0));
        }
    }

    public void EffectEatFish(Player _player, int _score) {
        // Turning off the collider keeps further hits from registering while the catch animation
        // plays.
        GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine(IEEfectEatFish(_player, _score));
    }

    private IEnumerator IEEfectEatFish(Player _player, int _score) {

        EffectManager.instance.PlayerEatFish(_player, _score, transform.position);

        // Target is the catching player's position at the moment the effect starts.
        var pos = _player.transform.position;
        splineMove.Stop();
        bubble.gameObject.SetActive(true);
        var timeEffect = 1f;
        // Small and Nomal fish use 0.7 s per phase, Big and Boss 1.5 s. With the two extra 0.1 s
        // waits, a small catch lasts (0.7 + 0.1) * 2 = 1.6 s before removal.
        if (sizeFish == SizeFish.Nomal || sizeFish == SizeFish.Small) {
            timeEffect = 0.7f;
        } else
            timeEffect = 1.5f;


        iTween.PunchScale(bubble, iTween.Hash("x", 0, "y", 0, "z", 0, "time", timeEffect, "onupdate", "myUpdateFunction", "looptype", iTween.LoopType.none));


        yield return new WaitForSeconds(timeEffect + 0.1f);

        iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y, "z", pos.z, "time", timeEffect, "onupdate", "myUpdateFunction", "looptype", iTween.LoopType.none));
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", timeEffect, "onupdate", "myUpdateFunction", "looptype", iTween.LoopType.none));

        yield return new WaitForSeconds(timeEffect + 0.1f);

        // RemoveFish both destroys this object and drops it from listFish.
        GameManager.instance.RemoveFish(idFish);
    }
}
