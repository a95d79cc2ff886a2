/*
 * Shows the end-of-game panel and records the result. GameCompleted pops the panel in and fills
 * one row per finishing position from the winner names and sprites in LM_Global. It marks each row
 * as a win or a loss by player count, then updates stored win counters, leaderboard scores,
 * achievements and coin payouts. Start wires the Menu, Sound, Share and Replay buttons, found as
 * direct children by name, while the exit handlers open, confirm or close a separate dialog. Sound
 * state lives in the SoundOn preference, which both SoundClicked and SetSoundSprite read, so the
 * icon follows the stored value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LM_GameCompleteScript : MonoBehaviour
{
    public Sprite winnerImage, loseImage;
    public Sprite soundOnSprite, soundOffSprite;

    public GameObject exitDialog;

    /// <summary>
    /// Children are looked up by exact name, so renaming Menu, Sound, Share or Replay in the
    /// hierarchy makes Find return null and Start throw. Calling SetSoundSprite here makes the icon
    /// match the stored setting when the panel first appears.
    /// </summary>
    void Start()
    {
        transform.Find("Menu").gameObject.GetComponent<Button>().onClick.AddListener(MenuClicked);
        transform.Find("Sound").gameObject.GetComponent<Button>().onClick.AddListener(SoundClicked);

        transform.Find("Share").gameObject.GetComponent<Button>().onClick.AddListener(ShareClicked);
        transform.Find("Replay").gameObject.GetComponent<Button>().onClick.AddListener(ReplayClicked);
        SetSoundSprite();
    }

    public void GameCompleted()
    {
        // Preference flags are stored as 0 or 1; a missing key reads as 0 and so counts as false.
        bool isComputerGame = GarvovoPrefs.GetInt("IsComputerGame", 0) == 1 ? true : false;
        bool isOnlineMultiplayer = GarvovoPrefs.GetInt("IsOnlineMultiplayer", 0) == 1 ? true : false;

        // Scale is set to zero before the tween so the panel grows from nothing to full size with
        // a half-second spring, instead of starting from its current scale.
        transform.localScale = Vector3.zero;
        GUITween.ScaleTo(gameObject, GUITween.Hash("x", 1f, "y", 1f, "z", 1f, "time", .5f, "easetype", GUITween.EaseType.spring, "islocal", true));

        // Rows "Winner 1" to "Winner 4" hold the finishing order; concatenating with the empty
        // string turns a null name into an empty label.
        GameObject w1 = transform.Find("Winner 1").gameObject;
        GameObject w2 = transform.Find("Winner 2").gameObject;
        GameObject w3 = transform.Find("Winner 3").gameObject;
        GameObject w4 = transform.Find("Winner 4").gameObject;
        w1.transform.Find("Name").gameObject.GetComponent<Text>().text = "" + LM_Global.winner1Name;
        w2.transform.Find("Name").gameObject.GetComponent<Text>().text = "" + LM_Global.winner2Name;
        w3.transform.Find("Name").gameObject.GetComponent<Text>().text = "" + LM_Global.winner3Name;
        w4.transform.Find("Name").gameObject.GetComponent<Text>().text = "" + LM_Global.winner4Name;

        w1.transform.Find("Piece").gameObject.GetComponent<Image>().sprite = LM_Global.winner1Sprite;
        w2.transform.Find("Piece").gameObject.GetComponent<Image>().sprite = LM_Global.winner2Sprite;
        w3.transform.Find("Piece").gameObject.GetComponent<Image>().sprite = LM_Global.winner3Sprite;
        w4.transform.Find("Piece").gameObject.GetComponent<Image>().sprite = LM_Global.winner4Sprite;

        // The last row in play gets the lose image and every row above it the win image. With 2
        // players, row 1 wins, row 2 loses and rows 3 and 4 are hidden; with 4, rows 1 to 3 win
        // and row 4 loses. Any other count leaves every row visible with its existing End Image.
        if (LM_Global.numberOfLocalPlayers == 2)
        {
            w3.SetActive(false);
            w4.SetActive(false);

            w1.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = winnerImage;
            w2.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = loseImage;
        }
        else if (LM_Global.numberOfLocalPlayers == 3)
        {
            w4.SetActive(false);

            w1.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = winnerImage;
            w2.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = winnerImage;
            w3.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = loseImage;
        }
        else if (LM_Global.numberOfLocalPlayers == 4)
        {
            w1.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = winnerImage;
            w2.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = winnerImage;
            w3.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = winnerImage;
            w4.transform.Find("End Image").gameObject.GetComponent<Image>().sprite = loseImage;
        }

        // Stats are tracked only in computer games, and the online branch is reached only when
        // IsComputerGame is also 1. Every call bumps the counters again, so this has to run once
        // per finished game.
        if (isComputerGame)
        {
            if (isOnlineMultiplayer)
            {
                // The local player counts as the winner only when first place's name equals
                // GlobalUtility.Instance.name.
                if (LM_Global.winner1Name == GlobalUtility.Instance.name)
                {
                    // The counter is written first and then read back, so the leaderboard and
                    // achievement checks see the new total. The first win gives 1 and unlocks the
                    // first-win achievement, while totals of 50, 100 and 500 build ids such as
                    // achievement_50_wins_with_multiplayer.
                    GarvovoPrefs.SetInt("LudoVSMultiplayer", GarvovoPrefs.GetInt("LudoVSMultiplayer", 0) + 1);
                    GlobalUtility.Instance.socialManager.ReportScorToLeaderboard("ludo_vs_multiplayer", GarvovoPrefs.GetInt("LudoVSMultiplayer", 0));

                    int numberOfLudoVSMultiplayerWins = GarvovoPrefs.GetInt("LudoVSMultiplayer", 0);
                    if (numberOfLudoVSMultiplayerWins == 1)
                    {
                        GlobalUtility.Instance.socialManager.UnloackAchievement("achievement_1st_win_with_multiplayer");
                    }
                    else if (numberOfLudoVSMultiplayerWins == 50 || numberOfLudoVSMultiplayerWins == 100 || numberOfLudoVSMultiplayerWins == 500)
                    {
                        GlobalUtility.Instance.socialManager.UnloackAchievement("achievement_" + numberOfLudoVSMultiplayerWins + "_wins_with_multiplayer");
                    }

                    // The streak grows on each first place and unlocks achievements only at
                    // exactly 5 and 10; any other finish, including second place, resets it to 0
                    // in the else branch.
                    GarvovoPrefs.SetInt("LudoConsecutiveWinsMultiplayer", GarvovoPrefs.GetInt("LudoConsecutiveWinsMultiplayer", 0) + 1);
                    int numberOfLudoConsecutiveWinsMultiplayerWins = GarvovoPrefs.GetInt("LudoConsecutiveWinsMultiplayer", 0);
                    if (numberOfLudoConsecutiveWinsMultiplayerWins == 5 || numberOfLudoConsecutiveWinsMultiplayerWins == 10)
                    {
                        GlobalUtility.Instance.socialManager.UnloackAchievement("achievement_" + numberOfLudoConsecutiveWinsMultiplayerWins + "_consecutive_wins_with_multiplayer");
                    }
                }
                else
                {
                    GarvovoPrefs.SetInt("LudoConsecutiveWinsMultiplayer", 0);
                }
            }
            else if (LM_Global.winner1Name == "You")
            {
                GarvovoPrefs.SetInt("LudoVSComputer", GarvovoPrefs.GetInt("LudoVSComputer", 0) + 1);
                GlobalUtility.Instance.socialManager.ReportScorToLeaderboard("ludo_vs_computer", GarvovoPrefs.GetInt("LudoVSComputer", 0));

                int numberOfLudoVSComputerWins = GarvovoPrefs.GetInt("LudoVSComputer", 0);
                if (numberOfLudoVSComputerWins == 1)
                {
                    GlobalUtility.Instance.socialManager.UnloackAchievement("achievement_1st_win_with_computer");
                }
                else if (numberOfLudoVSComputerWins == 50 || numberOfLudoVSComputerWins == 100 || numberOfLudoVSComputerWins == 500)
                {
                    GlobalUtility.Instance.socialManager.UnloackAchievement("achievement_" + numberOfLudoVSComputerWins + "_wins_with_computer");
                }

                GarvovoPrefs.SetInt("LudoConsecutiveWinsComputer", GarvovoPrefs.GetInt("LudoConsecutiveWinsComputer", 0) + 1);
                int numberOfLudoConsecutiveWinsComputerWins = GarvovoPrefs.GetInt("LudoConsecutiveWinsComputer", 0);
                if (numberOfLudoConsecutiveWinsComputerWins == 5 || numberOfLudoConsecutiveWinsComputerWins == 10)
                {
                    GlobalUtility.Instance.socialManager.UnloackAchievement("achievement_" + numberOfLudoConsecutiveWinsComputerWins + "_consecutive_wins_with_computer");
                }
            }
            else
            {
                // Any finish other than first place by "You" ends the streak against the computer.
                GarvovoPrefs.SetInt("LudoConsecutiveWinsComputer", 0);
            }
        }

        // Payouts use integer arithmetic on lastBetAmount. A bet of 100 pays 250 for first, 100
        // for second and 50 for third; a bet of 3 pays 7, 3 and 1. Fourth place, or a name that
        // matches none of the first three rows, pays nothing.
        if (isComputerGame && isOnlineMultiplayer)
        {
            if (LM_Global.winner1Name == GlobalUtility.Instance.name)
            {
                GlobalUtility.Instance.AddCoins(GlobalUtility.Instance.lastBetAmount * 5 / 2);
            }
            else if (LM_Global.winner2Name == GlobalUtility.Instance.name)
            {
                GlobalUtility.Instance.AddCoins(GlobalUtility.Instance.lastBetAmount);
            }
            else if (LM_Global.winner3Name == GlobalUtility.Instance.name)
            {
                GlobalUtility.Instance.AddCoins(GlobalUtility.Instance.lastBetAmount / 2);
            }
        }

        GlobalUtility.Instance.soundManager.PlayCelebrateOnGameComplete();
    }

    public void MenuClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        SceneManager.LoadScene("Start");
    }

    public void SoundClicked()
    {
        // A missing SoundOn key counts as on (1), so the first click stores 0; the sprite is
        // refreshed right after from the stored value.
        GarvovoPrefs.SetInt("SoundOn", GarvovoPrefs.GetInt("SoundOn", 1) == 1 ? 0 : 1);
        SetSoundSprite();
    }

    void SetSoundSprite()
    {
        transform.Find("Sound").gameObject.GetComponent<Image>().sprite = GarvovoPrefs.GetInt("SoundOn", 1) == 1 ? soundOnSprite : soundOffSprite;
    }

    public void ShareClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // The share text is built from Application.identifier, so the store links it contains
        // follow the app's bundle id.
        GlobalUtility.Instance.NativeSharing("I am Enjoying this awesome ludo game. You must try it. Get it from below links.\niOS = itms-apps://itunes.apple.com/id" + Application.identifier + "\nAndroid = https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void ReplayClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Replay reloads the local multiplayer scene by name; LoadScene only finds it if that
        // scene is in the build settings.
        SceneManager.LoadScene("Local_Multiplayer");
    }

    public void ExitClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Starting at zero scale makes the dialog spring open over half a second, the same pop-in
        // used for the panel itself.
        exitDialog.transform.localScale = Vector3.zero;
        GUITween.ScaleTo(exitDialog, GUITween.Hash("x", 1f, "y", 1f, "z", 1f, "time", .5f, "easetype", GUITween.EaseType.spring, "islocal", true));
    }

    public void ExitYesClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Leaves the network room only when connected, then returns to the Start scene in both
        // cases.
        if (GlobalUtility.Instance.isConnectedInRoom)
        {
            GlobalUtility.Instance.LeaveRoom();
        }

        SceneManager.LoadScene("Start");
    }

    public void ExitNoClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        // Scale is forced to full first so the closing tween always shrinks from full size, even
        // if the opening tween has not finished.
        exitDialog.transform.localScale = Vector3.one;
        GUITween.ScaleTo(exitDialog, GUITween.Hash("x", 0f, "y", 0f, "z", 0f, "time", .5f, "easetype", GUITween.EaseType.spring, "islocal", true));
    }
}
