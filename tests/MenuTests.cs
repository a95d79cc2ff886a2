/*
 * Drives the start-menu scenes with clicks and typed text. The tests check what the game stores in
 * GarvovoPrefs and which texts and sprite names it shows. They also check what it prints through
 * the plugin stubs ("Alert:", "Share:", "Game services:") and as "Sound:" lines. A bare call to
 * TestGame.Printed is used ahead of a step, so the next call sees only what that step printed.
 * Online parts start a GameServer and a RemotePlayer named Bob in using blocks, so both are
 * stopped even when an assert fails.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class MenuTests
{
    static string TextAt(string path) { return TestGame.Find(path).GetComponent<Text>().text; }
    static string SpriteAt(string path) { return TestGame.Find(path).GetComponent<Image>().sprite.name; }

    [Fact]
    public void AGuestProfileMadeOfflineIsShownAndKeptAfterARestart()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        // Fresh was given no server URL, so the game sees no internet.
        Assert.False(GlobalUtility.isInternet);
        TestGame.Click("Canvas/Login Panel/Guest");
        Assert.Equal("Guest", TestGame.Find("Canvas/Profile Panel/Name").GetComponent<InputField>().text);
        TestGame.Type("Canvas/Profile Panel/Name", "Alice");
        // Picks entry 5 of the country dropdown; the flag shown later is "flag 6", one past the
        // index.
        Program.Command("pick Canvas/Profile Panel/Country Selection Dropdown 5", Host.RunFrames);
        TestGame.Click("Canvas/Profile Panel/Avatars List/Viewport/Content/3");
        TestGame.Printed();
        TestGame.Click("Canvas/Profile Panel/Continue");
        // Continuing offline only raises the alert, yet the profile panel still closes and the
        // profile is kept.
        Assert.Contains("Alert: No Internet.!", TestGame.Printed());
        Assert.Null(GameObject.Find("Canvas/Profile Panel"));

        // Coming online, it registers as a new user rather than taking Bob's record.
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            TestGame.Restart(server.Url);
            TestGame.WaitFor(() => GarvovoPrefs.GetString("GuestID") == "2");
            Assert.Contains("user 2 registered as Alice", server.Output);
        }
        // After the server is gone, the top panel still shows the saved name, flag and avatar.
        Assert.Null(GameObject.Find("Canvas/Login Panel"));
        Assert.Equal("Alice", TextAt("Canvas/Top Panel/Name"));
        Assert.Equal("flag 6", SpriteAt("Canvas/Top Panel/Name/Flag"));
        Assert.Equal("avatar 3", SpriteAt("Canvas/Top Panel/DP"));
    }

    [Fact]
    public void FacebookLoginRegistersTheUserWithItsPictureAndLogoutClearsIt()
    {
        using (GameServer server = new GameServer())
        using (RemotePlayer bob = new RemotePlayer(server.Url, "Bob"))
        {
            TestGame.Fresh(server.Url);
            // With no name set, the first Facebook login fails: the login panel stays and
            // IsLoggedIn stays 0.
            Environment.SetEnvironmentVariable("FB_USER_NAME", null);
            TestGame.ToStartMenu();
            TestGame.Click("Canvas/Login Panel/Facebook");
            Assert.NotNull(GameObject.Find("Canvas/Login Panel"));
            Assert.Equal(0, GarvovoPrefs.GetInt("IsLoggedIn"));

            string picture = Path.GetTempFileName();
            // A one-byte file stands as the picture; it shows as a sprite named "loaded image".
            File.WriteAllBytes(picture, new byte[] { 1 });
            Environment.SetEnvironmentVariable("FB_USER_NAME", "Fay");
            Environment.SetEnvironmentVariable("FB_USER_ID", "42");
            Environment.SetEnvironmentVariable("FB_USER_PICTURE", picture);
            try
            {
                TestGame.Click("Canvas/Login Panel/Facebook");
                TestGame.WaitFor(() => GarvovoPrefs.GetString("GuestID") == "2");
                Assert.Null(GameObject.Find("Canvas/Login Panel"));
                Assert.Equal(("Fay", "loaded image"), (TextAt("Canvas/Top Panel/Name"), SpriteAt("Canvas/Top Panel/DP")));
                Assert.Equal((1, "42"), (GarvovoPrefs.GetInt("LoggedInWithFB"), GarvovoPrefs.GetString("GuestFBID")));
                Assert.Contains("user 2 registered as Fay", server.Output);

                // The login at start sends the profile again, for the same user.
                TestGame.Restart(server.Url);
                // Splitting on the line gives 3 parts only when it appears twice: once for the
                // first login, once after the restart.
                TestGame.WaitFor(() => server.Output.Split("user 2 registered as Fay").Length == 3);
                Assert.True(GlobalUtility.isLoggedInToFacebook);
                Assert.Equal(("Fay", "2"), (TextAt("Canvas/Top Panel/Name"), GlobalUtility.Instance.id));
                // The avatar opens the profile panel, where Logout is.
                TestGame.Click("Canvas/Top Panel/DP");
                TestGame.Click("Canvas/Profile Panel/Logout");
                Assert.NotNull(GameObject.Find("Canvas/Login Panel"));
                Assert.Equal((0, 0), (GarvovoPrefs.GetInt("IsLoggedIn"), GarvovoPrefs.GetInt("LoggedInWithFB")));
                Assert.False(GlobalUtility.isLoggedInToFacebook);
            }
            finally
            {
                // Cleared even on failure, so later tests don't sign in to Facebook.
                Environment.SetEnvironmentVariable("FB_USER_NAME", null);
                Environment.SetEnvironmentVariable("FB_USER_ID", null);
                Environment.SetEnvironmentVariable("FB_USER_PICTURE", null);
            }
        }
    }

    [Fact]
    public void SettingsToggleMusicAndSoundOpenTheirViewsAndCloseAndExitQuits()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        // Transform.Find also reaches inactive children, so the rest position is read before the
        // panel opens.
        Vector3 musicAt = TestGame.Find("Canvas").transform.Find("Setting Panel/Music").localPosition;
        TestGame.Click("Canvas/Menu/Settings");
        // Opening starts the buttons below their rest position; after 1.1 s they are back at it.
        Assert.True(TestGame.Find("Canvas/Setting Panel/Music").transform.localPosition.y < musicAt.y);
        Host.RunSeconds(1.1f);
        Assert.Equal(musicAt, TestGame.Find("Canvas/Setting Panel/Music").transform.localPosition);

        TestGame.Click("Canvas/Setting Panel/Music");
        // The read default is 1, so 0 shows the off state was written.
        Assert.Equal((0, "music off"), (GarvovoPrefs.GetInt("MusicOn", 1), SpriteAt("Canvas/Setting Panel/Music")));
        Assert.Equal(0, Camera.main.GetComponent<AudioSource>().volume);
        TestGame.Click("Canvas/Setting Panel/Sound");
        Assert.Equal((0, "sound off"), (GarvovoPrefs.GetInt("SoundOn", 1), SpriteAt("Canvas/Setting Panel/Sound")));
        TestGame.Printed();
        TestGame.Click("Canvas/Setting Panel/Achievements");
        TestGame.Click("Canvas/Setting Panel/Leaderboard");
        TestGame.Click("Canvas/Setting Panel/Rules");
        string printed = TestGame.Printed();
        // With sound off, these three clicks print no click sound. Turning sound back on makes
        // Close print one.
        Assert.DoesNotContain("Sound: button click", printed);
        Assert.Contains("Game services: achievements view", printed);
        Assert.Contains("Game services: leaderboard view", printed);
        Assert.NotNull(GameObject.Find("Canvas/Rules"));
        TestGame.Click("Canvas/Rules/Back");
        TestGame.Click("Canvas/Setting Panel/Sound");
        TestGame.Click("Canvas/Setting Panel/Close");
        Assert.Contains("Sound: button click", TestGame.Printed());
        Host.RunSeconds(1.2f);
        // Close takes the panel away within 1.2 s.
        Assert.Null(GameObject.Find("Canvas/Setting Panel"));

        TestGame.Click("Canvas/Back");
        Host.RunSeconds(0.6f);
        // Back scales the exit panel up to one within 0.6 s; NO scales it down to zero, and YES
        // asks the host to quit.
        Assert.Equal(Vector3.one, TestGame.Find("Canvas/Exit Panel").transform.localScale);
        TestGame.Click("Canvas/Exit Panel/NO");
        Host.RunSeconds(0.6f);
        Assert.Equal(Vector3.zero, TestGame.Find("Canvas/Exit Panel").transform.localScale);
        TestGame.Click("Canvas/Exit Panel/YES");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ShareRateAndFreeCoinsDoWhatTheirCodeSays()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        TestGame.Printed();
        TestGame.Click("Canvas/Menu/Share");
        TestGame.Click("Canvas/Menu/Rate");
        string printed = TestGame.Printed();
        Assert.Contains("Share: I am Enjoying this awesome ludo game.", printed);
        // Rate opens the store page for the app's own identifier.
        Assert.Contains("Open URL: market://details?id=" + Application.identifier, printed);
        GarvovoPrefs.SetInt("TotalCoins", 5);
        TestGame.Click("Canvas/Menu/Free Coins");
        // The -1 default reads back, so the 5 just saved is gone after Free Coins.
        Assert.Equal(-1, PlayerPrefs.GetInt("TotalCoins", -1));
    }

    [Fact]
    public void TheShopAddsCoinsOnlyForAPaidPurchase()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        TestGame.Click("Canvas/Login Panel/Guest");
        TestGame.Click("Canvas/Profile Panel/Continue");
        TestGame.Click("Canvas/Menu/Shop");
        // Billing answers unpaid by default, so this purchase adds nothing: the shown and stored
        // balance stay at 10000.
        TestGame.Click("Canvas/Shop/1000/Buy");
        Assert.Equal("10000", TextAt("Canvas/Top Panel/Coins"));
        Assert.Equal(10000, GarvovoPrefs.GetInt("TotalCoins", 10000));

        // Billing is one static instance shared by every test, so the paid answer is switched off
        // again in finally.
        NPBinding.Billing.SetAnswerPaidForTest(true);
        try
        {
            TestGame.Click("Canvas/Shop/5000/Buy");
        }
        finally
        {
            NPBinding.Billing.SetAnswerPaidForTest(false);
        }
        // A paid 5000 pack on top of 10000 gives 15000.
        Assert.Equal(15000, GarvovoPrefs.GetInt("TotalCoins"));
        Assert.Equal("15000", TextAt("Canvas/Top Panel/Coins"));
    }

    [Fact]
    public void OnlineButtonsWithoutAServerOnlySayNoInternet()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        TestGame.Printed();
        TestGame.Click("Canvas/Menu/Online Multiplayer");
        TestGame.Click("Canvas/Menu/Play With Friends");
        // Splitting gives one more part than there are alerts: 3 parts means one alert per button.
        Assert.Equal(2, TestGame.Printed().Split("Alert: No Internet.!").Length - 1);
        Assert.Null(GameObject.Find("Canvas/VC Panel"));
        Assert.Null(GameObject.Find("Canvas/Create Or Join Room Panel"));
    }

    [Fact]
    public void ChoosePlayersSwitchesPanelsAndSetsSwapsColoursAndPlays()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        TestGame.Click("Canvas/Menu/Local Multiplayer");
        TestGame.Click("Canvas/Two Players/Red-Yellow Selection");
        // Choosing the Red-Yellow row fills its checkmark and disables the other row's name
        // fields.
        Assert.Equal("checkmark full", SpriteAt("Canvas/Two Players/Red-Yellow Selection/Checkmark"));
        Assert.False(TestGame.Find("Canvas/Two Players/Blue-Green Selection/Blue Name").GetComponent<InputField>().interactable);

        TestGame.Click("Canvas/3P");
        Assert.Null(GameObject.Find("Canvas/Two Players"));
        // The chosen player-count button is greyed.
        Assert.Equal(Color.gray, TestGame.Find("Canvas/3P").GetComponent<Image>().color);
        TestGame.Type("Canvas/Three Players/Player 1/P1 Name", "Cat");
        TestGame.Click("Canvas/Three Players/Player 1/Green Piece");
        TestGame.Click("Canvas/Play");
        // Player 1 chose Green, so the other two seats take Red and Blue; Yellow is left inactive.
        Assert.Equal(("Green Piece", "Red Piece", "Blue Piece"), (GarvovoPrefs.GetString("LM_ThreePlayers_One"), GarvovoPrefs.GetString("LM_ThreePlayers_Two"), GarvovoPrefs.GetString("LM_ThreePlayers_Three")));
        Assert.Equal("Local_Multiplayer", Host.ActiveScene);
        Assert.Equal((true, true, true, false), (LM_Global.isBlueActive, LM_Global.isRedActive, LM_Global.isGreenActive, LM_Global.isYellowActive));
        Assert.Null(GameObject.Find("Canvas/Board/Yellow Piece 1"));

        TestGame.Click("Canvas/Exit");
        TestGame.Click("Canvas/Exit Dialog/YES");
        TestGame.Click("Canvas/Menu/Local Multiplayer");
        TestGame.Click("Canvas/3P");
        // The name typed before playing is still there after leaving and coming back.
        Assert.Equal("Cat", TestGame.Find("Canvas/Three Players/Player 1/P1 Name").GetComponent<InputField>().text);
        TestGame.Click("Canvas/Back");
        Assert.Equal("Start", Host.ActiveScene);
    }

    [Fact]
    public void SnakeAndLadderMenusChoosePlayersAndStartItsScene()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        TestGame.Click("Canvas/Login Panel/Guest");
        TestGame.Type("Canvas/Profile Panel/Name", "Sam");
        // The name typed in the profile panel shows in the snake-and-ladder scene without Continue
        // being pressed.
        TestGame.Click("Canvas/Menu/Snake & Ladder");
        Assert.Equal("Start_Snake_Ladder", Host.ActiveScene);
        Assert.Equal("Sam", TextAt("Canvas/Top Panel/Username"));
        TestGame.Click("Canvas/Menu/Local Multiplayer");
        TestGame.Click("Canvas/3P");
        // With three players, the Red name field is shown and the Yellow one is not.
        Assert.NotNull(GameObject.Find("Canvas/Player Select/Red Name"));
        Assert.Null(GameObject.Find("Canvas/Player Select/Yellow Name"));
        TestGame.Type("Canvas/Player Select/Red Name", "Rob");
        TestGame.Click("Canvas/Play");
        // The name typed in the Red field is saved as SL_P2_Name, so Red is player 2.
        Assert.Equal(("SL_Local_Multiplayer", 3, "Rob"), (Host.ActiveScene, GarvovoPrefs.GetInt("NumberOfLocalPlayers"), GarvovoPrefs.GetString("SL_P2_Name")));

        // Loads the scene directly instead of going back through the menus.
        Host.LoadNow("Start_Snake_Ladder");
        TestGame.Settle();
        TestGame.Click("Canvas/Menu/Vs Computer");
        Assert.Equal(("SL_Local_Multiplayer", 1, 0), (Host.ActiveScene, GarvovoPrefs.GetInt("IsComputerGame"), GarvovoPrefs.GetInt("IsOnlineMultiplayer")));
        Host.LoadNow("Start_Snake_Ladder");
        TestGame.Settle();
        TestGame.Click("Canvas/Menu/Ludo");
        Assert.Equal("Start", Host.ActiveScene);
    }
}
