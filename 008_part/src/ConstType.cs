/*
 * Holds global static settings: the last enter type (initially -1), the game channel and the
 * activity id.
 */
using UnityEngine;
public class ConstType
{
	public static int Last_Enter_Type = -1;
	public static GameChannel gameChannel = GameChannel.GAME_CHANNEL_UC;
    public static int activityId = 2;
}
