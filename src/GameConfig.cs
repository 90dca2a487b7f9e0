/*
 * Process-wide static state shared across game code: room type and kind, kick and reconnect flags,
 * platform version counters, and constant chess animation timings.
 */
using UnityEngine;
public class GameConfig : object
{
	public static TypeRoom roomType = TypeRoom.None;
	public static int gameKind;
	public static bool isBeKick = false;
	public const float timeMoveChess = 0.1f;
	public const float timeOpenChess = 0.1f;
	public const float timeMoveChessEat = 0.5f;
	public static bool isReconnect = false;

	public static bool isUploadIOS = false;
	public static int verAndroid = 0;
	public static int verIOS = 0;
}
