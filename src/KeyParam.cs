/// <summary>
/// Gathers the fixed string keys used to name event and message fields, so every part of the
/// program spells each field the same way. Every value is a distinct string, so no two constants
/// stand for the same key.
/// </summary>
public class KeyParam {
    /// <summary>
    /// Each of these nine event keys holds its own identifier as its text, unlike several keys
    /// further down whose text differs from the identifier.
    /// </summary>
    public const string KeyTimeEvent = "KeyTimeEvent";
    public const string KeyContentEvent = "KeyContentEvent";
    public const string KeyNameEvent = "KeyNameEvent";
    public const string KeyMoneyEvent = "KeyMoneyEvent";
    public const string KeyURLEvent = "KeyURLEvent";
    public const string KeyIdEvent = "KeyIdEvent";
    public const string KeyAllEvent = "KeyAllEvent";
    public const string KeyCodeEvent = "KeyCodeEvent";
    public const string KeyListCodeEvent = "KeyListCodeEvent";

    /// <summary>
    /// các tham số truyền đi
    /// </summary>
    public const string DATA = "Data";
    public const string NAME_BOSS = "NameBoss";
    public const string TYPE_BOSS = "TypeBoss";
    public const string GROUP_FISH = "GroupFish";
    public const string BOSS_FISH = "BossFish";
    public const string MONEY_BOSS = "MoneyBoss";    
    public const string MESSAGE = "Message";
    public const string COUNT = "Count";
    public const string TYPE = "Type";
    public const string URL = "Url";
    public const string TITLE = "Title";
    public const string CONTENT = "Content";
    public const string ID_REWARD = "IdReward";
    public const string PASSWORD_ADMIN = "PasswordAdmin";
    public const string ID_MAIL = "IdMail";
    public const string LOGIN_NAME_USER = "LoginNameUser";
    public const string LOGIN_AVATAR_URL = "LoginAvatarUrl";
    public const string LOGIN_AVATAR_DATA = "LoginAvatarData";
    public const string IS_LOGIN = "IsLogin";
    public const string IS_NEW_LOGIN = "IsNewLogin";
    public const string MONEY_ADD_LOGIN = "MoneyAddLogin";
    /// <summary>
    /// The text is "CountConsecutive", so data stored or received under this key carries those
    /// words, not the identifier's.
    /// </summary>
    public const string CONSECUTIVE_LOGIN = "CountConsecutive";
    /// <summary>
    /// These three drop the "KeyIsActiveButton" prefix in their text, so the actual keys are
    /// "IsActivePushCard", "IsActiveIAP" and "IsActiveGetCard".
    /// </summary>
    public const string KeyIsActiveButtonPushCard = "IsActivePushCard";
    public const string KeyIsActiveButtonIAP = "IsActiveIAP";
    public const string KeyIsActiveButtonGetCard = "IsActiveGetCard";
    public const string TYPE_LOGIN = "TypeLogin";
    public const string ID_CONNECT = "IdConnect";
    /// <summary>
    /// "TitleMessage", "Messager" and MESSAGE's "Message" are three separate strings that never
    /// match one another.
    /// </summary>
    public const string TITLE_MESSAGE = "TitleMessage";
    public const string MESSAGER = "Messager";
    public const string TYPE_NOTIFY = "TypeNotify";
    public const string TYPE_GUN = "TypeGun";
    public const string ID_BULLET = "IdBullet";
    public const string TYPE_BULLET = "TypeBullet";
    public const string MONEY_BULLET = "MoneyBullet";
    public const string KEY_REMEMBER_LOGIN_FB = "LoginFB";
    public const string KEY_REMEMBER_LOGIN_GG = "LoginGG";
    public const string KEY_REMEMBER_EXTERNAL_ID = "ExternalID";
    public const string ID_ROOM = "IdRoom";
    public const string ARRAY_DATA = "ArrayData";
    public const string PLAYERS = "Players";
    public const string INFO_PLAYER = "InfoPlayer";
    public const string IS_CHAT_EMOTION = "IsChatEmotion";

    /// <summary>
    /// các tham số truyền về
    /// </summary>
    public const string ROOM_TYPE = "RoomType";
    public const string MONEY_USER = "MoneyUser";
    public const string MAX_MEMBER = "MaxMember";
    public const string TIME = "Time";
    public const string MONEY = "Money";
    public const string PASSWORD = "Password";
    public const string ID_USER = "IdUser";
    public const string ORDER_USER = "OrderUser";
    public const string MY_ORDER = "MyOrder";
    public const string URL_AVATAR_USER = "UrlAvatarUser";
    public const string SUCCESS = "Success";
    public const string IS_CREATE = "IsCreate";
    public const string NAME_USER = "NameUser";
    public const string ID_FRIEND = "IdFriend";
       
    /// <summary>
    /// tham số của cá
    /// </summary>
    public const string ID_FISH = "IdFish";
    /// <summary>
    /// This text matches the TypeFish field name that InforFish writes into its JSON, because
    /// JsonUtility uses field names as keys.
    /// </summary>
    public const string TYPE_FISH = "TypeFish";
    public const string SPEED_FISH = "SpeedFish";
    public const string SCALE_FISH = "ScaleFish";
    /// <summary>
    /// "Ways" also equals the name of CreatePath's list field, which is the top-level key of that
    /// exported JSON.
    /// </summary>
    public const string WAYS = "Ways";

}
