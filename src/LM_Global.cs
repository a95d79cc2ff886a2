/*
 * Keeps the shared state of the board game in static fields: per-color control, active and turn
 * flags, fixed board squares, finish counts, winners, turn-highlight faders and AI rule lists. The
 * scene fills it by calling FindAllBlankPlacesAndSortAccordingToID, GetAllPieces and
 * GetFadingPlaces, which append scene objects to the static lists. For that reason ResetForNewGame
 * has to clear the lists before the next game gathers again. Squares are numbered by id: 1 to 52
 * form the shared loop and 53 to 76 the four home stretches. The other helpers walk allPieces or
 * the fader lists to clear movement state, strip path components, test safe squares, start or stop
 * turn highlights and measure gaps between one color's pieces.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// All members are static, so their values outlive scene loads until ResetForNewGame restores them;
/// the helpers use FindObjectsOfType and Destroy inherited through MonoBehaviour.
/// </summary>
public class LM_Global : MonoBehaviour
{
    /**
     * Colors
     * 
     * 1. Blue
     * 2. Red
     * 3. Green
     * 4. Yellow
     * 
     * */

    public static int currentValuesToAdd = 1;

    /// <summary>
    /// The completion panel reads 2, 3 or 4 from here to decide how many result rows to show and
    /// which one loses.
    /// </summary>
    public static int numberOfLocalPlayers = 0;

    public static bool isBlueUserControlled = false;
    public static bool isRedUserControlled = false;
    public static bool isGreenUserControlled = false;
    public static bool isYellowUserControlled = false;

    public static bool isBlueActive = false;
    public static bool isRedActive = false;
    public static bool isGreenActive = false;
    public static bool isYellowActive = false;

    public static bool isBlueTurn = false;
    public static bool isRedTurn = false;
    public static bool isGreenTurn = false;
    public static bool isYellowTurn = false;

    /// <summary>
    /// Each color enters the 52-square shared loop 13 squares after the previous one: 1, 14, 27,
    /// 40.
    /// </summary>
    public static int blueStartingPoint = 1;
    public static int redStartingPoint = 14;
    public static int greenStartingPoint = 27;
    public static int yellowStartingPoint = 40;

    /// <summary>
    /// Each star lies 8 squares past its color's starting point; stars and starting points are the
    /// eight squares IsOnSafePlace treats as safe for every piece.
    /// </summary>
    public static int blueStar = 9;
    public static int redStar = 22;
    public static int greenStar = 35;
    public static int yellowStar = 48;

    /// <summary>
    /// Filled in ascending id order, so index id - 1 holds the square with that id.
    /// </summary>
    public static List<GameObject> allBlankPlaces = new List<GameObject>();
    public static List<GameObject> allPieces = new List<GameObject>();

    public static int totalBlueInEnd = 0;
    public static int totalRedInEnd = 0;
    public static int totalGreenInEnd = 0;
    public static int totalYellowInEnd = 0;

    public static int totalWinners = 0;
    public static bool isGameOver = false;

    /// <summary>
    /// Default labels, restored by ResetForNewGame.
    /// </summary>
    public static string winner1Name = "Winner 1";
    public static string winner2Name = "Winner 2";
    public static string winner3Name = "Winner 3";
    public static string winner4Name = "Winner 4";

    /// <summary>
    /// ResetForNewGame does not touch these, so they keep the previous game's sprites until
    /// reassigned.
    /// </summary>
    public static Sprite winner1Sprite;
    public static Sprite winner2Sprite;
    public static Sprite winner3Sprite;
    public static Sprite winner4Sprite;

    //Cashed Fading Places
    public static List<MyTurnColorFader> allBluePlaceForFadingOnTurn = new List<MyTurnColorFader>();
    public static List<MyTurnColorFader> allRedPlaceForFadingOnTurn = new List<MyTurnColorFader>();
    public static List<MyTurnColorFader> allGreenPlaceForFadingOnTurn = new List<MyTurnColorFader>();
    public static List<MyTurnColorFader> allYellowPlaceForFadingOnTurn = new List<MyTurnColorFader>();

    //Ai Decision Storing
    public static List<PieceScript> aiMoveAblesFromRuleOne = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleTwo = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleThree = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleFour = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleFive = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleSix = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleSeven = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleEight = new List<PieceScript>();
    public static List<PieceScript> aiMoveAblesFromRuleNine = new List<PieceScript>();

    //For Restrictions
    public static List<PieceScript> ruleOneDeniedPieces = new List<PieceScript>();
    public static List<PieceScript> ruleSixDeniedPieces = new List<PieceScript>();
    public static List<PieceScript> ruleEightDeniedPieces = new List<PieceScript>();


    /// <summary>
    /// Collects every active BlankPlace in the scene, sorts their ids and appends the matching
    /// GameObjects in that order. For example, places with ids 3, 1 and 2 end up at indexes 0, 1
    /// and 2 as squares 1, 2 and 3. The list is appended to rather than replaced, so it must be
    /// empty beforehand. FindBlankPlaceGameObjectByID only lines up when the ids are unique and run
    /// 1, 2, 3 without gaps.
    /// </summary>
    public static void FindAllBlankPlacesAndSortAccordingToID()
    {
        BlankPlace[] allBlankPlacesScripts = FindObjectsOfType(typeof(BlankPlace)) as BlankPlace[];
        List<int> allIDsOfTheBlankPlace = new List<int>();

        for (int i = 0; i < allBlankPlacesScripts.Length; i++)
        {
            allIDsOfTheBlankPlace.Add(allBlankPlacesScripts[i].id);
        }
        allIDsOfTheBlankPlace.Sort();

        for (int i = 0; i < allIDsOfTheBlankPlace.Count; i++)
        {
            for (int j = 0; j < allBlankPlacesScripts.Length; j++)
            {
                if (allBlankPlacesScripts[j].id == allIDsOfTheBlankPlace[i])
                {
                    allBlankPlaces.Add(allBlankPlacesScripts[j].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Appends every active PieceScript's GameObject in the order Unity returns them, which is not
    /// sorted; calling it twice without ResetForNewGame lists each piece twice.
    /// </summary>
    public static void GetAllPieces()
    {
        PieceScript[] allPiecesScripts = FindObjectsOfType(typeof(PieceScript)) as PieceScript[];
        for (int i = 0; i < allPiecesScripts.Length; i++)
        {
            allPieces.Add(allPiecesScripts[i].gameObject);
        }
    }

    /// <summary>
    /// Id 1 maps to index 0; ids below 1 or beyond the list size throw ArgumentOutOfRangeException.
    /// </summary>
    public static GameObject FindBlankPlaceGameObjectByID(int id)
    {
        return allBlankPlaces[id - 1];
    }

    /// <summary>
    /// Only pieces gathered into allPieces are affected; each needs a PieceScript or GetComponent
    /// returns null and the loop throws.
    /// </summary>
    public static void MakeAllPiecesNotMoveAble()
    {
        for (int i = 0; i < allPieces.Count; i++)
        {
            allPieces[i].GetComponent<PieceScript>().canMove = false;
        }
    }

    public static void MakeAllKillablesNull()
    {
        for (int i = 0; i < allPieces.Count; i++)
        {
            allPieces[i].GetComponent<PieceScript>().pieceToKill = null;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the components are still present for the
    /// rest of the current frame.
    /// </summary>
    public static void RemoveMovementPath()
    {
        for (int i = 0; i < allPieces.Count; i++)
        {
            if (allPieces[i].GetComponent<PieceMovementPath>() != null)
            {
                Destroy(allPieces[i].GetComponent<PieceMovementPath>());
            }
        }
    }

    /// <summary>
    /// The piece passed in keeps its PieceKilledPath while every other piece loses its own; passing
    /// null strips them from all pieces.
    /// </summary>
    public static void RemoveKilledPath(GameObject currentlyKilling)
    {
        for (int i = 0; i < allPieces.Count; i++)
        {
            if (allPieces[i] != currentlyKilling && allPieces[i].GetComponent<PieceKilledPath>() != null)
            {
                Destroy(allPieces[i].GetComponent<PieceKilledPath>());
            }
        }
    }

    /// <summary>
    /// Any star or starting square is safe for every color; off those squares, a piece is safe only
    /// inside its own six-square home stretch. For example, a blue piece on 55 is safe, but a red
    /// piece on 55 is not, since red's stretch is 59 to 64. The color flags are checked in the
    /// order blue, red, green, yellow, so the first true flag picks the range. A piece with no
    /// color flag set is safe only on the shared safe squares.
    /// </summary>
    public static bool IsOnSafePlace(PieceScript pieceScript)
    {
        int id = pieceScript.currentlyPlacedID;
        bool answer = false;

        if (id == blueStar || id == blueStartingPoint || id == redStar || id == redStartingPoint || id == greenStar || id == greenStartingPoint || id == yellowStar || id == yellowStartingPoint)
        {
            //Not In Any Home
            answer = true;
        }
        else if (pieceScript.isBluePiece) //In Blue Home
        {
            if (id >= 53 && id <= 58)
            {
                answer = true;
            }
        }
        else if (pieceScript.isRedPiece) //In Red Home
        {
            if (id >= 59 && id <= 64)
            {
                answer = true;
            }
        }
        else if (pieceScript.isGreenPiece) //In Green Home
        {
            if (id >= 65 && id <= 70)
            {
                answer = true;
            }
        }
        else if (pieceScript.isYellowPiece) //In Yellow Home
        {
            if (id >= 71 && id <= 76)
            {
                answer = true;
            }
        }
        else
        {
            answer = false;
        }

        return answer;
    }

    /// <summary>
    /// Checks only the eight shared safe squares, so landing inside a home stretch plays no sound
    /// even though IsOnSafePlace counts it as safe.
    /// </summary>
    public static void PlayLandedOnSafePlaceSound(int currentlyPlacedID)
    {
        int id = currentlyPlacedID;

        if (id == blueStar || id == blueStartingPoint || id == redStar || id == redStartingPoint || id == greenStar || id == greenStartingPoint || id == yellowStar || id == yellowStartingPoint)
        {
            //Not In Any Home
            GlobalUtility.Instance.soundManager.PlayLandedOnSafePlace();
        }
    }

    public static void MakeAllTurnFalse()
    {
        isBlueTurn = false;
        isRedTurn = false;
        isGreenTurn = false;
        isYellowTurn = false;
    }

    /// <summary>
    /// Returns null when no active object carries the GameController tag.
    /// </summary>
    public static GameObject GetGameController()
    {
        return GameObject.FindGameObjectWithTag("GameController");
    }

    /// <summary>
    /// Sorts every active MyTurnColorFader into a color by the quadrant of its local position: x
    /// and y both negative is blue, negative x with positive y is red, both positive is green, and
    /// positive x with negative y is yellow. A fader with x or y exactly 0 joins no list. Repeated
    /// calls append duplicates until ResetForNewGame clears the lists.
    /// </summary>
    public static void GetFadingPlaces()
    {
        MyTurnColorFader[] allPlacesToEnable = FindObjectsOfType(typeof(MyTurnColorFader)) as MyTurnColorFader[];

        for (int i = 0; i < allPlacesToEnable.Length; i++)
        {
            Vector3 vec = allPlacesToEnable[i].gameObject.transform.localPosition;

            if (vec.x < 0 && vec.y < 0)
            {
                //BLUE
                allBluePlaceForFadingOnTurn.Add(allPlacesToEnable[i]);
            }
            else if (vec.x < 0 && vec.y > 0)
            {
                //RED
                allRedPlaceForFadingOnTurn.Add(allPlacesToEnable[i]);
            }
            else if (vec.x > 0 && vec.y > 0)
            {
                //GREEN
                allGreenPlaceForFadingOnTurn.Add(allPlacesToEnable[i]);
            }
            else if (vec.x > 0 && vec.y < 0)
            {
                //YELLOW
                allYellowPlaceForFadingOnTurn.Add(allPlacesToEnable[i]);
            }
        }
    }

    /// <summary>
    /// Matching is case-insensitive and by substring, so "Blue", "blueTurn" or "BLUE_HOME" all pick
    /// blue. Only the first matching color, in the order blue, red, green, yellow, starts fading,
    /// and a string naming no color does nothing. A null argument throws at ToUpper.
    /// </summary>
    public static void StartFadingHome(string whichColorHome)
    {
        if (whichColorHome.ToUpper().Contains("BLUE"))
        {
            for (int i = 0; i < allBluePlaceForFadingOnTurn.Count; i++)
            {
                allBluePlaceForFadingOnTurn[i].StartContinuosFading();
            }
        }
        else if (whichColorHome.ToUpper().Contains("RED"))
        {
            for (int i = 0; i < allRedPlaceForFadingOnTurn.Count; i++)
            {
                allRedPlaceForFadingOnTurn[i].StartContinuosFading();
            }
        }
        else if (whichColorHome.ToUpper().Contains("GREEN"))
        {
            for (int i = 0; i < allGreenPlaceForFadingOnTurn.Count; i++)
            {
                allGreenPlaceForFadingOnTurn[i].StartContinuosFading();
            }
        }
        else if (whichColorHome.ToUpper().Contains("YELLOW"))
        {
            for (int i = 0; i < allYellowPlaceForFadingOnTurn.Count; i++)
            {
                allYellowPlaceForFadingOnTurn[i].StartContinuosFading();
            }
        }
    }

    /// <summary>
    /// Stops all four colors at once, so calling it before StartFadingHome leaves only the newly
    /// chosen color fading.
    /// </summary>
    public static void StopFadingALLHome()
    {
        for (int i = 0; i < allBluePlaceForFadingOnTurn.Count; i++)
        {
            allBluePlaceForFadingOnTurn[i].StopContinuosFading();
        }

        for (int i = 0; i < allRedPlaceForFadingOnTurn.Count; i++)
        {
            allRedPlaceForFadingOnTurn[i].StopContinuosFading();
        }

        for (int i = 0; i < allGreenPlaceForFadingOnTurn.Count; i++)
        {
            allGreenPlaceForFadingOnTurn[i].StopContinuosFading();
        }

        for (int i = 0; i < allYellowPlaceForFadingOnTurn.Count; i++)
        {
            allYellowPlaceForFadingOnTurn[i].StopContinuosFading();
        }
    }

    /// <summary>
    /// Restores the static state to its field defaults and empties every list; starting points,
    /// stars and winner sprites are left as they are. It has to run before the gathering methods of
    /// a new game, because those methods append.
    /// </summary>
    public static void ResetForNewGame()
    {
        currentValuesToAdd = 1;

        numberOfLocalPlayers = 0;

        isBlueUserControlled = false;
        isRedUserControlled = false;
        isGreenUserControlled = false;
        isYellowUserControlled = false;

        isBlueActive = false;
        isRedActive = false;
        isGreenActive = false;
        isYellowActive = false;

        isBlueTurn = false;
        isRedTurn = false;
        isGreenTurn = false;
        isYellowTurn = false;

        allBlankPlaces.Clear();
        allPieces.Clear();

        totalBlueInEnd = 0;
        totalRedInEnd = 0;
        totalGreenInEnd = 0;
        totalYellowInEnd = 0;

        totalWinners = 0;
        isGameOver = false;

        winner1Name = "Winner 1";
        winner2Name = "Winner 2";
        winner3Name = "Winner 3";
        winner4Name = "Winner 4";

        allBluePlaceForFadingOnTurn.Clear();
        allRedPlaceForFadingOnTurn.Clear();
        allGreenPlaceForFadingOnTurn.Clear();
        allYellowPlaceForFadingOnTurn.Clear();

        aiMoveAblesFromRuleOne.Clear();
        aiMoveAblesFromRuleTwo.Clear();
        aiMoveAblesFromRuleThree.Clear();
        aiMoveAblesFromRuleFour.Clear();
        aiMoveAblesFromRuleFive.Clear();
        aiMoveAblesFromRuleSix.Clear();
        aiMoveAblesFromRuleSeven.Clear();
        aiMoveAblesFromRuleEight.Clear();
        aiMoveAblesFromRuleNine.Clear();

        ruleOneDeniedPieces.Clear();
        ruleSixDeniedPieces.Clear();
        ruleEightDeniedPieces.Clear();
    }

    /// <summary>
    /// Gathers the pieces of whichever color has the turn, taking the first of blue, red, green or
    /// yellow whose flag is set. It orders them by totalMoved, drops those with totalMoved 0, then
    /// takes the shortest distance around the 52-square loop between each pair among the first four
    /// and logs the six values. With no turn flag set, no pieces are gathered and every distance
    /// stays 0.
    /// </summary>
    public static List<int> CanNotHaveThisNumbersOnDice()
    {
        List<int> canNotBeOnDiceNumbers = new List<int>();

        List<GameObject> allPieceTemp = new List<GameObject>();

        if (isBlueTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isBluePiece)
                {
                    allPieceTemp.Add(allPieces[i]);
                }
            }
        }
        else if (isRedTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isRedPiece)
                {
                    allPieceTemp.Add(allPieces[i]);
                }
            }
        }
        else if (isGreenTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isGreenPiece)
                {
                    allPieceTemp.Add(allPieces[i]);
                }
            }
        }
        else if (isYellowTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isYellowPiece)
                {
                    allPieceTemp.Add(allPieces[i]);
                }
            }
        }

        // Sorting the totalMoved values and matching pieces back to them orders pieces by distance
        // travelled; for example, values 12, 0 and 5 give the order 5 then 12, with the 0 piece
        // left out.
        List<int> ids = new List<int>();
        for (int j = 0; j < allPieceTemp.Count; j++)
        {
            ids.Add(allPieceTemp[j].GetComponent<PieceScript>().totalMoved);
        }
        ids.Sort();

        List<GameObject> allPiecesSortedTemp = new List<GameObject>();
        for (int i = 0; i < ids.Count; i++)
        {
            // Pieces with the same totalMoved were all added at the first of their equal ids.
            if (i > 0 && ids[i] == ids[i - 1])
                continue;
            for (int j = 0; j < allPieceTemp.Count; j++)
            {
                // Pieces that have not moved are skipped here, so allPieceTemp can end up shorter
                // than the number of pieces of that color.
                if (allPieceTemp[j].GetComponent<PieceScript>().totalMoved != 0)
                {
                    if (ids[i] == allPieceTemp[j].GetComponent<PieceScript>().totalMoved)
                    {
                        allPiecesSortedTemp.Add(allPieceTemp[j]);
                    }
                }
            }
        }
        allPieceTemp.Clear();
        allPieceTemp = allPiecesSortedTemp;

        //Finding All Calculations
        List<int> allCanBeNumbersNow = new List<int>();

        // Reads indexes 0 to 3. A pair with a piece missing from the list, or with an id of 0 on
        // either piece, keeps its distance at 0.
        int a = 0; //placed difference between two
        // The distance is the shorter way around the loop: ids 50 and 3 give 47 one way and 5 the
        // other, so a is 5, while ids 10 and 20 give 10.
        if (allPieceTemp.Count > 1 && allPieceTemp[0].GetComponent<PieceScript>().currentlyPlacedID != 0 && allPieceTemp[1].GetComponent<PieceScript>().currentlyPlacedID != 0)
        {
            int oneWay = allPieceTemp[0].GetComponent<PieceScript>().currentlyPlacedID - allPieceTemp[1].GetComponent<PieceScript>().currentlyPlacedID;
            oneWay = Mathf.Abs(oneWay);
            // otherWay goes negative when the gap exceeds 52, as when one id lies in a home
            // stretch: ids 76 and 1 give 75 and -23, so -23 is picked.
            int otherWay = 52 - oneWay;

            if (oneWay > otherWay)
            {
                a = otherWay;
            }
            else
            {
                a = oneWay;
            }
        }

        int b = 0;//placed difference
        if (allPieceTemp.Count > 2 && allPieceTemp[0].GetComponent<PieceScript>().currentlyPlacedID != 0 && allPieceTemp[2].GetComponent<PieceScript>().currentlyPlacedID != 0)
        {
            int oneWay = allPieceTemp[0].GetComponent<PieceScript>().currentlyPlacedID - allPieceTemp[2].GetComponent<PieceScript>().currentlyPlacedID;
            oneWay = Mathf.Abs(oneWay);
            int otherWay = 52 - oneWay;

            if (oneWay > otherWay)
            {
                b = otherWay;
            }
            else
            {
                b = oneWay;
            }
        }

        int c = 0; //placed difference
        if (allPieceTemp.Count > 3 && allPieceTemp[0].GetComponent<PieceScript>().currentlyPlacedID != 0 && allPieceTemp[3].GetComponent<PieceScript>().currentlyPlacedID != 0)
        {
            int oneWay = allPieceTemp[0].GetComponent<PieceScript>().currentlyPlacedID - allPieceTemp[3].GetComponent<PieceScript>().currentlyPlacedID;
            oneWay = Mathf.Abs(oneWay);
            int otherWay = 52 - oneWay;

            if (oneWay > otherWay)
            {
                c = otherWay;
            }
            else
            {
                c = oneWay;
            }
        }

        // Distances d, e and f repeat the rule for pieces 1-2, 1-3 and 2-3, so together with a, b
        // and c all six pairs among the first four pieces are covered.
        int d = 0;// placed difference
        if (allPieceTemp.Count > 2 && allPieceTemp[1].GetComponent<PieceScript>().currentlyPlacedID != 0 && allPieceTemp[2].GetComponent<PieceScript>().currentlyPlacedID != 0)
        {
            int oneWay = allPieceTemp[1].GetComponent<PieceScript>().currentlyPlacedID - allPieceTemp[2].GetComponent<PieceScript>().currentlyPlacedID;
            oneWay = Mathf.Abs(oneWay);
            int otherWay = 52 - oneWay;

            if (oneWay > otherWay)
            {
                d = otherWay;
            }
            else
            {
                d = oneWay;
            }
        }

        int e = 0; //placed difference
        if (allPieceTemp.Count > 3 && allPieceTemp[1].GetComponent<PieceScript>().currentlyPlacedID != 0 && allPieceTemp[3].GetComponent<PieceScript>().currentlyPlacedID != 0)
        {
            int oneWay = allPieceTemp[1].GetComponent<PieceScript>().currentlyPlacedID - allPieceTemp[3].GetComponent<PieceScript>().currentlyPlacedID;
            oneWay = Mathf.Abs(oneWay);
            int otherWay = 52 - oneWay;

            if (oneWay > otherWay)
            {
                e = otherWay;
            }
            else
            {
                e = oneWay;
            }
        }

        int f = 0; //placed difference
        if (allPieceTemp.Count > 3 && allPieceTemp[2].GetComponent<PieceScript>().currentlyPlacedID != 0 && allPieceTemp[3].GetComponent<PieceScript>().currentlyPlacedID != 0)
        {
            int oneWay = allPieceTemp[2].GetComponent<PieceScript>().currentlyPlacedID - allPieceTemp[3].GetComponent<PieceScript>().currentlyPlacedID;
            oneWay = Mathf.Abs(oneWay);
            int otherWay = 52 - oneWay;

            if (oneWay > otherWay)
            {
                f = otherWay;
            }
            else
            {
                f = oneWay;
            }
        }

        // Mathf.Abs turns a negative pick such as -23 into 23; values from gaps of 52 or less are
        // already non-negative.
        allCanBeNumbersNow.Add(Mathf.Abs(a));
        allCanBeNumbersNow.Add(Mathf.Abs(b));
        allCanBeNumbersNow.Add(Mathf.Abs(c));
        allCanBeNumbersNow.Add(Mathf.Abs(d));
        allCanBeNumbersNow.Add(Mathf.Abs(e));
        allCanBeNumbersNow.Add(Mathf.Abs(f));

        Debug.Log("a = " + Mathf.Abs(a));
        Debug.Log("b = " + Mathf.Abs(b));
        Debug.Log("c = " + Mathf.Abs(c));
        Debug.Log("d = " + Mathf.Abs(d));
        Debug.Log("e = " + Mathf.Abs(e));
        Debug.Log("f = " + Mathf.Abs(f));

        return canNotBeOnDiceNumbers;
    }
}
