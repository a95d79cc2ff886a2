/*
 * Runs the main menu of a board game: sign-in and profile setup at start, and the route from
 * choosing a mode to either loading a local game scene or entering online matchmaking. A mode
 * button first sets isOnlineMultiplayer and isPrivateRoom, then the player-count and color panels
 * fill vsComputerPlayers and choosenColor. VC_Play_Clicked reads all four fields, so those entry
 * handlers must run before it. Profile, coins and room id live on the GlobalUtility singleton and
 * are mirrored into GarvovoPrefs, and the Update* methods copy them into several panels at once.
 * Online joins are answered by callbacks such as UserJoinedRoomCompleted and
 * GotPrivateRoomResponse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Garvovo;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.IO;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

/// <summary>
/// Main-menu controller. It reads and writes the persisted profile, coin and mode keys in
/// GarvovoPrefs, and the game scene reads those keys back. Most button handlers tell which button
/// fired by the name of EventSystem.current.currentSelectedGameObject, so renaming a button or its
/// parent in the scene changes which branch runs.
/// </summary>
public class StartMainCamera : MonoBehaviour
{
    /// <summary>
    /// When set, Update compares the server version with Application.version once per scene, and
    /// only after a non-empty server version has arrived.
    /// </summary>
    public bool canCheckForLatestVersion;

    public GameObject exitPanel;

    [Header("Setting Panel")]
    public GameObject settingPanel;
    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    /// <summary>
    /// Seconds used both for the settings open and close tweens and for the delay before the panel
    /// is deactivated.
    /// </summary>
    float settingAnimationTime = 1;

    [Header("Choose Players Panel")]
    public GameObject vcChoosePlayersPanel;
    public GameObject vcChooseColorPanel;
    public GameObject onlineRoomSelectPanel;
    public GameObject online4PlayersFindingPlayer;
    public GameObject online2PlayersFindingPlayer;
    public GameObject playVsFriendsPanel;
    public GameObject privateRoomResponsePanel;
    public GameObject privateRoomJoinPanel;
    public GameObject shopPanel;
    public GameObject rulesPanel;

    /// <summary>
    /// Set by VC_ColorChanged to the clicked object's name and written to the UserControlled key
    /// when play is confirmed.
    /// </summary>
    string choosenColor = "White";
    /// <summary>
    /// Holds the chosen player count, 2 or 4. Despite its name it also sizes online rooms and picks
    /// the two- or four-player finding panel.
    /// </summary>
    [HideInInspector]
    public int vsComputerPlayers = 2;

    [Header("Login Panel")]
    public GameObject loginPanel;

    [Header("Profile Panel")]
    public GameObject profilePanel;

    [Header("Top Panel")]
    public GameObject topPanel;

    /// <summary>
    /// When true, online searches start a 60-second countdown that closes every overlay when it
    /// runs out.
    /// </summary>
    public bool onlineMultiplayerProtectedByTimer;

    /// <summary>
    /// versionChecked makes the version check run only once. blockedDialogOnScreen stops the
    /// blocked alert from being raised again on every frame while it is showing.
    /// </summary>
    bool isOnlineMultiplayer, versionChecked, blockedDialogOnScreen;

    /// <summary>
    /// Runs when the menu scene loads. It clears the last game's mode keys, restores or requests
    /// sign-in, leaves any online room still joined and starts the sound, purchase and game-center
    /// services.
    /// </summary>
    void Start()
    {
        // These four keys are what VC_Play_Clicked writes, so clearing them here means a game can
        // only start from a fresh selection in this menu.
        GarvovoPrefs.DeleteKey("IsComputerGame");
        GarvovoPrefs.DeleteKey("UserControlled");
        GarvovoPrefs.DeleteKey("NumberOfLocalPlayers");
        GarvovoPrefs.DeleteKey("LM_TwoPlayers_ColorSet");

        // The dropdown is stored on GlobalUtility so other code can reach the country options
        // without this panel.
        Dropdown allCountries = profilePanel.transform.Find("Country Selection Dropdown").gameObject.GetComponent<Dropdown>();
        GlobalUtility.allCountryDropDown = allCountries;

        // A missing IsLoggedIn key reads as 0, so a first launch shows the login panel. A
        // returning user gets the stored profile, and a Facebook session is re-opened if the
        // profile was made that way.
        if (GarvovoPrefs.GetInt("IsLoggedIn", 0) == 1)
        {
            loginPanel.SetActive(false);
            SetDefaultData(true);
            if (GarvovoPrefs.GetInt("LoggedInWithFB") == 1 && !GlobalUtility.isLoggedInToFacebook)
            {
                GlobalUtility.Instance.fBManager.LoginWithFacebbok();
            }
        }
        else
        {
            loginPanel.SetActive(true);
        }

        // Returning to the menu from a game may leave the client in a room, which would clash with
        // a new matchmaking request.
        if (GlobalUtility.Instance.isConnectedInRoom)
        {
            GlobalUtility.Instance.LeaveRoom();
        }

        GlobalUtility.Instance.soundManager.ChangeSoundVolume();
        GlobalUtility.Instance.soundManager.ChangeMusicVolume();

        GlobalUtility.Instance.InitializeIAP();

        GlobalUtility.Instance.socialManager.InitializeGameCenter();
    }

    /// <summary>
    /// Polls each frame for two asynchronous server results: the latest version string and the
    /// blocked flag.
    /// </summary>
    void Update()
    {
        if (canCheckForLatestVersion && !versionChecked)
        {
            if (GlobalUtility.isInternet)
            {
                // An empty serverVersion means the reply has not come yet, so versionChecked stays
                // false and the check repeats on the next frame. With no internet the check gives
                // up at once.
                if (!string.IsNullOrEmpty(GlobalUtility.Instance.serverVersion))
                {
                    if (GlobalUtility.Instance.serverVersion != Application.version)
                    {
                        Debug.Log("server version = " + GlobalUtility.Instance.serverVersion + "\nlocal version = " + Application.version);

                        NPBinding.UI.ShowAlertDialogWithSingleButton("Good News..!", "There is a new version avaialble. Please go to the store & download it."
                                                , "Download Now.!", delegate (string _buttonPressed)
                                                {
                                                    Debug.Log("Alert dialog closed. ButtonPressed=" + _buttonPressed);
                                                    Application.OpenURL("market://details?id=" + Application.identifier);
                                                });
                    }
                    // Set whether or not the versions differ, so the update dialog is shown at
                    // most once per scene. For example, server 1.3 against local 1.2 shows it
                    // once, while 1.2 against 1.2 shows nothing.
                    versionChecked = true;
                }
            }
            else
            {
                versionChecked = true;
            }
        }

        // is_blocked is filled by SetDefaultData from the IsBlocked key or by server replies. The
        // flag is cleared in the callback just before the app quits.
        if (!blockedDialogOnScreen && GlobalUtility.Instance.is_blocked == 1)
        {
            blockedDialogOnScreen = true;
            NPBinding.UI.ShowAlertDialogWithSingleButton("BLOCKED..!", "You are blocked from the game. You can not play this game anymore. Please quit the game now."
                                                            , "QUIT", delegate (string _buttonPressed)
                                                            {
                                                                blockedDialogOnScreen = false;
                                                                Application.Quit();
                                                            });
        }
    }

    public void LogInWithFacebookClicked()
    {
        GlobalUtility.Instance.fBManager.LoginWithFacebbok();
        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

    /// <summary>
    /// Starts a new guest profile: SetDefaultData(false) resets the stored guest data, then the
    /// panel's name field is prefilled.
    /// </summary>
    public void PlayAsGuest()
    {
        profilePanel.SetActive(true);
        loginPanel.SetActive(false);
        SetDefaultData(false);
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Runs after SetDefaultData, so this overwrites the name field with the same Guest plus
        // server guest count value that was just stored as GuestName.
        profilePanel.transform.Find("Name").gameObject.GetComponent<InputField>().text = "Guest" + GlobalUtility.Instance.totalNumberOfGuestsOnServer;
    }

    public void ProfilePictureClicked()
    {
        profilePanel.SetActive(true);
        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

    public void NoAdsClicked()
    {
        Debug.Log("remove ads");
        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

    public void MoreCoinsClicked()
    {
        Debug.Log("get more coins.");
        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

    /// <summary>
    /// Serves the Back, NO and YES buttons of the exit flow, told apart by the clicked object's
    /// name. Any other name only plays the click sound.
    /// </summary>
    public void ExitButton()
    {
        GameObject clickedObject = EventSystem.current.currentSelectedGameObject;
        string buttonName = clickedObject.name;

        if (buttonName == "Back")
        {
            // Scale is reset before each tween so the pop-in starts from zero even if a previous
            // tween left the panel partly scaled. The NO branch does the same from one.
            exitPanel.transform.localScale = Vector3.zero;
            GUITween.ScaleTo(exitPanel, GUITween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));
        }
        else if (buttonName == "NO")
        {
            exitPanel.transform.localScale = Vector3.one;
            GUITween.ScaleTo(exitPanel, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.easeInBack, "islocal", true));
        }
        else if (buttonName == "YES")
        {
            Debug.Log("Quit the game.");
            Application.Quit();
        }

        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

    /// <summary>
    /// Entry for both the versus-computer and public online modes. Only a button named Online
    /// Multiplayer needs a server connection; any other name is treated as versus computer.
    /// </summary>
    public void VS_ComputerOrMultiplayerClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        bool shouldProceed = false;

        GameObject clickedObject = EventSystem.current.currentSelectedGameObject;
        string buttonName = clickedObject.name;
        if (buttonName == "Online Multiplayer")
        {
            if (GlobalUtility.isConnectedToAmazonServers)
            {
                isOnlineMultiplayer = true;
                shouldProceed = true;
            }
            else
            {
                shouldProceed = false;
                NPBinding.UI.ShowAlertDialogWithSingleButton("No Internet.!", "You are not connnected to internet. So, you can not play Online mode."
                                                                , "OK", delegate (string _buttonPressed)
                                                                {
                                                                    Debug.Log("Alert dialog closed. ButtonPressed=" + _buttonPressed);
                                                                });
            }
        }
        else
        {
            isOnlineMultiplayer = false;
            shouldProceed = true;
        }

        // Cleared even when the online check fails, so a private-room flag from an earlier visit
        // cannot leak into a public or offline game.
        isPrivateRoom = false;

        if (shouldProceed)
        {
            GameObject vcChoosePLayersParent = vcChoosePlayersPanel.transform.parent.gameObject;
            vcChoosePLayersParent.SetActive(true);
            vcChoosePlayersPanel.SetActive(true);
            vcChoosePlayersPanel.transform.localScale = Vector3.one;
            GUITween.ScaleFrom(vcChoosePlayersPanel, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

            vcChooseColorPanel.SetActive(false);
            GUITween.ScaleFrom(vcChoosePLayersParent.transform.Find("Back").gameObject, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));
            GUITween.ScaleFrom(vcChoosePLayersParent.transform.Find("Play").gameObject, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

            // Each time the panel opens it defaults to two players, which also updates the
            // selected markers and plays the click sound a second time.
            VC_NumberOfPlayersChanged(2);
        }
    }

    public void LocalMultiplayerClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        SceneManager.LoadScene("LM_Choose_Players");
    }

    /// <summary>
    /// Entry for the play-with-friends flow. It only opens the create-or-join panel; the entry fee
    /// is taken later in CreatePrivateRoom or JoinPrivateRoom.
    /// </summary>
    public void PlayWithFriendsClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        bool shouldProceed = false;

        GameObject clickedObject = EventSystem.current.currentSelectedGameObject;
        if (GlobalUtility.isConnectedToAmazonServers)
        {
            isOnlineMultiplayer = true;
            shouldProceed = true;
        }
        else
        {
            shouldProceed = false;
            NPBinding.UI.ShowAlertDialogWithSingleButton("No Internet.!", "You are not connnected to internet. So, you can not play Online mode."
                                                            , "OK", delegate (string _buttonPressed)
                                                            {
                                                                Debug.Log("Alert dialog closed. ButtonPressed=" + _buttonPressed);
                                                            });
        }

        // Marks the creator path: a later VC_Play_Clicked sends a create-room request instead of
        // joining a public room.
        isPrivateRoom = true;

        if (shouldProceed)
        {
            playVsFriendsPanel.SetActive(true);
        }
    }

    public void LeaderboardClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        GlobalUtility.Instance.socialManager.ShowLeaderBoardsUI();
    }

    /// <summary>
    /// Refreshes the toggle sprites from the stored prefs, then slides each child up from 375 units
    /// below while rotating it.
    /// </summary>
    public void SettingClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        settingPanel.SetActive(true);

        SetMusicSprite();
        SetSoundSprite();

        for (int i = 0; i < settingPanel.transform.childCount; i++)
        {
            GameObject child = settingPanel.transform.GetChild(i).gameObject;
            // DismissSettingPanel leaves every child at scale zero, so scale has to be restored
            // before they can be animated back in.
            child.transform.localScale = Vector3.one;
            GUITween.MoveFrom(child, GUITween.Hash("x", 0f, "y", -375f, "z", 0f, "time", settingAnimationTime, "easetype", GUITween.EaseType.spring, "islocal", true));
            GUITween.RotateBy(child, GUITween.Hash("x", 0f, "y", 0f, "z", 1f, "time", settingAnimationTime, "easetype", GUITween.EaseType.spring, "islocal", true));
        }
    }

    public void SnakeAndLadderClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        SceneManager.LoadScene("Start_Snake_Ladder");
    }

    public void RateClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void ShareClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.NativeSharing("I am Enjoying this awesome ludo game. You must try it. Get it from below links." +
            "\niOS = itms-apps://itunes.apple.com/id" + Application.identifier +
            "\nAndroid = https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void LikeClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("like me");
    }

    public void FreeCoinsClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("free coins here.");
        PlayerPrefs.DeleteAll();
        Debug.Log("player prefs cleared. this is temporary solution.");
    }

    public void Setting_AchievementClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.socialManager.ShowAchievemnetsUI();
    }

    public void Setting_LeaderboardClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.socialManager.ShowLeaderBoardsUI();
    }

    public void Setting_LikeClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("settings like clicked.");
    }

    public void Setting_MoreGameClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("settings more games clicked.");
    }

    /// <summary>
    /// Flips MusicOn between 1 and 0. A missing key counts as 1, so the first press on a fresh
    /// install turns music off.
    /// </summary>
    public void Setting_MusicClicked()
    {
        GarvovoPrefs.SetInt("MusicOn", GarvovoPrefs.GetInt("MusicOn", 1) == 1 ? 0 : 1);
        SetMusicSprite();
        GlobalUtility.Instance.soundManager.ChangeMusicVolume();
    }

    void SetMusicSprite()
    {
        settingPanel.transform.Find("Music").gameObject.GetComponent<Image>().sprite
                   = (GarvovoPrefs.GetInt("MusicOn", 1) == 1) ? musicOnSprite : musicOffSprite;
    }

    public void Setting_SoundClicked()
    {
        GarvovoPrefs.SetInt("SoundOn", GarvovoPrefs.GetInt("SoundOn", 1) == 1 ? 0 : 1);
        SetSoundSprite();
        GlobalUtility.Instance.soundManager.ChangeSoundVolume();
    }

    void SetSoundSprite()
    {
        settingPanel.transform.Find("Sound").gameObject.GetComponent<Image>().sprite
                   = (GarvovoPrefs.GetInt("SoundOn", 1) == 1) ? soundOnSprite : soundOffSprite;
    }

    public void Setting_RulesClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("settings rules clicked");
        rulesPanel.SetActive(true);
    }

    public void Setting_PrivacyClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("settings privacy clicked.");
    }

    public void Setting_EmailClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("settings email clicked.");
    }

    /// <summary>
    /// Shrinks every child with an ease-in-back tween, then deactivates the whole panel once the
    /// tween has had time to finish.
    /// </summary>
    public void DismissSettingPanel()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        for (int i = 0; i < settingPanel.transform.childCount; i++)
        {
            GameObject child = settingPanel.transform.GetChild(i).gameObject;

            GUITween.ScaleTo(child, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", settingAnimationTime, "easetype", GUITween.EaseType.easeInBack, "islocal", true));
        }

        // The extra 0.1 seconds lets the scale tween end before the panel is deactivated.
        // Deactivating it earlier would cut the animation short.
        Invoke("DisableSettingPanelNow", settingAnimationTime + 0.1f);
    }

    void DisableSettingPanelNow()
    {
        settingPanel.SetActive(false);
    }

    public void ShowShop()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("show shop here.");
        shopPanel.SetActive(true);
    }

    /// <summary>
    /// The product id comes from the clicked button's parent name in the shop layout. For example,
    /// a parent named 500 gives coins.500.
    /// </summary>
    public void PurchaseProduct()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GameObject clickedObject = EventSystem.current.currentSelectedGameObject;
        string productType = "coins." + clickedObject.transform.parent.gameObject.name;
        GlobalUtility.Instance.BuyProduct(productType);
    }

    /// <summary>
    /// Shared exit from every matchmaking and overlay panel, also called by ReduceTime on timeout.
    /// It stops the countdown, hides all overlays and leaves any joined room.
    /// </summary>
    public void VC_Back_Clicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        CancelInvoke("ReduceTime");
        vcChoosePlayersPanel.transform.parent.gameObject.SetActive(false);
        onlineRoomSelectPanel.SetActive(false);
        online4PlayersFindingPlayer.SetActive(false);
        online2PlayersFindingPlayer.SetActive(false);
        playVsFriendsPanel.SetActive(false);
        privateRoomResponsePanel.SetActive(false);
        privateRoomJoinPanel.SetActive(false);
        shopPanel.SetActive(false);
        rulesPanel.SetActive(false);

        if (GlobalUtility.Instance.isConnectedInRoom)
        {
            GlobalUtility.Instance.LeaveRoom();
        }
    }

    /// <summary>
    /// Two-step button. The first press moves from player count to color selection; the second
    /// press, with the color panel showing, stores the choice and starts the game or matchmaking.
    /// </summary>
    public void VC_Play_Clicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        // Both panels share one Play button, so which one is active decides the step.
        if (vcChoosePlayersPanel.activeSelf)
        {
            vcChoosePlayersPanel.SetActive(false);
            vcChooseColorPanel.SetActive(true);
            vcChooseColorPanel.transform.localScale = Vector3.one;
            GUITween.ScaleFrom(vcChooseColorPanel, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

            //But set blue player's checked status.
            VC_ColorChanged(vcChooseColorPanel.transform.Find("Blue").gameObject);
        }
        else if (vcChooseColorPanel.activeSelf)
        {
            // These keys are the hand-off to the next scene. Start deletes them again on the next
            // menu visit.
            GarvovoPrefs.SetString("UserControlled", choosenColor);
            if (vsComputerPlayers == 2)
            {
                // Two-player games use fixed color pairs. For example, choosing Green stores
                // Blue-Green, while choosing Red or Yellow stores Red-Yellow.
                GarvovoPrefs.SetString("LM_TwoPlayers_ColorSet", (choosenColor == "Blue" || choosenColor == "Green") ? "Blue-Green" : "Red-Yellow");
            }
            GarvovoPrefs.SetInt("IsComputerGame", 1);
            GarvovoPrefs.SetInt("NumberOfLocalPlayers", vsComputerPlayers);
            GarvovoPrefs.SetInt("IsOnlineMultiplayer", isOnlineMultiplayer ? 1 : 0);

            if (isOnlineMultiplayer)
            {
                vcChoosePlayersPanel.transform.parent.gameObject.SetActive(false);

                // Three online routes: a public game with roomID 0 opens the entry-fee room list;
                // a nonzero roomID, set by the join-by-code flow, joins that private room; the
                // private creator path asks the server to create a room.
                if (!isPrivateRoom)
                {
                    // roomID is left nonzero by JoinPrivateRoom's code entry, which also sets
                    // isPrivateRoom to false so play lands here rather than in the create branch.
                    if (GlobalUtility.Instance.roomID == 0)
                    {
                        onlineRoomSelectPanel.SetActive(true);
                    }
                    else
                    {
                        GlobalUtility.Instance.RequestForJoiningPrivateRoom();
                        AnimateOnlineFindingPlayers();
                        StartOnlineTimer();
                    }
                }
                else
                {
                    // The response panel stays up until GotPrivateRoomResponse fills in the room
                    // code the server returns.
                    privateRoomResponsePanel.SetActive(true);
                    GlobalUtility.Instance.RequestForCreatingPrivateRoom(vsComputerPlayers);
                }
            }
            else
            {
                SceneManager.LoadScene("Local_Multiplayer");
            }
        }
    }

    /// <summary>
    /// Called from a room tile in the online room list. The tile's entry fee is read from its own
    /// label, checked against the coin balance, taken, and then a random-room request is sent.
    /// </summary>
    public void OnlineMultiplayerPlayClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        // The label must read exactly "Entry : " followed by digits; for example, "Entry : 500"
        // gives 500. int.Parse throws on anything else.
        int entryAmount = int.Parse(EventSystem.current.currentSelectedGameObject.transform.Find("Entry Amount").gameObject.GetComponent<Text>().text.Replace("Entry : ", string.Empty));
        if (GlobalUtility.Instance.totalCoins >= entryAmount)
        {
            onlineRoomSelectPanel.SetActive(false);

            AnimateOnlineFindingPlayers();

            GlobalUtility.Instance.lastBetAmount = entryAmount;
            // The fee is taken before the join request goes out, and lastBetAmount keeps the stake
            // for use after the match.
            GlobalUtility.Instance.AddCoins((-1) * entryAmount);

            Debug.Log("entry amount = " + entryAmount);

            // Reloads totalCoins from the TotalCoins key rather than keeping the in-memory value,
            // then refreshes both coin labels.
            UpdateCoinsEveryWhere();

            StartOnlineTimer();

            //Send a request to server for joining random room.
            GlobalUtility.Instance.RequestForJoinRoom(vsComputerPlayers, entryAmount);
        }
        else
        {
            Debug.Log("buy coins.");
            ShowShop();
        }
    }

    /// <summary>
    /// Shows the finding panel that fits the player count and starts the searching animation on
    /// each opponent slot.
    /// </summary>
    void AnimateOnlineFindingPlayers()
    {
        // Any count other than 2 uses the four-player panel.
        GameObject onlineFindingPlayerPanel = (vsComputerPlayers == 2) ? online2PlayersFindingPlayer : online4PlayersFindingPlayer;
        onlineFindingPlayerPanel.SetActive(true);
        // timerGo is set only here, and ReduceTime writes through it, so this must run before
        // StartOnlineTimer.
        timerGo = onlineFindingPlayerPanel.transform.Find("Timer").gameObject;
        // Slots are named P1 and up, and the local player has the separate Me slot. So two players
        // animate only P1, and four animate P1 to P3.
        for (int i = 1; i < vsComputerPlayers; i++)
        {
            onlineFindingPlayerPanel.transform.Find("P" + i).gameObject.GetComponent<OnlinePlayerFindingAnimation>().StartAnimating();
        }
    }

    /// <summary>
    /// Does nothing unless onlineMultiplayerProtectedByTimer is set. Otherwise it resets the
    /// countdown and ticks ReduceTime at once and then every second.
    /// </summary>
    void StartOnlineTimer()
    {
        if (onlineMultiplayerProtectedByTimer)
        {
            //Start Process to automatically disconnect & close the screen if user is not getting any opponents in 60 seconds.
            timeRemaining = 60;
            InvokeRepeating("ReduceTime", 0f, 1f);
        }
    }

    /// <summary>
    /// Timer display object of the active finding panel; its first child holds the countdown text.
    /// </summary>
    GameObject timerGo;
    int timeRemaining = 60;
    /// <summary>
    /// Counts down one per tick. Starting from 60, the first 60 ticks show 00 : 59 down to 00 : 0,
    /// and the 61st tick finds zero and closes everything through VC_Back_Clicked, which also
    /// cancels the repeat.
    /// </summary>
    void ReduceTime()
    {
        if (timeRemaining >= 1)
        {
            timeRemaining--;
            timerGo.transform.GetChild(0).gameObject.GetComponent<Text>().text = "00 : " + timeRemaining;
        }
        else if (timeRemaining == 0)
        {
            VC_Back_Clicked();
        }
    }

    /// <summary>
    /// Sets the player count and toggles the selected marker. It assumes only 2 and 4 exist:
    /// picking 4 shows the marker under 4 Players and hides it under 2 Players.
    /// </summary>
    public void VC_NumberOfPlayersChanged(int numberOfPlayers)
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        vsComputerPlayers = numberOfPlayers;
        // The child name is built from the number, so the scene must contain children named
        // exactly 2 Players and 4 Players, each with a selected child.
        vcChoosePlayersPanel.transform.Find(string.Empty + numberOfPlayers + " Players").Find("selected").gameObject.SetActive(true);
        vcChoosePlayersPanel.transform.Find(string.Empty + ((numberOfPlayers == 2) ? 4 : 2) + " Players").Find("selected").gameObject.SetActive(false);
    }

    /// <summary>
    /// Radio-button behavior for the color tiles. Among the siblings named Blue, Red, Green or
    /// Yellow, only the clicked one keeps its checked marker visible.
    /// </summary>
    public void VC_ColorChanged(GameObject go)
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        List<GameObject> gosToSetActiveFalse = new List<GameObject>();

        // Only the four color names are collected, so other siblings such as labels are never
        // searched for a checked child.
        for (int i = 0; i < go.transform.parent.childCount; i++)
        {
            GameObject child = go.transform.parent.GetChild(i).gameObject;
            string name = child.name;
            if (name == "Blue" || name == "Red" || name == "Green" || name == "Yellow")
            {
                gosToSetActiveFalse.Add(child);
            }
        }

        foreach (GameObject obj in gosToSetActiveFalse)
        {
            obj.transform.Find("checked").gameObject.SetActive((obj == go) ? true : false);
        }

        // The object's name becomes the stored color, so a tile must be named exactly as the color
        // the game scene expects.
        choosenColor = go.name;
    }

    /// <summary>
    /// True only on the private-room creator path. It is cleared by the public entry and by
    /// join-by-code, and read by VC_Play_Clicked.
    /// </summary>
    public bool isPrivateRoom = false;

    /// <summary>
    /// Creator path for a private room. It needs at least 100 coins, takes them up front and then
    /// opens the normal player-count panel; isPrivateRoom is already true from
    /// PlayWithFriendsClicked.
    /// </summary>
    public void CreatePrivateRoom()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        // With fewer than 100 coins nothing is taken and the shop opens instead.
        if (GlobalUtility.Instance.totalCoins >= 100)
        {
            playVsFriendsPanel.SetActive(false);

            GameObject vcChoosePLayersParent = vcChoosePlayersPanel.transform.parent.gameObject;
            vcChoosePLayersParent.SetActive(true);
            vcChoosePlayersPanel.SetActive(true);
            vcChoosePlayersPanel.transform.localScale = Vector3.one;
            GUITween.ScaleFrom(vcChoosePlayersPanel, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

            vcChooseColorPanel.SetActive(false);
            GUITween.ScaleFrom(vcChoosePLayersParent.transform.Find("Back").gameObject, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));
            GUITween.ScaleFrom(vcChoosePLayersParent.transform.Find("Play").gameObject, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

            GlobalUtility.Instance.lastBetAmount = 100;
            GlobalUtility.Instance.AddCoins((-1) * 100);
            UpdateCoinsEveryWhere();

            VC_NumberOfPlayersChanged(2);
        }
        else
        {
            Debug.Log("buy coins");
            ShowShop();
        }
    }

    /// <summary>
    /// Handles three buttons that share this handler, told apart by the name of the clicked
    /// button's parent panel. A parent with any other name does nothing beyond the click sound.
    /// </summary>
    public void JoinPrivateRoom()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        GameObject parentGO = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
        string parentName = parentGO.name;

        // Create Or Join Room Panel charges the 100-coin fee and opens code entry; Private Room
        // Response swaps the code display for the finding panel; Private Room Join reads the code
        // and goes on to player selection.
        switch (parentName)
        {
            case "Create Or Join Room Panel":
                if (GlobalUtility.Instance.totalCoins >= 100)
                {
                    playVsFriendsPanel.SetActive(false);
                    privateRoomJoinPanel.SetActive(true);

                    GlobalUtility.Instance.lastBetAmount = 100;
                    GlobalUtility.Instance.AddCoins((-1) * 100);
                    UpdateCoinsEveryWhere();
                }
                else
                {
                    Debug.Log("buy coins");
                    ShowShop();
                }
                break;
            // The room creator dismisses the code display and waits on the finding panel that
            // matches the chosen player count. This case starts no countdown.
            case "Private Room Response":
                if (vsComputerPlayers == 2)
                {
                    online2PlayersFindingPlayer.SetActive(true);
                }
                else
                {
                    online4PlayersFindingPlayer.SetActive(true);
                }

                privateRoomResponsePanel.SetActive(false);
                break;
            case "Private Room Join":
                // The room code must be all digits. Empty or non-numeric text leaves the panel
                // open for another code. By this point the 100 coins were already taken when the
                // join panel opened.
                if (!int.TryParse(privateRoomJoinPanel.transform.Find("Room Code").gameObject.GetComponent<InputField>().text, out GlobalUtility.Instance.roomID))
                    break;

                // Reached only with a parsed numeric code already stored in roomID.
                privateRoomJoinPanel.SetActive(false);

                // Clearing isPrivateRoom with a nonzero roomID sends the later Play press down the
                // join-existing-room branch instead of create.
                isPrivateRoom = false;
                isOnlineMultiplayer = true;

                GameObject vcChoosePLayersParent = vcChoosePlayersPanel.transform.parent.gameObject;
                vcChoosePLayersParent.SetActive(true);
                vcChoosePlayersPanel.SetActive(true);
                vcChoosePlayersPanel.transform.localScale = Vector3.one;
                GUITween.ScaleFrom(vcChoosePlayersPanel, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

                vcChooseColorPanel.SetActive(false);
                GUITween.ScaleFrom(vcChoosePLayersParent.transform.Find("Back").gameObject, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));
                GUITween.ScaleFrom(vcChoosePLayersParent.transform.Find("Play").gameObject, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", GUITween.EaseType.spring, "islocal", true));

                VC_NumberOfPlayersChanged(2);

                break;
        }
    }

    /// <summary>
    /// Shares an invite text that ends with the current roomID, so it is meaningful only after
    /// GotPrivateRoomResponse has a code to show.
    /// </summary>
    public void SharePrivateRoom()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.NativeSharing("I am Enjoying this awesome ludo game. You must try it. Get it from below links." +
            "\niOS = itms-apps://itunes.apple.com/id" + Application.identifier +
            "\nAndroid = https://play.google.com/store/apps/details?id=" + Application.identifier +
            "\nI am inviting you tom compete with me in private room. Room code is = " + GlobalUtility.Instance.roomID);
    }

    /// <summary>
    /// Copies the stored identity into GlobalUtility. A returning user keeps the stored name; a new
    /// guest gets the blocked flag cleared, avatar 1, and a name built from the server's guest
    /// count.
    /// </summary>
    void SetDefaultData(bool isLoggedIn)
    {
        GlobalUtility.Instance.id = GarvovoPrefs.GetString("GuestID", "1");
        GlobalUtility.Instance.email = GarvovoPrefs.GetString("GuestEmail", "guestuser@email.com");
        GlobalUtility.Instance.fbid = GarvovoPrefs.GetString("GuestFBID", "fbID");
        GlobalUtility.Instance.is_blocked = GarvovoPrefs.GetInt("IsBlocked", 0);

        if (isLoggedIn)
        {
            GlobalUtility.Instance.name = GarvovoPrefs.GetString("GuestName", "Guest");
            UpdateName();
            UpdateCountryFlag();
            UpdateDP();
            UpdateCoinsEveryWhere();
            Debug.Log("country flag set in start for guest & id = " + GarvovoPrefs.GetInt("GuestCountry"));
        }
        else
        {
            // A fresh guest starts unblocked, so Update's blocked check will not fire on stale
            // data.
            GarvovoPrefs.SetInt("IsBlocked", 0);

            GarvovoPrefs.SetString("GuestDP", "1");
            UpdateDP();

            GarvovoPrefs.SetString("GuestName", "Guest" + GlobalUtility.Instance.totalNumberOfGuestsOnServer);
            GlobalUtility.Instance.name = GarvovoPrefs.GetString("GuestName", "Guest");
            UpdateName();
            UpdateCountryFlag();
            UpdateCoinsEveryWhere();
            Debug.Log("country flag set in start NOT for guest & id = " + GarvovoPrefs.GetInt("GuestCountry"));
        }
    }

    /// <summary>
    /// Stores the new name locally and on the server every time. The on-screen labels refresh only
    /// while the profile panel is visible.
    /// </summary>
    public void NameChanged(string newName)
    {
        GlobalUtility.Instance.name = newName;
        GarvovoPrefs.SetString("GuestName", newName);
        GlobalUtility.Instance.UpdateUserNameOnServers();

        if (profilePanel.activeSelf)
        {
            UpdateName();
            Debug.Log("name changed locally. send to servers now.");
        }
        Debug.Log("name changed locally. send to servers now.");
    }

    /// <summary>
    /// Stores the country index at once, but the flag refresh and the server update happen only
    /// while the profile panel is open.
    /// </summary>
    public void CountryChanged(int index)
    {
        GlobalUtility.Instance.countryFlagID = index;
        GarvovoPrefs.SetInt("GuestCountry", index);

        if (profilePanel.activeSelf)
        {
            UpdateCountryFlag();
            Debug.Log("country changed locally. send to servers now.");
            GlobalUtility.Instance.UpdateCountryOnServers();
        }
    }

    /// <summary>
    /// Avatar tiles are named by their id, so the clicked tile's name is saved as GuestDP. Facebook
    /// users keep their downloaded photo and the click changes nothing.
    /// </summary>
    public void ProfilePictureChanged()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GameObject clickedObject = EventSystem.current.currentSelectedGameObject;

        if (GarvovoPrefs.GetInt("LoggedInWithFB") == 0)
        {
            GarvovoPrefs.SetString("GuestDP", clickedObject.name);
            UpdateDP();
            Debug.Log("profile picture changed locally. send to servers now.");
        }
        else
        {
            Debug.Log("Logged in with facebook. So it will use your real photo.");
        }
    }

    public void LogoutFromFacebookClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.fBManager.LogoutFromFacebook();
    }

    /// <summary>
    /// Closes the profile. Facebook users just close it; guests online push their data to the
    /// server and wait for UserRegistrationCompleted; guests offline are marked logged in locally.
    /// </summary>
    public void ContinueProfileClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        if (GarvovoPrefs.GetInt("IsLoggedIn") == 1 && GarvovoPrefs.GetInt("LoggedInWithFB") == 1)
        {
            profilePanel.SetActive(false);
        }
        else if (GlobalUtility.isInternet)
        {
            Debug.Log("continue profile page.");
            // name and email are read here but not passed on; UpdateUser receives only the avatar,
            // the Facebook id, coins and the blocked flag.
            string name = profilePanel.transform.Find("Name").gameObject.GetComponent<InputField>().text;
            string email = GarvovoPrefs.GetString("GuestEmail", "guestuser@email.com");
            int countryFlagID = GarvovoPrefs.GetInt("GuestCountry", 202);
            string dpID = GarvovoPrefs.GetString("GuestDP", "1");
            string fbid = string.Empty + GarvovoPrefs.GetString("GuestFBID", GlobalUtility.Instance.totalNumberOfGuestsOnServer);
            int totalCoins = GarvovoPrefs.GetInt("TotalCoins", 10000);
            int is_blocked = 1;
            GlobalUtility.Instance.UpdateUser(dpID, fbid, totalCoins, is_blocked);
        }
        else
        {
            // Setting IsLoggedIn here means the next launch takes the logged-in path in Start even
            // though the server was never told.
            profilePanel.SetActive(false);
            GarvovoPrefs.SetInt("IsLoggedIn", 1);
            NPBinding.UI.ShowAlertDialogWithSingleButton("No Internet.!", "Your data is saved locally. It will not be updated on servers since you are not connected to internet."
                                                            , "OK", delegate (string _buttonPressed)
                                                            {
                                                                Debug.Log("Alert dialog closed. ButtonPressed=" + _buttonPressed);
                                                            });
        }
    }

    /// <summary>
    /// Server callback after a profile update. It refreshes the shared labels; only guests get
    /// their avatar refreshed and the panel closed here.
    /// </summary>
    public void UserRegistrationCompleted()
    {
        UpdateName();
        UpdateCountryFlag();
        UpdateCoinsEveryWhere();

        if (GarvovoPrefs.GetInt("LoggedInWithFB") == 0)
        {
            UpdateDP();
            profilePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Writes GlobalUtility's name into the profile field, the top bar and the Me slot of both
    /// finding panels so every screen stays in step.
    /// </summary>
    public void UpdateName()
    {
        GameObject nameInputField = profilePanel.transform.Find("Name").gameObject;
        nameInputField.GetComponent<InputField>().text = GlobalUtility.Instance.name;
        topPanel.transform.Find("Name").gameObject.GetComponent<Text>().text = GlobalUtility.Instance.name;
        online2PlayersFindingPlayer.transform.Find("Me").Find("Name").gameObject.GetComponent<Text>().text = GlobalUtility.Instance.name;
        online4PlayersFindingPlayer.transform.Find("Me").Find("Name").gameObject.GetComponent<Text>().text = GlobalUtility.Instance.name;
    }

    /// <summary>
    /// Picks the profile picture and copies it to the profile panel, top bar and both finding
    /// panels.
    /// </summary>
    public void UpdateDP()
    {
        GameObject DPList = profilePanel.transform.Find("Avatars List").Find("Viewport").Find("Content").gameObject;

        // Facebook users use the photo cached as dp.jpg and fall back to the avatar chosen in
        // GuestDP when that file is absent. Their dpID is always facebook_dp.
        if (GarvovoPrefs.GetInt("LoggedInWithFB") == 1)
        {
            string filePath = Application.persistentDataPath + "//" + "dp.jpg";
            if (File.Exists(filePath))
            {
                byte[] bytes = File.ReadAllBytes(filePath);
                // LoadImage replaces the texture's size with the image's own, and the sprite is
                // cut from the bottom-left 128 by 128 area with its pivot at the corner.
                Texture2D texture = new Texture2D(128, 128);
                texture.LoadImage(bytes);
                GlobalUtility.Instance.dp = Sprite.Create(texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
            }
            else
            {
                // The avatar list's children are named by avatar id, so the id stored in GuestDP
                // (default 1) is looked up by name.
                GlobalUtility.Instance.dp = DPList.transform.Find(GarvovoPrefs.GetString("GuestDP", "1")).gameObject.GetComponent<Image>().sprite;
            }
            GlobalUtility.Instance.dpID = "facebook_dp";
        }
        else
        {
            GlobalUtility.Instance.dp = DPList.transform.Find(GarvovoPrefs.GetString("GuestDP", "1")).gameObject.GetComponent<Image>().sprite;
            GlobalUtility.Instance.dpID = GarvovoPrefs.GetString("GuestDP", "1");
        }
        GameObject DP = profilePanel.transform.Find("DP").gameObject;
        DP.GetComponent<Image>().sprite = GlobalUtility.Instance.dp;
        topPanel.transform.Find("DP").gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.dp;
        online2PlayersFindingPlayer.transform.Find("Me").gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.dp;
        online4PlayersFindingPlayer.transform.Find("Me").gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.dp;
    }

    /// <summary>
    /// Moves the dropdown to the stored country index (default 202) and copies that option's flag,
    /// index and text into GlobalUtility and the top bar.
    /// </summary>
    public void UpdateCountryFlag()
    {
        Dropdown allCountries = profilePanel.transform.Find("Country Selection Dropdown").gameObject.GetComponent<Dropdown>();
        List<Dropdown.OptionData> options = allCountries.options;
        // The index read here is used straight to index options, so the dropdown must have more
        // entries than the stored index.
        allCountries.value = GarvovoPrefs.GetInt("GuestCountry", 202);
        GlobalUtility.Instance.countryFlag = options[allCountries.value].image;
        GlobalUtility.Instance.countryFlagID = allCountries.value;
        GlobalUtility.Instance.countryName = options[allCountries.value].text;
        topPanel.transform.Find("Name").GetChild(0).gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.countryFlag;
    }

    /// <summary>
    /// Reads the balance from the TotalCoins key, defaulting to 10000 when absent, and shows it in
    /// the top bar and the room list.
    /// </summary>
    public void UpdateCoinsEveryWhere()
    {
        GlobalUtility.Instance.totalCoins = GarvovoPrefs.GetInt("TotalCoins", 10000);
        topPanel.transform.Find("Coins").gameObject.GetComponent<Text>().text = string.Empty + GlobalUtility.Instance.totalCoins;
        onlineRoomSelectPanel.transform.Find("Coins").gameObject.GetComponent<Text>().text = string.Empty + GlobalUtility.Instance.totalCoins;
    }

    /// <summary>
    /// Server callback for each opponent who joins. It stops that slot's animation and shows the
    /// opponent's picture and name.
    /// </summary>
    public void UserJoinedRoomCompleted(int opponentNumber, JoinedRoomOpponentData opponentData)
    {
        // Chooses the panel the same way AnimateOnlineFindingPlayers does, so slot P1 to P3 lines
        // up with the slots being animated.
        GameObject onlineFindingPlayerPanel = (vsComputerPlayers == 2) ? online2PlayersFindingPlayer : online4PlayersFindingPlayer;
        GameObject PGO = onlineFindingPlayerPanel.transform.Find("P" + opponentNumber).gameObject;
        PGO.GetComponent<OnlinePlayerFindingAnimation>().StopAnimating();
        PGO.GetComponent<Image>().sprite = opponentData.dp;
        PGO.transform.Find("Name").gameObject.GetComponent<Text>().text = opponentData.name;

        // A two-player room starts the game on its first opponent. A four-player room waits until
        // all three opponents in GlobalUtility have a picture.
        if (vsComputerPlayers == 2)
        {
            SceneManager.LoadScene("Local_Multiplayer");
        }
        else if (vsComputerPlayers == 4)
        {
            if (GlobalUtility.Instance.opponents[0].dp != null && GlobalUtility.Instance.opponents[1].dp != null && GlobalUtility.Instance.opponents[2].dp != null)
            {
                SceneManager.LoadScene("Local_Multiplayer");
            }
        }
    }

    /// <summary>
    /// Server callback for room creation; it shows the code the creator will share through
    /// SharePrivateRoom.
    /// </summary>
    public void GotPrivateRoomResponse()
    {
        privateRoomResponsePanel.transform.Find("Data BG").Find("Code").gameObject.GetComponent<Text>().text = "Room Code : " + GlobalUtility.Instance.roomID;
    }
}
