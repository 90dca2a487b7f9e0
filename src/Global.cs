/*
 * Static app-wide state: the logged-in user, login type codes, feature flags and daily-bonus
 * values, read and written from anywhere.
 */
using Sfs2X.Entities.Data;

public class Global
{
    public static UserModel userLogin = null;
    public const int TYPE_LOGIN_DEVICE = 1;
    public const int TYPE_LOGIN_FACEBOOK = 2;
    public const int TYPE_LOGIN_GOOGLE_PLUS = 3;


    public static bool isActivePushCard;
    public static bool isActiveIAP;
    public static bool isActiveGetCard;
    public static int moneyDailyBonus;
    public static int loginCountConsecutive;
}
