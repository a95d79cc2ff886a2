/*
 * Holds four string fields: an id, required and connected player values, and an open flag.
 */
using UnityEngine;

public class PlayData
{
    public string uID;
    public string required_player;
    public string connected_player;
    public string is_open;
}
