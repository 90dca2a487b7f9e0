/*
 * Static helpers used across the game. They format money and time text and convert between
 * DateTime ticks and epoch-based second or millisecond counts. They also keep sprite caches loaded
 * from Resources folders and keyed by numeric sprite name, give angle helpers for 2D aiming, and
 * run a coroutine that downloads an image as a Sprite. Each Load method must run before its
 * matching Get method, since the dictionaries start null.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Utility
{
    public static SFSObject DataUser;
    static Dictionary<int, Sprite> listIconGame;
    static Dictionary<int, Sprite> listIconChatEmotion;
    static Dictionary<int, Sprite> listIconChatSimpleText;
    /// <summary>
    /// Groups thousands with dots, e.g. 1234567 becomes "1.234.567" where the culture's group
    /// separator is a comma; zero returns "0".
    /// </summary>
    public static string ConvertMoneyFormat(long money)
    {
        string result = string.Empty;
        if (money != 0)
        {
            result = money.ToString("#,##0").Replace(",", ".");
        }
        else
        {
            result = money.ToString();
        }
        return result;
    }

    /// <summary>
    /// Picks a suffix by range with up to two decimals: 12500000000 gives "12.5B", 25000000 gives
    /// "25M" and 150000 gives "150K". Anything under 100000, negatives included, goes to the full
    /// dotted form.
    /// </summary>
    public static string ConvertMoneySortForm(long money)
    {
        if (money >= 10000000000)
        {
            return (money / 1000000000.0).ToString("0.##") + "B";
        }
        if (money < 10000000000 && money >= 10000000)
        {
            return (money / 1000000.0).ToString("0.##") + "M";
        }
        if (money < 10000000 && money >= 100000)
        {
            return (money / 1000.0).ToString("0.##") + "K";
        }
        return ConvertMoneyFormat(money);
    }

    /// <summary>
    /// Returns the characters before the first dot as a string, e.g. "1.234" gives "1"; text with
    /// no dot comes back whole.
    /// </summary>
    public static string ConvertStringToLong(string strMoney)
    {
        string result = string.Empty;
        for (int i = 0; i < strMoney.Length; i++)
        {
            if (strMoney[i] != '.')
            {
                result += strMoney[i];
            }
            else
            {
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Every sprite name must parse as an int and be unique, or int.Parse or Dictionary.Add throws;
    /// calling again rebuilds the cache.
    /// </summary>
    public static void LoadIconGame()
    {
        listIconGame = new Dictionary<int, Sprite>();
        foreach (var item in Resources.LoadAll<Sprite>("ICONGAME"))
        {
            listIconGame.Add(int.Parse(item.name), item);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown kind, unlike the chat getters, which fall back to
    /// key 0.
    /// </summary>
    public static Sprite GetIconGame(int gameKind)
    {
        return listIconGame[gameKind];
    }

    public static void LoadIconChatEmotion()
    {
        listIconChatEmotion = new Dictionary<int, Sprite>();
        foreach (var item in Resources.LoadAll<Sprite>("OutGamePlay/Chat/ICON"))
        {
            listIconChatEmotion.Add(int.Parse(item.name), item);
        }
    }

    public static Sprite GetIconChatEmotion(int idChat)
    {
        if (listIconChatEmotion.ContainsKey(idChat))
            return listIconChatEmotion[idChat];
        return listIconChatEmotion[0];

    }

    public static void LoadIconChatSimpleText()
    {
        listIconChatSimpleText = new Dictionary<int, Sprite>();
        foreach (var item in Resources.LoadAll<Sprite>("Out GamePlay/Chat/SimpleText"))
        {
            listIconChatSimpleText.Add(int.Parse(item.name), item);
        }
    }

    public static Sprite GetIconChatSimpleText(int idChat)
    {
        if (listIconChatSimpleText.ContainsKey(idChat))
            return listIconChatSimpleText[idChat];
        return listIconChatSimpleText[0];

    }

    /// <summary>
    /// Integer division, so 250 gives "2" and 99 gives "0".
    /// </summary>
    public static string ConvertLevel(int score)
    {
        return (score / 100).ToString();
    }
    /// <summary>
    /// Names longer than 10 keep their first 7 characters plus "...", so the result is at most 10
    /// long.
    /// </summary>
    public static string FormatNameUser(string name)
    {
        if (name.Length > 10)
        {
            name = name.Substring(0, 7) + "...";
        }
        return name;
    }

    /// <summary>
    /// Formats seconds as mm:ss, e.g. 125 gives "02:05"; minutes are not wrapped into hours, so
    /// 3725 gives "62:05".
    /// </summary>
    public static string ConvertTime(int sec)
    {
        string result = string.Empty;
        if (sec / 60 < 10)
            result += "0";
        result += sec / 60 + ":";
        if (sec % 60 < 10)
            result += "0";
        result += sec % 60;
        return result;
    }

    /// <summary>
    /// Parsing ignores case and throws if the name is not a member of T.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)System.Enum.Parse(typeof(T), value, true);
    }
    /// <summary>
    /// Seconds since the GMT+7 epoch described below become ticks: 60 gives the epoch's ticks plus
    /// 600000000.
    /// </summary>
    public static long ConvertTimePHPToCShare(int _timePHP)
    {
        return _timePHP * TimeSpan.TicksPerSecond + DateTime.Parse("01/01/1970 07:00:00").Ticks;
    }
    public static string ConvertStringTimePHPToCShare(long _timePHP)
    {
        DateTime time = new DateTime(_timePHP * TimeSpan.TicksPerSecond + DateTime.Parse("01/01/1970 07:00:00").Ticks);
        string result = time.Day.ToString("00") + "/" + time.Month.ToString("00") + "/" + time.Year + "  " + time.Hour.ToString("00") + ":" + time.Minute.ToString("00") + ":" + time.Second.ToString("00");
        return result;
    }

    /// <summary>
    /// Same as the PHP string version, but the input counts milliseconds; the result reads
    /// dd/MM/yyyy, two spaces, then HH:mm:ss.
    /// </summary>
    public static string ConvertStringTimeJavaToCShare(long _timePHP)
    {
        DateTime time = new DateTime(_timePHP * TimeSpan.TicksPerMillisecond + DateTime.Parse("01/01/1970 07:00:00").Ticks);
        string result = time.Day.ToString("00") + "/" + time.Month.ToString("00") + "/" + time.Year + "  " + time.Hour.ToString("00") + ":" + time.Minute.ToString("00") + ":" + time.Second.ToString("00");
        return result;
    }

    public static long ConvertTimeCSharetoJava(long _timeCShare)
    {
        return (_timeCShare - DateTime.Parse("01/01/1970 07:00:00").Ticks) / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// code time PHP ve code time C# khac nhau. Time C# dem tu 01/01/1  con  Time PHP dem tu địa gìơ đc quy định sẵn, ở VN la 01/01/1970 07:00:00
    /// </summary>
    public static int ConvertTimeCShareToPHP(long _CShare)
    {
        long timePHP = ((_CShare) - DateTime.Parse("01/01/1970 07:00:00").Ticks) / TimeSpan.TicksPerSecond;
        return (int)timePHP;
    }
    /// <summary>
    /// Doi thời gian GMT +7 về GMT0
    /// </summary>
    public static long ConvertTimeGMT7to0(long time)
    {
        return time - 7 * TimeSpan.TicksPerHour;
    }
    /// <summary>
    /// Doi thời gian GMT0 về GMT +7
    /// </summary>
    public static long ConvertTimeGMT0to7(long time)
    {
        return time + 7 * TimeSpan.TicksPerHour;
    }
    /// <summary>
    /// Degrees from start to end in -180..180, measured from the +x axis; a target straight above
    /// gives 90.
    /// </summary>
    public static float AngleTarget(Vector3 posStart, Vector3 posEnd)
    {
        return Mathf.Atan2(posEnd.y - posStart.y, posEnd.x - posStart.x) * Mathf.Rad2Deg;
    }
    public static Quaternion EulerQuaternion(Vector3 posStart, Vector3 posEnd)
    {
        float angle = (Mathf.Atan2(posEnd.y - posStart.y, posEnd.x - posStart.x)) * Mathf.Rad2Deg;
        // Subtracting 90 makes a target straight above give zero rotation, so an object's up axis
        // points at the target.
        return Quaternion.Euler(0, 0, angle - 90);
    }

    /// <summary>
    /// Run with StartCoroutine. The callback gets a sprite with a bottom-left pivot at 100 pixels
    /// per unit, or null on a download error or missing texture. The request is disposed after the
    /// callback.
    /// </summary>
    public static IEnumerator IELoadSprite(string urlImage, System.Action<Sprite> result)
    {
        WWW www = new WWW(urlImage);
        yield return www;
        if (www.error == null)
        {
            // Each read of www.texture makes a new texture, so it is read once.
            Texture2D texture = www.texture;
            if (texture != null)
            {
                result(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0), 100f));
            }
            else
            {
                result(null);
            }

        }
        else
        {
            result(null);
        }
        www.Dispose();
    }

}
