/*
 * Four xUnit tests each start a GameServer, drive the game through TestGame and Host, and check
 * the game's objects, prefs and printed output against the server's Output log. Every server lives
 * in a using block, so no test shares server state with another. The last test disposes its server
 * early to cut the connection during a match.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests
{
    [Fact]
    public void AGuestRegistersWithTheServerAndARestartKeepsItsIdAndName()
    {
        using (GameServer server = new GameServer())
        {
            TestGame.Fresh(server.Url);
            TestGame.ToStartMenu();
            Assert.True(GlobalUtility.isConnectedToAmazonServers);
            // With zero guests counted, the test expects the default name Guest0 and id 1 for the
            // first guest.
            Assert.Equal("0", GlobalUtility.Instance.totalNumberOfGuestsOnServer);
            TestGame.Click("Canvas/Login Panel/Guest");
            Assert.Equal("Guest0", TestGame.Find("Canvas/Profile Panel/Name").GetComponent<InputField>().text);
            TestGame.Type("Canvas/Profile Panel/Name", "Zoe");
            TestGame.Click("Canvas/Profile Panel/Continue");
            // Prefs and server output are checked only after the profile panel is gone, so they
            // are read once Continue has finished.
            TestGame.WaitFor(() => GameObject.Find("Canvas/Profile Panel") == null);
            Assert.Equal(("1", 1), (GarvovoPrefs.GetString("GuestID"), GarvovoPrefs.GetInt("IsLoggedIn")));
            Assert.Contains("user 1 registered as Zoe", server.Output);
            Assert.DoesNotContain("BLOCKED", TestGame.Printed());

            // After the restart the saved GuestID and IsLoggedIn are expected to skip the login
            // panel and restore id and name.
            TestGame.Restart(server.Url);
            Assert.Null(GameObject.Find("Canvas/Login Panel"));
            Assert.Equal(("1", "Zoe"), (GlobalUtility.Instance.id, GlobalUtility.Instance.name));
            TestGame.Click("Canvas/Top Panel/DP");
            TestGame.Type("Canvas/Profile Panel/Name", "Zed");
            Program.Command("pick Canvas/Profile Panel/Country Selection Dropdown 3", Host.RunFrames);
            GlobalUtility.Instance.AddCoins(-100);
            // The later checks wait for the coin line: starting from 10000, the added -100 reaches
            // the server as 9900.
            TestGame.WaitFor(() => server.Output.Contains("user 1 coin 9900"));
            Assert.Contains("user 1 name Zed", server.Output);
            Assert.Contains("user 1 country 3", server.Output);
        }
    }

    [Fact]
    public void ANewerServerVersionShowsTheUpdateAlertOnce()
    {
        using (GameServer server = new GameServer("9.9"))
        {
            TestGame.Fresh(server.Url);
            TestGame.ToStartMenu();
            Host.RunFrames(5);
            string printed = TestGame.Printed();
            // Split returns one more piece than there are matches, so a Length of 2 means the
            // alert was printed exactly once.
            Assert.Equal(2, printed.Split("Alert: Good News..!").Length);
            Assert.Contains("Open URL: market://details?id=", printed);
        }
    }

    [Fact]
    public void AUserTheServerListsAsBlockedGetsTheBlockedAlertAndTheGameQuits()
    {
        // Blocking "1" targets the first guest, who registers with id 1.
        using (GameServer server = new GameServer(blockedUsers: "1"))
        {
            TestGame.Fresh(server.Url);
            TestGame.ToStartMenu();
            TestGame.Click("Canvas/Login Panel/Guest");
            TestGame.Click("Canvas/Profile Panel/Continue");
            TestGame.WaitFor(() => Host.QuitRequested);
            Assert.Contains("Alert: BLOCKED..!", TestGame.Printed());
        }
    }

    [Fact]
    public void LosingTheServerInAMatchPutsTheGameOnHoldAndTheBannerCountsDown()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            OnlineMatchTests.Register(server, "Ann");
            OnlineMatchTests.MeetInARandomRoom(bob);
            Assert.Equal(Vector3.zero, TestGame.Find("Canvas/Connection Lost").transform.localScale);

            // Disposing the server mid-match cuts the connection while both players are still in
            // the room.
            server.Dispose();
            TestGame.WaitFor(() => GlobalUtility.Instance.gameOnHold);
            Host.RunSeconds(2.1f);
            Assert.Equal(Vector3.one, TestGame.Find("Canvas/Connection Lost").transform.localScale);
            Assert.StartsWith("Connection Lost please wait. Reconnecting", TestGame.Find("Canvas/Connection Lost/Text").GetComponent<Text>().text);
            // A range, not one value, lets the countdown vary with frame timing.
            Assert.InRange(GlobalUtility.Instance.holdTime, 26, 28);
            Assert.False(GlobalUtility.isInternet);
        }
    }
}
