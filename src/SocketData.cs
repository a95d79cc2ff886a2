/*
 * Groups plain data classes for user, room, turn, piece-move, field-update and chat messages.
 * Apart from the user array and the dp sprite, every field is a public string, including
 * numeric-looking values such as coin and count and flags such as is_open, so callers must parse
 * them. Field names mix snake_case, camelCase and short forms such as rID and uID, and are used as
 * they stand.
 */
using UnityEngine;


public class MySocket
{
    public string user_id;
}

public class UserData
{
    public string name; 
    public string email;
	public string country;
	public string image;
    public string fbid;
    public string coin;
    public string is_quest;
}

public class RoomData
{
    public string uID;
    public string required_player;
    public string connected_player;
    public string is_open;
    public string coin;
}

public class CreatePrivateRoomData
{
    public string uID;
    public string required_player;
    public string connected_player;
    public string is_open;
    public string is_private;
}

public class PrivateRoomData
{
    public string room_id;
    public string uID;
    public string is_private;
}

public class LeaveRoomData
{
    public string rID;
    public string uID;
}

/// <summary>
/// user is the one field here typed as another class from this file; it stays null until assigned.
/// </summary>
public class JoinedRoomData
{
    public string roomID;
    public string status;
    public JoinedRoomUser[] user;
}

/// <summary>
/// createdOn and created_on are separate, unlinked fields.
/// </summary>
public class JoinedRoomUser
{
    public string id; 
    public string user_id; 
    public string room_id; 
    public string createdOn; 
    public string modified_on; 
    public string is_delete; 
    public string name; 
    public string email; 
    public string country; 
    public string image; 
    public string fbid; 
    public string is_quest; 
    public string created_on;
}

/// <summary>
/// The only serializable class here, and the only one holding a Unity Sprite rather than text.
/// </summary>
[System.Serializable]
public class JoinedRoomOpponentData
{
    public string name;
    public string id;
    public string country;
    public Sprite dp;
}

public class UserTurnData
{
    public string room_id; 
    public string player_id; 
    public string count;
}

/// <summary>
/// Has the same fields as UserTurnData, plus piece_id.
/// </summary>
public class UserMovedPieceData
{
    public string room_id; 
    public string player_id; 
    public string piece_id; 
	public string count;
}

public class CoinUpdater
{
    public string user_id;
    public string coin;
}

public class NameUpdater
{
    public string user_id;
    public string name;
}

public class CountryUpdater
{
    public string user_id;
    public string country;
}

/// <summary>
/// Has no text field, only a message_id alongside the room and sender ids.
/// </summary>
public class ChatDataToTransfer 
{
    public string room_id; 
    public string from_player_id; 
    public string message_id; 
}
