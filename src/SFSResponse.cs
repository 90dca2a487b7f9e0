/*
 * Static link between the fishing game and the server. ExecuteCMD sends an incoming command name
 * to the matching GameManager handler. The other methods each build one SFSObject and send it
 * under a fixed command name.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class SFSResponse
{
    static Dictionary<string, int> df;
    /// <summary>
    /// Commands with no matching case are logged and ignored. "EatBoss" is handled by EventBossDie,
    /// and the outgoing name "PlayerBuller" matches its incoming case.
    /// </summary>
    public static void ExecuteCMD(SFSObject dataObj, string cmd, GameManager game)
    {
        Debug.Log(cmd);
        switch (cmd)
        {
            case "PlayerJoinRoom":
                game.EventPlayerJoinRoom(dataObj);
                break;
            case "CreateFish":
                game.EventCreateFish(dataObj);
                break;
            case "PlayerBuller":
                game.EventPlayerBullet(dataObj);
                break;
            case "PlayerEatFish":
                game.EventPlayerEatFish(dataObj);
                break;
            case "PlayerLeaveRoom":
                game.EventPlayerLeaveRoom(dataObj);
                break;
            case "PlayerChangeGun":
                game.EventPlayerChangeGun(dataObj);
                break;
            case "CreateBoss":
                game.EventCreateBoss(dataObj);
                break;
            case "StartBoss":
                game.EventStartBoss(dataObj);
                break;
            case "UpdateBoss":
                game.EventUpdateBoss(dataObj);
                break;
            case "EatBoss":
                game.EventBossDie(dataObj);
                break;
        }
    }
    //outroom
    public static void LeaveRoom()
    {
        SFSObject objOutRoom = new SFSObject();
        SmartFoxConnection.SendReadyMsg("PlayerLeaveRoom", objOutRoom);
    }
    //shoot gun
    public static void PlayerBullet(Vector3 pos, int type)
    {
        // Sends the shot position as three floats plus the local player's order, so receivers can
        // tell whose bullet it is.
        SFSObject obj = new SFSObject();
        obj.PutInt("TypeBullet", type);
        obj.PutFloat("x", pos.x);
        obj.PutFloat("y", pos.y);
        obj.PutFloat("z", pos.z);
        obj.PutInt("OrderUser", GameManager.instance.MyOrder);
        SmartFoxConnection.SendReadyMsg("PlayerBuller", obj);
    }
    //shoot fish
    public static void PlayerShootFish(Bullet bullet, Fish fish)
    {
        // Only the client that fired the bullet reports the hit, so each hit is sent once instead
        // of by every client that sees the collision.
        if (GameManager.instance.MyOrder == bullet.player.orderPlayer)
        {
            SFSObject obj = new SFSObject();
            obj.PutInt("IdBullet", bullet.idBullet);
            obj.PutInt("IdFish", fish.idFish);
            SmartFoxConnection.SendReadyMsg("PlayerShootFish", obj);
        }
    }
    //change gun
    public static void PlayerChangeGun(int typeGun)
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("TypeGun", typeGun);
        SmartFoxConnection.SendReadyMsg("PlayerChangeGun", obj);
    }
    //send charging card
    public static void SendChargingCard(string typeCard, string seriCard, string numberCard)
    {
        // The card type, serial and number are sent as plain strings along with the logged-in
        // user's id.
        SFSObject obj = new SFSObject();
        obj.PutUtfString("type_card", typeCard);
        obj.PutUtfString("seri_card", seriCard);
        obj.PutUtfString("number_card", numberCard);
        obj.PutInt("IdUser", Global.userLogin.IdUser);
        SmartFoxConnection.SendReadyMsg("CharngingCard", obj);
    }
}
