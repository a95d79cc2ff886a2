using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets a Ludo match up from the prefs the menus wrote and hands the turns round: Blue, Red,
/// Green, Yellow among the colours playing. Lives on the object tagged GameController.
/// </summary>
public class LM_TurnManager : MonoBehaviour
{
    static readonly string[] colorOrder = { "Blue", "Red", "Green", "Yellow" };

    /// <summary>
    /// Counts the turns; NextTurn adds one. Lowering it by one before NextTurn gives the same
    /// colour another turn.
    /// </summary>
    public int totalTurns = -1;
    public Sprite bluePieceSprite, redPieceSprite, greenPieceSprite, yellowPieceSprite;
    public LM_GameCompleteScript gameCompleteScript;
    public float computerRollDelay = 1f;

    bool isComputerGame, isOnlineMultiplayer;
    string turnPanelName;
    readonly Dictionary<string, string> playerNames = new Dictionary<string, string>();
    readonly Dictionary<string, string> serverIDs = new Dictionary<string, string>();
    string currentColor;

    void Start()
    {
        LM_Global.ResetForNewGame();
        isComputerGame = GarvovoPrefs.GetInt("IsComputerGame") == 1;
        isOnlineMultiplayer = GarvovoPrefs.GetInt("IsOnlineMultiplayer") == 1;
        int players = GarvovoPrefs.GetInt("NumberOfLocalPlayers", 2);
        LM_Global.numberOfLocalPlayers = players;

        List<string> playing = new List<string>();
        if (players == 2)
        {
            if (GarvovoPrefs.GetString("LM_TwoPlayers_ColorSet", "Blue-Green") == "Red-Yellow")
                playing.AddRange(new[] { "Red", "Yellow" });
            else
                playing.AddRange(new[] { "Blue", "Green" });
            SetLocalNames(new[] { "Two1Name", "Two3Name", "Two2Name", "Two4Name" }, new[] { 1, 1, 2, 2 });
        }
        else if (players == 3)
        {
            string[] rows = { "LM_ThreePlayers_One", "LM_ThreePlayers_Two", "LM_ThreePlayers_Three" };
            string[] defaults = { "Blue Piece", "Red Piece", "Green Piece" };
            for (int i = 0; i < 3; i++)
            {
                string color = GarvovoPrefs.GetString(rows[i], defaults[i]).Replace(" Piece", string.Empty);
                playing.Add(color);
                playerNames[color] = GarvovoPrefs.GetString("Three" + (i + 1) + "Name", "Player " + (i + 1));
            }
        }
        else
        {
            playing.AddRange(colorOrder);
            SetLocalNames(new[] { "Four1Name", "Four2Name", "Four3Name", "Four4Name" }, new[] { 1, 2, 3, 4 });
        }

        string userColor = GarvovoPrefs.GetString("UserControlled", string.Empty);
        foreach (string color in colorOrder)
        {
            bool isPlaying = playing.Contains(color);
            bool isUser = !isComputerGame || color == userColor;
            SetColorFlags(color, isPlaying, isUser);
            if (isComputerGame && isPlaying)
                playerNames[color] = isUser ? "You" : "Computer " + color;
        }
        if (isOnlineMultiplayer)
            SetOnlinePlayers(playing, userColor);

        // The panel of dice for this kind of match; the others are hidden.
        turnPanelName = isOnlineMultiplayer ? (players == 2 ? "2 Player Online Turn" : "Online Turn")
                                            : (isComputerGame && players == 2 ? "2 Player Computer Turn" : "Turn");
        Transform canvas = GameObject.Find("Canvas").transform;
        foreach (string panel in new[] { "Turn", "2 Player Computer Turn", "Online Turn", "2 Player Online Turn" })
            canvas.Find(panel).gameObject.SetActive(panel == turnPanelName);

        // Unused colours are hidden before the pieces are gathered, so they never take part.
        PieceScript[] allPieceScripts = FindObjectsOfType(typeof(PieceScript)) as PieceScript[];
        foreach (PieceScript piece in allPieceScripts)
        {
            piece.gameObject.SetActive(playing.Contains(piece.currentColorString));
            if (isOnlineMultiplayer && serverIDs.ContainsKey(piece.currentColorString))
                piece.userServerID = serverIDs[piece.currentColorString];
        }
        foreach (string color in colorOrder)
        {
            Dice dice = DiceOf(color);
            dice.gameObject.SetActive(playing.Contains(color));
            // The user's own dice takes no id: NextTurn makes it clickable once a turn, and Dice
            // would otherwise unlock it again after every roll.
            if (isOnlineMultiplayer && serverIDs.ContainsKey(color) && color != userColor)
                dice.userIdIfPlayingOnline = serverIDs[color];
        }

        LM_Global.FindAllBlankPlacesAndSortAccordingToID();
        LM_Global.GetAllPieces();
        LM_Global.GetFadingPlaces();

        GlobalUtility.Instance.soundManager.PlayNewGameStart();
        NextTurn();
    }

    /// <summary>The name keys and default player numbers the choose-players screen shows.</summary>
    void SetLocalNames(string[] keysInColorOrder, int[] defaultPlayerNumbers)
    {
        for (int i = 0; i < colorOrder.Length; i++)
            playerNames[colorOrder[i]] = GarvovoPrefs.GetString(keysInColorOrder[i], "Player " + defaultPlayerNumbers[i]);
    }

    /// <summary>
    /// Online, the user plays UserControlled and the opponents take the other colours playing, in
    /// the room's order.
    /// </summary>
    void SetOnlinePlayers(List<string> playing, string userColor)
    {
        serverIDs[userColor] = GlobalUtility.Instance.id;
        playerNames[userColor] = GlobalUtility.Instance.name;
        int opponent = 0;
        foreach (string color in playing)
        {
            if (color == userColor)
                continue;
            JoinedRoomOpponentData data = GlobalUtility.Instance.opponents[opponent++];
            serverIDs[color] = data.id;
            playerNames[color] = data.name;
        }
    }

    static void SetColorFlags(string color, bool isActive, bool isUserControlled)
    {
        switch (color)
        {
            case "Blue": LM_Global.isBlueActive = isActive; LM_Global.isBlueUserControlled = isUserControlled; break;
            case "Red": LM_Global.isRedActive = isActive; LM_Global.isRedUserControlled = isUserControlled; break;
            case "Green": LM_Global.isGreenActive = isActive; LM_Global.isGreenUserControlled = isUserControlled; break;
            case "Yellow": LM_Global.isYellowActive = isActive; LM_Global.isYellowUserControlled = isUserControlled; break;
        }
    }

    static bool IsActive(string color)
    {
        return color == "Blue" ? LM_Global.isBlueActive : color == "Red" ? LM_Global.isRedActive : color == "Green" ? LM_Global.isGreenActive : LM_Global.isYellowActive;
    }

    static bool IsUserControlled(string color)
    {
        return color == "Blue" ? LM_Global.isBlueUserControlled : color == "Red" ? LM_Global.isRedUserControlled : color == "Green" ? LM_Global.isGreenUserControlled : LM_Global.isYellowUserControlled;
    }

    static int InEnd(string color)
    {
        return color == "Blue" ? LM_Global.totalBlueInEnd : color == "Red" ? LM_Global.totalRedInEnd : color == "Green" ? LM_Global.totalGreenInEnd : LM_Global.totalYellowInEnd;
    }

    Dice DiceOf(string color)
    {
        return GameObject.Find("Canvas").transform.Find(turnPanelName).Find(color + " Turn").GetComponent<Dice>();
    }

    /// <summary>
    /// Gives the turn to the next colour that is playing and has not finished, shows its dice and
    /// arrow, fades its home, and rolls for it when the computer or a remote player plays it.
    /// </summary>
    public void NextTurn()
    {
        SitProperOnSafePlaceTogether.canCheck = true;
        if (LM_Global.isGameOver)
            return;
        List<string> inPlay = new List<string>();
        foreach (string color in colorOrder)
            if (IsActive(color))
                inPlay.Add(color);

        totalTurns++;
        currentColor = inPlay[((totalTurns % inPlay.Count) + inPlay.Count) % inPlay.Count];
        for (int i = 0; i < inPlay.Count && InEnd(currentColor) == 4; i++)
        {
            totalTurns++;
            currentColor = inPlay[totalTurns % inPlay.Count];
        }

        LM_Global.MakeAllTurnFalse();
        LM_Global.isBlueTurn = currentColor == "Blue";
        LM_Global.isRedTurn = currentColor == "Red";
        LM_Global.isGreenTurn = currentColor == "Green";
        LM_Global.isYellowTurn = currentColor == "Yellow";

        LM_Global.StopFadingALLHome();
        LM_Global.StartFadingHome(currentColor);

        foreach (string color in inPlay)
        {
            Dice dice = DiceOf(color);
            bool isTurn = color == currentColor;
            dice.transform.Find("dice").gameObject.SetActive(isTurn);
            dice.transform.Find("arrow").gameObject.SetActive(isTurn);
            dice.GetComponent<Button>().interactable = isTurn && IsUserControlled(color);
        }

        CancelInvoke("RollForComputer");
        if (!IsUserControlled(currentColor))
            Invoke("RollForComputer", computerRollDelay);
    }

    void RollForComputer()
    {
        if (isOnlineMultiplayer)
            Dice.diceClickedByComputer = true;
        DiceOf(currentColor).DiceClicked();
    }

    /// <summary>
    /// A colour with all four pieces at the end takes the next winner slot. When only one colour
    /// is left it takes the last slot and the game is over.
    /// </summary>
    public void CheckForWinners(string color)
    {
        if (InEnd(color) < 4)
            return;
        AddWinner(color);

        List<string> left = new List<string>();
        foreach (string c in colorOrder)
            if (IsActive(c) && InEnd(c) < 4)
                left.Add(c);
        if (left.Count == 1)
        {
            AddWinner(left[0]);
            LM_Global.isGameOver = true;
            CancelInvoke("RollForComputer");
            LM_Global.StopFadingALLHome();
            gameCompleteScript.GameCompleted();
        }
    }

    void AddWinner(string color)
    {
        LM_Global.totalWinners++;
        string winnerName = playerNames[color];
        Sprite winnerSprite = color == "Blue" ? bluePieceSprite : color == "Red" ? redPieceSprite : color == "Green" ? greenPieceSprite : yellowPieceSprite;
        switch (LM_Global.totalWinners)
        {
            case 1: LM_Global.winner1Name = winnerName; LM_Global.winner1Sprite = winnerSprite; break;
            case 2: LM_Global.winner2Name = winnerName; LM_Global.winner2Sprite = winnerSprite; break;
            case 3: LM_Global.winner3Name = winnerName; LM_Global.winner3Sprite = winnerSprite; break;
            default: LM_Global.winner4Name = winnerName; LM_Global.winner4Sprite = winnerSprite; break;
        }
    }

    /// <summary>The colour an online player with this server id plays, or "" if none.</summary>
    public string FindColorByID(string id)
    {
        foreach (KeyValuePair<string, string> entry in serverIDs)
            if (entry.Value == id)
                return entry.Key;
        return string.Empty;
    }
}
