/*
 * Plain data holder for one user's profile: id, name, avatar URL and loaded sprite, email, money,
 * experience, friend count and ad count. The properties only wrap private fields with no checks,
 * and Global.userLogin holds the logged-in instance.
 */
using UnityEngine;

public class UserModel  {

    private int idUser = 0;
    private string userName;

    private string urlAvatar;
    public string email;

    /// <summary>
    /// Money is a long, matching the long amounts that Utility formats.
    /// </summary>
    private long money = 0;

    public int exp;
    public int friend;

    private Sprite spriteAvatar;

    int numAds;

    public Sprite SpriteAvatar
    {
        get
        {
            return spriteAvatar;
        }

        set
        {
            spriteAvatar = value;
        }
    }
    public int IdUser
    {
        get
        {
            return idUser;
        }

        set
        {
            idUser = value;
        }
    }

    public string UserName
    {
        get
        {
            return userName;
        }

        set
        {
            userName = value;
        }
    }

    public string UrlAvatar
    {
        get
        {
            return urlAvatar;
        }

        set
        {
            urlAvatar = value;
        }
    }
    public long Money
    {
        get
        {
            return money;
        }

        set
        {
            money = value;
        }
    }

    public int NumAds
    {
        get
        {
            return numAds;
        }

        set
        {
            numAds = value;
        }
    }

  
}
