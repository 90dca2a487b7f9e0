/*
 * Boss variant of Fish that notifies GameManager when it reaches its path end.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine;

public class FishBoss : Fish { //cá lớn là boss

    public string nameBoss;
    public int moneyBoss;
    public void EatBoss() {

    }


    public override void EndMove() {
        GameManager.instance.EventBossEndMove();
    }
}
