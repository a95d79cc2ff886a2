/*
 * Online matches between the game, registered as Ann, and RemotePlayer clients on a GameServer. A
 * remote player sends events with Emit and waits for the game's events with WaitFor, which returns
 * the event's JSON object. Register must come first, since it makes a fresh game pointed at that
 * server. MeetInARandomRoom then needs the main menu Register leaves and the starting 10000 coins.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineMatchTests
{
    /// <summary>A random-room request of that player for that player count and fee.</summary>
    public static RoomData Room(RemotePlayer p, string players, string coin)
    {
        // Every field is a string. connected_player "1" counts the requester itself, and is_open
        // "1" asks for an open room.
        return new RoomData { uID = p.Id, required_player = players, connected_player = "1", is_open = "1", coin = coin };
    }

    /// <summary>The game registers as a guest with this name.</summary>
    internal static void Register(GameServer server, string name)
    {
        TestGame.Fresh(server.Url);
        TestGame.ToStartMenu();
        TestGame.Click("Canvas/Login Panel/Guest");
        TestGame.Type("Canvas/Profile Panel/Name", name);
        TestGame.Click("Canvas/Profile Panel/Continue");
        // The profile panel closing is taken as the sign that registration is done.
        TestGame.WaitFor(() => GameObject.Find("Canvas/Profile Panel") == null);
    }

    /// <summary>Ann (the game) takes a 100-coin random room and Bob joins it; returns the room id.</summary>
    internal static string MeetInARandomRoom(RemotePlayer bob)
    {
        TestGame.Click("Canvas/Menu/Online Multiplayer");
        TestGame.Click("Canvas/VC Panel/Play");
        TestGame.Click("Canvas/VC Panel/Play");
        TestGame.Click("Canvas/Online Room Select/Room 100");
        // Entering the 100-coin room takes the fee at once (10000 − 100 = 9900) and starts the
        // wait timer, shown as "00 : 59".
        Assert.Equal((9900, "00 : 59"), (GarvovoPrefs.GetInt("TotalCoins"), TestGame.Find("Canvas/Online 2 Players/Timer/Text").GetComponent<Text>().text));
        bob.Emit("requestForJoinRoom", Room(bob, "2", "100"));
        // Bob's reply carries the id of the room both were matched into.
        string room = (string)bob.WaitFor("joinedRoom")["roomID"];
        TestGame.WaitFor(() => Host.ActiveScene == "Local_Multiplayer");
        // Two frames let the match scene set itself up before the asserts.
        Host.RunFrames(2);
        return room;
    }

    static string TextAt(string path) { return TestGame.Find(path).GetComponent<Text>().text; }

    [Fact]
    public void TwoPlayersMeetInARandomRoomPlayTheSameBoardAndChat()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            Register(server, "Ann");
            string room = MeetInARandomRoom(bob);
            // Ann, already in the room, plays Blue; Bob's server id is on the Green pieces.
            Assert.Equal("Blue", GarvovoPrefs.GetString("UserControlled"));
            Assert.Equal(bob.Id, Ludo.Piece("Green", 2).userServerID);
            Assert.Equal("Canvas/2 Player Online Turn", Ludo.TurnPanel);

            Ludo.Roll(6);
            // Ann's roll goes to the other side with her id and the value.
            JObjectAssert(bob.WaitFor("transferCurrentTurnData"), "count", "6", "player_id", GlobalUtility.Instance.id);
            // While a rolled 6 waits for a move, clicking Ann's dice is refused.
            Assert.EndsWith("not interactable", TestGame.Click("Canvas/2 Player Online Turn/Blue Turn"));
            Ludo.Move("Blue", 1);
            JObjectAssert(bob.WaitFor("transferPieceMoveData"), "piece_id", "1", "count", "6");
            // The 6 put Blue 1 on square 1; 2 more takes it to 3, and without a six the turn
            // passes to Green.
            Ludo.Roll(2);
            Host.RunSeconds(1);
            Assert.Equal(3, Ludo.Piece("Blue", 1).currentlyPlacedID);
            Assert.Equal("Green", Ludo.Turn);
            Assert.False(TestGame.Find("Canvas/2 Player Online Turn/Green Turn").GetComponent<Button>().interactable);

            // Bob's turns come in a burst.
            foreach (string count in new[] { "6", "6", "5" })
            {
                bob.Emit("transferCurrentTurnData", new UserTurnData { room_id = room, player_id = bob.Id, count = count });
                bob.Emit("transferPieceMoveData", new UserMovedPieceData { room_id = room, player_id = bob.Id, piece_id = "2", count = count });
            }
            TestGame.WaitFor(() => Ludo.Turn == "Blue", 20);
            Assert.Equal(LM_Global.greenStartingPoint + 11, Ludo.Piece("Green", 2).currentlyPlacedID);
            Assert.Equal(0, Ludo.Piece("Green", 1).currentlyPlacedID);

            TestGame.Click("Canvas/2 Player Online Turn/Chat");
            TestGame.Click("Canvas/Messages Panel/BG/All Messages/Hello!");
            // Ann's "Hello!" is sent as message id 0; Bob's id 2 shows on her side as "Well
            // played!".
            Assert.Equal("0", (string)bob.WaitFor("transferChatData")["message_id"]);
            Assert.Equal("Hello!", TextAt("Canvas/2 Player Online Turn/BG/message box/Text"));
            bob.Emit("transferChatData", new ChatDataToTransfer { room_id = room, from_player_id = bob.Id, message_id = "2" });
            TestGame.WaitFor(() => GameObject.Find("Canvas/2 Player Online Turn/BG/message box opponent") != null);
            Assert.Equal("Well played!", TextAt("Canvas/2 Player Online Turn/BG/message box opponent/Text"));

            // Bob dropping out puts the game on hold.
            bob.Dispose();
            TestGame.WaitFor(() => GlobalUtility.Instance.gameOnHold);
        }
    }

    static void JObjectAssert(Newtonsoft.Json.Linq.JObject data, string key1, string value1, string key2, string value2)
    {
        Assert.Equal((value1, value2), ((string)data[key1], (string)data[key2]));
    }

    [Fact]
    public void APrivateRoomCodeIsShownAndTheOtherPlayerJoinsByIt()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            Register(server, "Ann");
            TestGame.Click("Canvas/Menu/Play With Friends");
            TestGame.Click("Canvas/Create Or Join Room Panel/Create");
            // Creating a private room takes the 100-coin fee: 10000 − 100 = 9900.
            Assert.Equal(9900, GarvovoPrefs.GetInt("TotalCoins"));
            TestGame.Click("Canvas/VC Panel/Play");
            TestGame.Click("Canvas/VC Panel/Play");
            // The code arrives from the server; one frame lets the panel's text update.
            TestGame.WaitFor(() => GlobalUtility.Instance.roomID != 0);
            Host.Frame();
            Assert.Equal("Room Code : " + GlobalUtility.Instance.roomID, TextAt("Canvas/Private Room Response/Data BG/Code"));
            TestGame.Printed();
            TestGame.Click("Canvas/Private Room Response/Share");
            // Share puts the room code in the shared text.
            Assert.Contains("Room code is = " + GlobalUtility.Instance.roomID, TestGame.Printed());
            TestGame.Click("Canvas/Private Room Response/Play");

            // Bob joining by the code starts the match scene.
            bob.Emit("requestForJoiningPrivateRoom", new PrivateRoomData { room_id = "" + GlobalUtility.Instance.roomID, uID = bob.Id, is_private = "1" });
            TestGame.WaitFor(() => Host.ActiveScene == "Local_Multiplayer");
        }
    }

    [Fact]
    public void AJoinerTypesTheCodeOfAnotherPlayersPrivateRoom()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            // Bob creates the room first, and its code comes back in his reply.
            bob.Emit("requestForCreatingPrivateRoom", new CreatePrivateRoomData { uID = bob.Id, required_player = "2", connected_player = "1", is_open = "1", is_private = "1" });
            string code = (string)bob.WaitFor("privateRoomCreated")["room_id"];
            Register(server, "Ann");
            TestGame.Click("Canvas/Menu/Play With Friends");
            TestGame.Click("Canvas/Create Or Join Room Panel/Join");
            TestGame.Type("Canvas/Private Room Join/Room Code", code);
            TestGame.Click("Canvas/Private Room Join/Play");
            // The room's two players count, not the four picked here.
            TestGame.Click("Canvas/VC Panel/Choose Players/4 Players");
            TestGame.Click("Canvas/VC Panel/Play");
            TestGame.Click("Canvas/VC Panel/Play");
            TestGame.WaitFor(() => Host.ActiveScene == "Local_Multiplayer");
            Host.RunFrames(2);
            // The joiner plays Green and pays the same 100 fee, while Bob, the creator, is Blue
            // and moves first.
            Assert.Equal(("Green", 9900), (GarvovoPrefs.GetString("UserControlled"), GarvovoPrefs.GetInt("TotalCoins")));
            Assert.Equal("Canvas/2 Player Online Turn", Ludo.TurnPanel);
            Assert.Equal("Blue", Ludo.Turn);
            Assert.Equal("Blue", LM_Global.GetGameController().GetComponent<LM_TurnManager>().FindColorByID(bob.Id));
        }
    }

    [Fact]
    public void TheWinnerOfAnOnlineMatchIsPaidFromTheBetAndCounted()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            Register(server, "Ann");
            MeetInARandomRoom(bob);
            // Ann's win lifts the balance from 9900 after the fee to 10150. It also counts one
            // multiplayer win and reports it as score 1 to the ludo_vs_multiplayer leaderboard.
            Ludo.FinishAllButOne("Blue");
            TestGame.Printed();
            Ludo.Roll(1);
            Host.RunSeconds(1);
            Assert.True(LM_Global.isGameOver);
            Assert.Equal(("Ann", "Bob"), (LM_Global.winner1Name, LM_Global.winner2Name));
            Assert.Equal((10150, 1), (GarvovoPrefs.GetInt("TotalCoins"), GarvovoPrefs.GetInt("LudoVSMultiplayer")));
            Assert.Contains("Game services: score 1 to ludo_vs_multiplayer", TestGame.Printed());
        }
    }

    [Fact]
    public void SnakeAndLadderPlayersMeetInTheirOwnRandomRoom()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            Register(server, "Ann");
            TestGame.Click("Canvas/Menu/Snake & Ladder");
            TestGame.Click("Canvas/Menu/Online Multiplayer");
            TestGame.Click("Canvas/Online Room Select/Room 500");
            // No one comes in 60 s: the wait gives up and leaves the room.
            Host.RunSeconds(61);
            Assert.False(GlobalUtility.Instance.isConnectedInRoom);

            TestGame.Click("Canvas/Menu/Online Multiplayer");
            TestGame.Click("Canvas/Online Room Select/Room 500");
            // Bob sends the Ludo request too, yet the game still lands in the snake-and-ladder
            // scene.
            bob.Emit("requestForJoinRoom", Room(bob, "2", "500"));
            bob.Emit("sL_RequestForJoinRoom", Room(bob, "2", "500"));
            TestGame.WaitFor(() => Host.ActiveScene == "SL_Local_Multiplayer");
            // The balance is 10000 less two 500-coin fees, one for each room entered.
            Assert.Equal(("Bob", 9000), (GlobalUtility.Instance.opponents[0].name, GarvovoPrefs.GetInt("TotalCoins")));
        }
    }

    [Fact]
    public void FourPlayersStartOnlyWhenAllThreeOpponentsHaveJoinedAndTakeTheirSeatColours()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        using (RemotePlayer cid = new RemotePlayer(server.Url, "Cid"))
        using (RemotePlayer dan = new RemotePlayer(server.Url, "Dan"))
        {
            Register(server, "Ann");
            TestGame.Click("Canvas/Menu/Online Multiplayer");
            TestGame.Click("Canvas/VC Panel/Choose Players/4 Players");
            TestGame.Click("Canvas/VC Panel/Play");
            TestGame.Click("Canvas/VC Panel/Play");
            TestGame.Click("Canvas/Online Room Select/Room 100");
            // Choosing four players shows the four-seat waiting panel.
            Assert.NotNull(GameObject.Find("Canvas/Online 4 Players/P3"));
            foreach (RemotePlayer other in new[] { bob, cid })
                other.Emit("requestForJoinRoom", Room(other, "4", "100"));
            Host.RunSeconds(0.5f);
            // With two of three opponents in, the match hasn't started.
            Assert.Equal("Start", Host.ActiveScene);
            dan.Emit("requestForJoinRoom", Room(dan, "4", "100"));
            TestGame.WaitFor(() => Host.ActiveScene == "Local_Multiplayer");
            Host.RunFrames(2);
            LM_TurnManager turns = LM_Global.GetGameController().GetComponent<LM_TurnManager>();
            // Seats follow join order: Ann Blue, Bob Red, Cid Green, Dan Yellow.
            Assert.Equal(new[] { "Blue", "Red", "Green", "Yellow" }, new[] { turns.FindColorByID(GlobalUtility.Instance.id), turns.FindColorByID(bob.Id), turns.FindColorByID(cid.Id), turns.FindColorByID(dan.Id) });
            Assert.Equal("Canvas/Online Turn", Ludo.TurnPanel);
        }
    }
}
