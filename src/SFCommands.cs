/// <summary>
/// Names each custom command exchanged with the game server as a string constant, grouped by
/// feature: purchases, admin events, codes and rewards, then mail, reward cards, fish and bullets,
/// the boss, rooms and players, notices and ping, friends, chat and a database request. Only the
/// text of each constant exists at run time, so editing a value changes the command itself, while
/// renaming an identifier changes nothing the server sees.
/// </summary>
public class SFCommands {
	public const string CMD_CREATE_IAP = "CreateIAP";
	public const string CMD_SEND_IAP_SUCCESS = "SendIAPSuccess";
	public const string CMD_RESEND_IAP_SUCCESS = "ResendIAPSuccess";
	public const string CMD_CREATE_EVENT = "CreateEvent";
	public const string CMD_EDIT_EVENT = "EditEvent";
	public const string CMD_DELETE_EVENT = "DeleteEvent";
	public const string CMD_USER_PUT_CODE = "UserPutCode";
	public const string CMD_SEND_CODE_USER = "SendCodeUser";
	public const string CMD_GET_ALL_EVENT = "GetAllEvent";
	public const string CMD_GET_ALL_CODE = "GetAllCode";
	public const string CMD_ADMIN_CREATE_CODE = "AdminCreateCode";
	public const string GET_LIST_REQUEST_REWARD = "GetListRequestReward";
	public const string ADMIN_ACCEPT_REWARD = "AdminAcceptReward";
	public const string ADMIN_NOT_ACCEPT_REWARD = "AdminNotAcceptReward";

	public const string GET_MAIL = "GetMail";
	public const string NEW_MAIL = "NewMail";
	public const string DELETE_MAIL = "DeleteMail";
	public const string READ_MAIL = "ReadMail";
	public const string SEND_MAIL = "SendMail";
	
	public const string GET_INFO_REWARD = "GetInfoReward";
	public const string USER_REQUEST_REWARD = "UserRequestReward";
	public const string CHARGING_CARD = "CharngingCard";
	
	public const string CREATE_FISH = "CreateFish";
	/// <summary>
	/// The command text is "PlayerBuller"; that string, not the identifier's spelling, is what has
	/// to match.
	/// </summary>
	public const string PLAYER_BULLET = "PlayerBuller";
	public const string PLAYER_SHOOT_FISH = "PlayerShootFish";
	public const string PLAYER_EAT_FISH = "PlayerEatFish";
	public const string PLAYER_CHANGE_GUN = "PlayerChangeGun";

	/// <summary>
	/// Boss commands are separate strings from the fish commands above, and "GroupFishBoss" differs
	/// from KeyParam's GroupFish and BossFish keys.
	/// </summary>
	public const string CREATE_BOSS = "CreateBoss";
	public const string START_BOSS = "StartBoss";
	public const string UPDATE_BOSS = "UpdateBoss";
	public const string EAT_BOSS = "EatBoss";
	public const string GROUP_FISH_BOSS = "GroupFishBoss";

	public const string PLAYER_LEAVE_ROOM = "PlayerLeaveRoom";
	public const string PLAYER_DISCONNECT = "PlayerDisconnect";
	public const string REQUEST_QUICK_GAME = "RequestQuickGame";
	public const string GET_LIST_ROOM = "GetListRoom";
	public const string CREATE_ROOM = "CreateRoom";
	public const string PLAYER_JOIN_ROOM = "PlayerJoinRoom";
	public const string AUTO_JOIN_ROOM = "AutoJoinRoom";
	public const string PLAYER_ONLINE = "PlayerOnline";
	public const string INVITE_USER_JOIN_ROOM = "InviteUserJoinRoom";
	public const string PLAYER_FREE = "PlayerFree";

	public const string SEND_NOTIFY_TOP = "SendNotifyTop";
	/// <summary>
	/// The text is "SendNotifycation", which differs from SEND_NOTIFY_TOP's "SendNotifyTop".
	/// </summary>
	public const string SEND_NOTIFICATION = "SendNotifycation";
	/// <summary>
	/// PING is a plain string like the others, and nothing here sets how often it is sent.
	/// </summary>
	public const string PING = "Ping";	

	public const string ADD_FRIEND = "AddFriend";

	public const string PLAYER_CHATTING = "PlayerChatting";
	public const string PLAYER_BUZZ = "PlayerBuzz";

	public const string REQUEST_DB = "RequestDB";

	
}
