/*
 * Holds one chat entry as two public strings, an id and a message.
 */
using UnityEngine;

public class ChatData
{
    public string id;
    public string msg;
}
