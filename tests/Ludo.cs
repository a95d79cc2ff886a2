using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Helpers to set a Ludo match up and play it through its own buttons.</summary>
public static class Ludo
{
    public static readonly string[] Colors = { "Blue", "Red", "Green", "Yellow" };

    /// <summary>Starts a local match with the prefs the choose-players screen writes.</summary>
    public static void StartLocal(int players, string twoPlayerSet = "Blue-Green")
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        GarvovoPrefs.SetInt("NumberOfLocalPlayers", players);
        GarvovoPrefs.SetString("LM_TwoPlayers_ColorSet", twoPlayerSet);
        GarvovoPrefs.SetInt("IsComputerGame", 0);
        GarvovoPrefs.SetInt("IsOnlineMultiplayer", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Local_Multiplayer");
        TestGame.Settle();
        Host.Frame();
    }

    /// <summary>Starts a match against the computer with the prefs the Vs Computer menu writes.</summary>
    public static void StartComputer(int players, string userColor)
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        StartComputerScene(players, userColor);
    }

    public static void StartComputerScene(int players, string userColor)
    {
        GarvovoPrefs.SetString("UserControlled", userColor);
        GarvovoPrefs.SetString("LM_TwoPlayers_ColorSet", userColor == "Blue" || userColor == "Green" ? "Blue-Green" : "Red-Yellow");
        GarvovoPrefs.SetInt("IsComputerGame", 1);
        GarvovoPrefs.SetInt("NumberOfLocalPlayers", players);
        GarvovoPrefs.SetInt("IsOnlineMultiplayer", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Local_Multiplayer");
        TestGame.Settle();
        Host.Frame();
    }

    /// <summary>
    /// Plays until the game is over, the user's colour rolling and moving its furthest piece and
    /// the computer playing by itself.
    /// </summary>
    public static void PlayAgainstComputerToTheEnd(string userColor)
    {
        for (int i = 0; i < 100000 && !LM_Global.isGameOver; i++)
        {
            if (Turn == userColor && TestGame.Find(TurnPanel + "/" + userColor + " Turn").GetComponent<Button>().interactable)
                PlayTurn();
            else
                Host.Frame();
        }
        Host.RunSeconds(1);
    }

    public static string Turn
    {
        get { return LM_Global.isBlueTurn ? "Blue" : LM_Global.isRedTurn ? "Red" : LM_Global.isGreenTurn ? "Green" : LM_Global.isYellowTurn ? "Yellow" : null; }
    }

    public static string TurnPanel
    {
        get { return new[] { "Canvas/Turn", "Canvas/2 Player Computer Turn", "Canvas/Online Turn", "Canvas/2 Player Online Turn" }.First(p => GameObject.Find(p) != null); }
    }

    public static PieceScript Piece(string color, int number)
    {
        return TestGame.Find("Canvas/Board/" + color + " Piece " + number).GetComponent<PieceScript>();
    }

    /// <summary>Puts a piece on a square as if it had walked there.</summary>
    public static void Place(string color, int number, int squareID, int totalMoved = 10)
    {
        PieceScript piece = Piece(color, number);
        piece.currentlyPlacedID = squareID;
        piece.totalMoved = totalMoved;
        piece.transform.localPosition = LM_Global.FindBlankPlaceGameObjectByID(squareID).transform.localPosition;
    }

    /// <summary>Three pieces of the colour at the end and the fourth one square before it.</summary>
    public static void FinishAllButOne(string color)
    {
        int last = color == "Blue" ? 58 : color == "Red" ? 64 : color == "Green" ? 70 : 76;
        for (int n = 1; n <= 3; n++)
            Place(color, n, last, 57);
        Place(color, 4, last - 1, 56);
        if (color == "Blue") LM_Global.totalBlueInEnd = 3;
        if (color == "Red") LM_Global.totalRedInEnd = 3;
    }

    /// <summary>Clicks the dice of the colour on turn (the next roll forced when value &gt; 0) and waits for the roll to be read.</summary>
    public static void Roll(int value = 0)
    {
        for (int i = 0; i < 200 && !LM_Global.isGameOver && !TestGame.Find(TurnPanel + "/" + Turn + " Turn").GetComponent<Button>().interactable; i++)
            Host.Frame();
        if (LM_Global.isGameOver)
            return;
        GlobalUtility.Instance.cheatedDiceValue = value;
        string said = TestGame.Click(TurnPanel + "/" + Turn + " Turn");
        Xunit.Assert.StartsWith("clicked", said);
        Host.RunSeconds(0.7f);
    }

    public static void Move(string color, int number)
    {
        Xunit.Assert.StartsWith("clicked", TestGame.Click("Canvas/Board/" + color + " Piece " + number));
        Host.RunSeconds(1.5f);
    }

    /// <summary>
    /// One whole turn as a player plays it: roll, then move the movable piece that has come
    /// furthest. Returns false once the game is over.
    /// </summary>
    public static bool PlayTurn()
    {
        Roll();
        if (LM_Global.isGameOver)
            return false;
        PieceScript best = LM_Global.allPieces.Select(p => p.GetComponent<PieceScript>())
            .Where(p => p.canMove && p.GetComponent<Button>().interactable)
            .OrderByDescending(p => p.totalMoved).FirstOrDefault();
        if (best != null)
            Move(best.currentColorString, int.Parse(best.userPieceID));
        return !LM_Global.isGameOver;
    }
}
