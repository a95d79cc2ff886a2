using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One Ludo piece. currentlyPlacedID is 0 in the yard, 1 to 52 on the shared track, and 53-58,
/// 59-64, 65-70 or 71-76 in the home column of Blue, Red, Green or Yellow, the last square of each
/// being the end. Dice decides canMove, and then CheckForMoveRulesAndSetNextID works out where
/// the move ends and whom it kills.
/// </summary>
public class PieceScript : MonoBehaviour
{
    public bool isBluePiece, isRedPiece, isGreenPiece, isYellowPiece;
    public string currentColorString;
    public int currentlyPlacedID = 0;
    public int totalMoved = 0;
    public int nextID = 0;
    public PieceScript pieceToKill;
    public bool canMove = false;
    public Vector3 originalScale;
    /// <summary>This piece's number within its colour, the same on every player's board.</summary>
    public string userPieceID;
    /// <summary>In an online game, the server id of the player who owns this colour.</summary>
    public string userServerID;

    Vector3 yardPosition;
    int stepsOfThisMove;

    void Awake()
    {
        yardPosition = transform.localPosition;
        originalScale = transform.localScale;
        currentColorString = isBluePiece ? "Blue" : isRedPiece ? "Red" : isGreenPiece ? "Green" : "Yellow";
        // A click on the screen moves only the user's own pieces; the computer's and a remote
        // player's moves call PieceClicked themselves.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (IsUserControlled())
                PieceClicked();
        });
    }

    int StartingPoint
    {
        get { return isBluePiece ? LM_Global.blueStartingPoint : isRedPiece ? LM_Global.redStartingPoint : isGreenPiece ? LM_Global.greenStartingPoint : LM_Global.yellowStartingPoint; }
    }

    /// <summary>The track square from which this colour turns into its own column.</summary>
    int EntrySquare
    {
        get { return isBluePiece ? 51 : isRedPiece ? 12 : isGreenPiece ? 25 : 38; }
    }

    public int LastSquare
    {
        get { return isBluePiece ? 58 : isRedPiece ? 64 : isGreenPiece ? 70 : 76; }
    }

    int NextSquare(int id)
    {
        if (id == EntrySquare)
            return LastSquare - 5;
        if (id == 52)
            return 1;
        return id + 1;
    }

    /// <summary>The squares this piece would visit with the current dice value, in order.</summary>
    List<int> SquaresOfMove()
    {
        List<int> squares = new List<int>();
        if (currentlyPlacedID == 0)
        {
            squares.Add(StartingPoint);
            return squares;
        }
        int id = currentlyPlacedID;
        for (int i = 0; i < LM_Global.currentValuesToAdd && id != LastSquare; i++)
        {
            id = NextSquare(id);
            squares.Add(id);
        }
        return squares;
    }

    bool IsMyTurn()
    {
        return (isBluePiece && LM_Global.isBlueTurn) || (isRedPiece && LM_Global.isRedTurn) || (isGreenPiece && LM_Global.isGreenTurn) || (isYellowPiece && LM_Global.isYellowTurn);
    }

    bool IsUserControlled()
    {
        return (isBluePiece && LM_Global.isBlueUserControlled) || (isRedPiece && LM_Global.isRedUserControlled) || (isGreenPiece && LM_Global.isGreenUserControlled) || (isYellowPiece && LM_Global.isYellowUserControlled);
    }

    public void CheckForMoveRulesAndSetNextID()
    {
        pieceToKill = null;
        nextID = currentlyPlacedID;
        if (!canMove)
            return;

        List<int> squares = SquaresOfMove();
        nextID = squares[squares.Count - 1];
        if (nextID > 52)
            return;

        foreach (GameObject other in LM_Global.allPieces)
        {
            PieceScript otherPiece = other.GetComponent<PieceScript>();
            if (otherPiece.currentColorString != currentColorString && otherPiece.currentlyPlacedID == nextID && !LM_Global.IsOnSafePlace(otherPiece))
            {
                pieceToKill = otherPiece;
                break;
            }
        }
    }

    public void PieceClicked()
    {
        if (!canMove || !IsMyTurn() || LM_Global.isGameOver)
            return;

        if (GarvovoPrefs.GetInt("IsOnlineMultiplayer") == 1 && IsUserControlled())
            GlobalUtility.Instance.TransferPieceMoveData(userPieceID, LM_Global.currentValuesToAdd);

        foreach (GameObject other in LM_Global.allPieces)
        {
            PieceScript otherPiece = other.GetComponent<PieceScript>();
            if (otherPiece.currentColorString == currentColorString)
            {
                other.GetComponent<Button>().interactable = false;
                if (otherPiece != this && otherPiece.canMove)
                    other.transform.localScale = otherPiece.originalScale;
            }
        }
        LM_Global.MakeAllPiecesNotMoveAble();

        List<int> squares = SquaresOfMove();
        stepsOfThisMove = squares.Count;
        List<Vector3> positions = new List<Vector3>();
        foreach (int id in squares)
            positions.Add(LM_Global.FindBlankPlaceGameObjectByID(id).transform.localPosition);

        LM_Global.RemoveMovementPath();
        gameObject.AddComponent<PieceMovementPath>().Walk(positions);
    }

    /// <summary>
    /// Called by PieceMovementPath at the end of the move. A kill or a piece reaching the end
    /// gives the same colour another turn; a six has already given one.
    /// </summary>
    public void ReachedDestination()
    {
        currentlyPlacedID = nextID;
        totalMoved += stepsOfThisMove;
        bool anotherTurn = false;

        if (pieceToKill != null)
        {
            pieceToKill.GetKilled();
            anotherTurn = true;
        }
        else
        {
            LM_Global.PlayLandedOnSafePlaceSound(currentlyPlacedID);
        }

        LM_TurnManager turnManager = LM_Global.GetGameController().GetComponent<LM_TurnManager>();
        if (currentlyPlacedID == LastSquare)
        {
            if (isBluePiece) LM_Global.totalBlueInEnd++;
            else if (isRedPiece) LM_Global.totalRedInEnd++;
            else if (isGreenPiece) LM_Global.totalGreenInEnd++;
            else LM_Global.totalYellowInEnd++;
            GlobalUtility.Instance.soundManager.PlayReachedHome();
            anotherTurn = true;
            turnManager.CheckForWinners(currentColorString);
        }

        LM_Global.MakeAllKillablesNull();
        if (anotherTurn && LM_Global.currentValuesToAdd != 6)
        {
            turnManager.totalTurns--;
            GlobalUtility.DebugDecrease(gameObject, 1);
        }
        turnManager.NextTurn();
    }

    /// <summary>Sends this piece back over its squares into its yard spot.</summary>
    public void GetKilled()
    {
        GlobalUtility.Instance.soundManager.PlayGoBackToHomeAfterGettingKilled();
        List<Vector3> positions = new List<Vector3>();
        for (int id = currentlyPlacedID; id != StartingPoint; id = id == 1 ? 52 : id - 1)
            positions.Add(LM_Global.FindBlankPlaceGameObjectByID(id).transform.localPosition);
        positions.Add(LM_Global.FindBlankPlaceGameObjectByID(StartingPoint).transform.localPosition);
        positions.Add(yardPosition);

        currentlyPlacedID = 0;
        totalMoved = 0;
        LM_Global.RemoveKilledPath(gameObject);
        gameObject.AddComponent<PieceKilledPath>().Walk(positions);
    }
}
