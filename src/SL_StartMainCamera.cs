/*
 * Drives the main menu scene. Its button handlers play a click sound, then show or hide panels,
 * spend coins, store game-mode flags in GarvovoPrefs and load the match scenes. Online play goes
 * through GlobalUtility.Instance, which holds coins, room state and the server requests. For a
 * public online game the entry fee is checked against totalCoins and deducted before the join
 * request is sent. While a match is being sought, an optional 60-second countdown returns to the
 * menu when it runs out, and SL_UserJoinedRoomCompleted loads the match scene once an opponent
 * arrives. Several handlers read EventSystem.current.currentSelectedGameObject, so they must be
 * wired to UI buttons whose names or parent names match the strings they test.
 */
using UnityEngine ;
using UnityEngine.UI ;
using UnityEngine.SceneManagement ;
using UnityEngine.EventSystems ;
using VoxelBusters.NativePlugins ;
using Facebook.Unity ;
using UnityEngine.Networking ;
using System.Security.Cryptography.X509Certificates;
public class SL_StartMainCamera : MonoBehaviour
{
    public GameObject exitPanel;
    public GameObject settingPanel ;
    public GameObject topPanel ;
    public Sprite musicOnSprite ;
    public Sprite musicOffSprite ;
    public Sprite soundOnSprite ;
    public Sprite soundOffSprite ;
    public GameObject onlineRoomSelectPanel ;
    public GameObject online2PlayersFindingPlayer ;
    public GameObject playVsFriendsPanel ;
    public GameObject privateRoomResponsePanel ;
    public GameObject privateRoomJoinPanel;
    public GameObject shopPanel;
    /// <summary>
    /// Set by the mode handlers and written to the IsOnlineMultiplayer pref. It decides whether the
    /// room-select panel opens or the local scene loads.
    /// </summary>
    bool isOnlineMultiplayer ;
    /// <summary>
    /// Cached by AnimateOnlineFindingPlayers and read by ReduceTime, so the finding panel must have
    /// been animated before the countdown starts.
    /// </summary>
    GameObject timerGo;
    public bool isPrivateRoom ;
    /// <summary>
    /// When false, StartOnlineTimer does nothing, and a player search waits with no time limit.
    /// </summary>
    public bool onlineMultiplayerProtectedByTimer ;

    void Start()
    {
        // These two keys are cleared on each entry to the menu, so a mode chosen on an earlier
        // visit does not carry into the next scene until a handler sets them again.
        GarvovoPrefs.DeleteKey("IsComputerGame");
        GarvovoPrefs.DeleteKey("NumberOfLocalPlayers");
        SetDPNameAndCountry();
        UpdateCoinsEveryWhere();
        // If a room is still joined, for example after coming back from a match, it is left here
        // so a new search starts from no room.
        if(GlobalUtility.Instance.isConnectedInRoom)
        {
            GlobalUtility.Instance.LeaveRoom();
        }
        // The stored volume settings are applied on entry, so the toggles from the settings panel
        // take effect in this scene.
        GlobalUtility.Instance.soundManager.ChangeSoundVolume();
        GlobalUtility.Instance.soundManager.ChangeMusicVolume();
    }
    public void NoAdsClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

    public void MoreCoinsClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
    }

public void ExitButtonClicked()
{
    GlobalUtility.Instance.soundManager.PlayButtonClick();
    // Scaling the panel down to zero first makes the spring tween always grow it from nothing up
    // to full size.
    exitPanel.transform.localScale = Vector3.zero;
    GUITween.ScaleTo(exitPanel,GUITween.Hash("x",1f,"y",1f,"z",1f,"time",0.5f,"islocal",true,"easetype",GUITween.EaseType.spring));
}

public void Yes_Exit()
{
    GlobalUtility.Instance.soundManager.PlayButtonClick();
    Application.Quit();
}

public void No_Exit()
{
    GlobalUtility.Instance.soundManager.PlayButtonClick();
    // Setting the scale to one first gives the ease-in-back tween a full-size starting point, even
    // if the opening tween has not finished.
    exitPanel.transform.localScale = Vector3.one;
    GUITween.ScaleTo(exitPanel,GUITween.Hash("x",0f,"y",0f,"z",0f,"time",0.5f,"islocal",true,"easetype",GUITween.EaseType.easeInBack));

}

/// <summary>
/// Used as the duration of every settings tween, and as the delay before DismissSettingPanelNow
/// hides the panel.
/// </summary>
float settingAnimationTime = 1f ;
int timeRemaining = 60 ;
    public void VS_ComputerOrMultiplayerClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        bool canChangeScene = false ;
        GameObject current = EventSystem.current.currentSelectedGameObject;
        // Only the button named "Online Multiplayer" takes the online path. Any other button wired
        // here gets a local game.
        if(current.name == "Online Multiplayer")
        {
            // With no server connection an alert is shown and canChangeScene stays false, so no
            // prefs are written and no panel opens.
            if(GlobalUtility.isConnectedToAmazonServers)
            {
                isOnlineMultiplayer = true;
                canChangeScene = true;
            }
            else
            {
                canChangeScene = false;
                NPBinding.UI.ShowAlertDialogWithSingleButton("No Internet.!","You are not connnected to internet. So, you can not play Online mode."
                ,"OK",(string _buttonPressed) => {
                            Debug.Log("Alert dialog closed. ButtonPressed=" + _buttonPressed);
                        }
                    );
            }
        }
        else
        {
            isOnlineMultiplayer = false;
            canChangeScene = true;
        }
        // A game reached from this menu is always a public one, which clears any private flag left
        // by PlayWithFriendsClicked.
        isPrivateRoom = false;
        if(canChangeScene)
        {
            GarvovoPrefs.SetInt("IsComputerGame",1);
            GarvovoPrefs.SetInt("NumberOfLocalPlayers",2);
            GarvovoPrefs.SetInt("IsOnlineMultiplayer",isOnlineMultiplayer ? 1 : 0);
            if(isOnlineMultiplayer)
            {
                // Online play does not load a scene yet. The room-select panel asks for an entry
                // fee first, and OnlineMultiplayerPlayClicked handles that choice.
                onlineRoomSelectPanel.SetActive(true);
            }
            else
            {
                SceneManager.LoadScene("SL_Local_Multiplayer");
            }
        }
    }

    public void VC_Back_Clicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Stops the countdown started by StartOnlineTimer. Without this, ReduceTime would keep
        // firing after the panels close.
        CancelInvoke("ReduceTime");
        onlineRoomSelectPanel.SetActive(false);
        online2PlayersFindingPlayer.SetActive(false);
        playVsFriendsPanel.SetActive(false);
        privateRoomResponsePanel.SetActive(false);
        privateRoomJoinPanel.SetActive(false);
        shopPanel.SetActive(false);
        if(GlobalUtility.Instance.isConnectedInRoom)
        {
            GlobalUtility.Instance.LeaveRoom();
        }
    }


    public void LocalMultiplayerClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        SceneManager.LoadScene("SL_LM_Choose_Players");
    }






    public void OnlineMultiplayerPlayClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // The fee comes from the clicked button's "Entry Amount" label. For example, "Entry : 500"
        // becomes 500. A label that is not a number after that prefix makes int.Parse throw.
        int entryAmount = int.Parse(EventSystem.current.currentSelectedGameObject.transform.Find("Entry Amount").gameObject.GetComponent<Text>().text.Replace("Entry : ",string.Empty));
        // If the player cannot afford the fee, the shop opens and no coins are taken.
        if(GlobalUtility.Instance.totalCoins >= entryAmount)
        {
            onlineRoomSelectPanel.SetActive(false);
            // The finding panel is shown before the timer starts, because this call caches timerGo
            // for ReduceTime.
            AnimateOnlineFindingPlayers();
            GlobalUtility.Instance.lastBetAmount = entryAmount;
            // The fee is deducted and the labels are refreshed before the join request is sent for
            // a 2-player room at that amount.
            GlobalUtility.Instance.AddCoins(-1*entryAmount);
            Debug.Log("entry amount = " + entryAmount);
            UpdateCoinsEveryWhere();
            StartOnlineTimer();
            GlobalUtility.Instance.SL_RequestForJoinRoom(2,entryAmount);
        }
        else
        {
            Debug.Log("buy more coins");
            ShowShop();
        }
    }

    void AnimateOnlineFindingPlayers()
    {
        online2PlayersFindingPlayer.SetActive(true);
        timerGo = online2PlayersFindingPlayer.transform.Find("Timer").gameObject;
        online2PlayersFindingPlayer.transform.Find("P1").gameObject.GetComponent<OnlinePlayerFindingAnimation>().StartAnimating();
    }
    void StartOnlineTimer()
    {
        // Each start resets the count to 60. The first tick fires at once and then once per
        // second.
        if(onlineMultiplayerProtectedByTimer)
        {
            timeRemaining = 60;
            InvokeRepeating("ReduceTime",0f,1f);
        }
    }
    /// <summary>
    /// Called each second by InvokeRepeating and cancelled by name in VC_Back_Clicked. It counts
    /// the Timer label down, and at zero goes back as the Back button does.
    /// </summary>
    void ReduceTime()
    {
        // Starting from 60, the first tick shows "00 : 59". The sixtieth tick shows "00 : 0", and
        // the sixty-first tick goes back as the Back button does.
        if(timeRemaining >= 1)
        {
            timeRemaining--;
            timerGo.transform.GetChild(0).gameObject.GetComponent<Text>().text = "00 : " + timeRemaining;
        }
        else if(timeRemaining == 0)
        {
            // VC_Back_Clicked cancels this repeating call by name, so going back at zero also
            // stops the ticks.
            VC_Back_Clicked();
        }
    }
    
    public void PlayWithFriendsClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        bool canChangeScene = false ;
        GameObject current = EventSystem.current.currentSelectedGameObject;
        // Needs the same server connection as the public online mode. Without it, an alert is
        // shown and the friends panel stays closed.
        if(GlobalUtility.isConnectedToAmazonServers)
            {
                isOnlineMultiplayer = true;
                canChangeScene = true;
            }
            else
            {
                canChangeScene = false;
                NPBinding.UI.ShowAlertDialogWithSingleButton("No Internet.!","You are not connnected to internet. So, you can not play Online mode."
                ,"OK",(string _buttonPressed) => {
                            Debug.Log("Alert dialog closed. ButtonPressed=" + _buttonPressed);
                        }
                    );
            }
        isPrivateRoom = true;
        if(canChangeScene)
        {
            GarvovoPrefs.SetInt("IsComputerGame",1);
            GarvovoPrefs.SetInt("IsOnlineMultiplayer",1);
            playVsFriendsPanel.SetActive(true);
        }
    }

    public void CreatePrivateRoom()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // A private room costs a fixed 100 coins, taken when the room is requested.
        if(GlobalUtility.Instance.totalCoins >= 100)
        {
            playVsFriendsPanel.SetActive(false);
            GlobalUtility.Instance.lastBetAmount = 100;
            GlobalUtility.Instance.AddCoins(-100);
            UpdateCoinsEveryWhere();
            // The response panel is shown before the request is sent. Its code label is filled
            // later by GotPrivateRoomResponse.
            privateRoomResponsePanel.SetActive(true);
            GlobalUtility.Instance.SL_RequestForCreatingPrivateRoom(2);
            GarvovoPrefs.SetInt("NumberOfLocalPlayers",2);
        }
        else
        {
            Debug.Log("buy more coins");
            ShowShop();
        }
    }

    public void JoinPrivateRoom()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        string parentName = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.name;
        // One handler serves buttons in three panels, told apart by the clicked button's parent
        // name. A parent with any other name does nothing beyond the click sound.
        switch(parentName)
        {
            case "Create Or Join Room Panel":
            {
                // The 100-coin fee is taken as soon as the code-entry panel opens, before any code
                // is typed.
                if(GlobalUtility.Instance.totalCoins >= 100)
                {
                    playVsFriendsPanel.SetActive(false);
                    privateRoomJoinPanel.SetActive(true);
                    GlobalUtility.Instance.lastBetAmount = 100;
                    GlobalUtility.Instance.AddCoins(-100);
                    UpdateCoinsEveryWhere();
                }
                else
                {
                    Debug.Log("buy coins");
                    ShowShop();
                }
                break;
            }
            case "Private Room Response":
            {
                // The room creator's button moves from the code display to the waiting panel. No
                // timer is started on this path.
                online2PlayersFindingPlayer.SetActive(true);
                privateRoomResponsePanel.SetActive(false);
                break;
            }
            case "Private Room Join":
            {
                // The room code field must hold only digits within int range, otherwise the panel
                // stays open for another code.
                if (!int.TryParse(privateRoomJoinPanel.transform.Find("Room Code").gameObject.GetComponent<InputField>().text, out GlobalUtility.Instance.roomID))
                    break;
                // On a valid code, the join request is sent and the same waiting animation and
                // optional countdown are used as in public matchmaking.
                privateRoomJoinPanel.SetActive(false);
                isPrivateRoom = false;
                isOnlineMultiplayer = true;
                GlobalUtility.Instance.SL_RequestForJoiningPrivateRoom();
                GarvovoPrefs.SetInt("NumberOfLocalPlayers",2);
                AnimateOnlineFindingPlayers();
                StartOnlineTimer();
                break;
            }
        }
    }

    public void SharePrivateRoom()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Shares the current GlobalUtility.Instance.roomID, the same value GotPrivateRoomResponse
        // shows on the response panel.
        GlobalUtility.Instance.NativeSharing("I am Enjoying this awesome ludo game. You must try it. Get it from below links." + "\n" + "iOS = itms-apps://itunes.apple.com/id" + Application.identifier 
        + "\n" + "Android = https://play.google.com/store/apps/details?id=" + Application.identifier
        + "\n" + "I am inviting you tom compete with me in private room. Room code is = " + GlobalUtility.Instance.roomID);
    }


    public void LeaderboardClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.socialManager.ShowLeaderBoardsUI();

    }

    public void SettingClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        settingPanel.SetActive(true);
        SetMusicSprite();
        SetSoundSprite();
        // Each child's scale is reset to one because DismissSettingPanel leaves all children
        // tweened down to zero.
        for(int i = 0 ; i < settingPanel.transform.childCount ; i++)
        {
            GameObject child = settingPanel.transform.GetChild(i).gameObject;
            child.transform.localScale = Vector3.one;
            GUITween.MoveFrom(child,GUITween.Hash("x",0f,"y",-375f,"z",0f
            ,"time",settingAnimationTime,"easetype",GUITween.EaseType.spring,"islocal",true));
            GUITween.RotateBy(child,GUITween.Hash("x",0f,"y",0f,"z",1f,"time",settingAnimationTime,"easetype",GUITween.EaseType.spring,"islocal",true));
        }
    }

    public void LudoClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        SceneManager.LoadScene("Start");
    }

    public void RateClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    public void ShareClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GlobalUtility.Instance.NativeSharing("I am Enjoying this awesome ludo game. You must try it. Get it from below links." + "\n" + "iOS = itms-apps://itunes.apple.com/id" + Application.identifier 
        + "\n" + "Android = https://play.google.com/store/apps/details?id=" + Application.identifier);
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
    public void Setting_MusicClicked()
    {
        // A missing key counts as on, so the first click ever stores 0 and turns music off.
        GarvovoPrefs.SetInt("MusicOn",GarvovoPrefs.GetInt("MusicOn",1) == 1 ? 0 : 1);
        SetMusicSprite();
        GlobalUtility.Instance.soundManager.ChangeMusicVolume();
    }

    void SetMusicSprite()
    {
        settingPanel.transform.Find("Music").gameObject.GetComponent<Image>().sprite = GarvovoPrefs.GetInt("MusicOn",1) == 1 ? musicOnSprite : musicOffSprite;
    }

    public void Setting_SoundClicked()
    {
        // Uses the same toggle rule as music: a missing SoundOn counts as on, and each click flips
        // between 1 and 0.
        GarvovoPrefs.SetInt("SoundOn",GarvovoPrefs.GetInt("SoundOn",1) == 1 ? 0 : 1);
        SetSoundSprite();
        GlobalUtility.Instance.soundManager.ChangeSoundVolume();
    }

    void SetSoundSprite()
    {
        settingPanel.transform.Find("Sound").gameObject.GetComponent<Image>().sprite = GarvovoPrefs.GetInt("SoundOn",1) == 1 ? soundOnSprite : soundOffSprite;
    }

    public void Setting_RulesClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        Debug.Log("settings rules clicked");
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

    public void DismissSettingPanel()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        for(int i = 0 ; i < settingPanel.transform.childCount ; i++)
        {
            GameObject child = settingPanel.transform.GetChild(i).gameObject;
            GUITween.ScaleTo(child,GUITween.Hash("x",0f,"y",0f,"z",0f,"time",settingAnimationTime,"easetype",GUITween.EaseType.easeInBack,"islocal",true));
        }
        // The extra 0.1 seconds keeps the panel active until the scale-down tweens of
        // settingAnimationTime have had time to run.
        Invoke("DisableSettingPanelNow",settingAnimationTime + 0.1f);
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

    public void PurchaseProduct()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // The product id is built from the parent object's name. For example, a parent named "500"
        // gives "coins.500".
        string id = "coins." + EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.name;
        GlobalUtility.Instance.BuyProduct(id);
    }

    void SetDPNameAndCountry()
    {   
        topPanel.transform.Find("DP").gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.dp;
        topPanel.transform.Find("Username").gameObject.GetComponent<Text>().text = GlobalUtility.Instance.name ;
        topPanel.transform.Find("Username").GetChild(0).gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.countryFlag ;
        // The "Me" slot of the finding panel is filled here once, so it is already set whenever a
        // search opens it.
        online2PlayersFindingPlayer.transform.Find("Me").Find("Name").gameObject.GetComponent<Text>().text = GlobalUtility.Instance.name;
        online2PlayersFindingPlayer.transform.Find("Me").gameObject.GetComponent<Image>().sprite = GlobalUtility.Instance.dp;
    }

    public void UpdateCoinsEveryWhere()
    {
        // Shows the stored TotalCoins pref, or 10000 when none is stored, rather than reading
        // GlobalUtility.Instance.totalCoins.
        topPanel.transform.Find("Coins").GetComponent<Text>().text = string.Empty + GarvovoPrefs.GetInt("TotalCoins",10000);
        onlineRoomSelectPanel.transform.Find("Coins").GetComponent<Text>().text = string.Empty + GarvovoPrefs.GetInt("TotalCoins",10000);
    }

    public void SL_UserJoinedRoomCompleted(int opponentNumber,JoinedRoomOpponentData opponentData)
    {
        GameObject findingPlayerPanel = online2PlayersFindingPlayer;
        // The opponent number picks the slot by name. For example, 1 selects "P1", the slot whose
        // animation AnimateOnlineFindingPlayers started.
        GameObject opponentObject = findingPlayerPanel.transform.Find("P" + opponentNumber).gameObject;
        opponentObject.GetComponent<OnlinePlayerFindingAnimation>().StopAnimating();
        opponentObject.GetComponent<Image>().sprite = opponentData.dp ;
        opponentObject.transform.Find("Name").GetComponent<Text>().text = opponentData.name ;
        // The match scene loads right after the opponent is drawn, using the mode prefs written
        // earlier by the mode and room handlers.
        SceneManager.LoadScene("SL_Local_Multiplayer");
    }

    public void GotPrivateRoomResponse()
    {
        // Shows the room code that SharePrivateRoom sends, under the "Data BG" child of the
        // response panel.
        privateRoomResponsePanel.transform.Find("Data BG").Find("Code").gameObject.GetComponent<Text>().text = "Room Code : " + GlobalUtility.Instance.roomID;
    }
}
