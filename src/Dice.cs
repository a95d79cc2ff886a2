/*
 * Rolls a board-game die for one color's seat, animates it, and then sets up that color's pieces
 * for the move. A click goes to DiceClicked, which picks a value, starts AnimateDice and, online,
 * sends the value out. AnimateDice ends in CompleteDiceAnimation, which publishes the value to
 * LM_Global.currentValuesToAdd, sets each piece's canMove through SetTheMoveBoolean and schedules
 * CheckForNextTurn half a second later. For a color that is not user controlled,
 * MoveComputerAutomatic runs one second later and either picks a piece from rule lists filled by
 * CheckAIRules or, online, waits for move data from GlobalUtility. Turn state lives in static
 * fields on LM_Global and GlobalUtility.Instance, so the delays between these calls set the order
 * in which that state is read and written.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI; 
using Newtonsoft.Json.Linq;

/// <summary>
/// Expects a Button on the same GameObject and a child named "dice" with an Image; a child named
/// "arrow" is hidden after each roll.
/// </summary>
public class Dice : MonoBehaviour
{

    /// <summary>
    /// Mapped to 1 through 6 by the switch in DiceClicked; it is read nowhere else here.
    /// </summary>
    public enum Values { ONE, TWO, THREE, FOUR, FIVE, SIX }
    /// <summary>
    /// When true, every roll is replaced by controlledValue, and a blocked value no longer forces a
    /// reroll.
    /// </summary>
    public bool isControlledLocally = false;
    /// <summary>
    /// Chooses the fixed face used while isControlledLocally is set.
    /// </summary>
    public Values controlledValue;
    /// <summary>
    /// Cached in Awake from the "dice" child; it shows both the animation frames and the final
    /// face.
    /// </summary>
    private Image diceImage;
    /// <summary>
    /// Holds the last value, 1 to 6, either rolled locally or read from online turn data;
    /// CompleteDiceAnimation copies it into LM_Global.currentValuesToAdd.
    /// </summary>
    private int diceValue = 1;
    /// <summary>
    /// Indexed by value minus one, so it needs six sprites ordered from face 1 to face 6.
    /// </summary>
    public List<Sprite> allDiceImage = new List<Sprite>();
    /// <summary>
    /// Played in order by AnimateDice; its count also sets how far each frame scales the die.
    /// </summary>
    public List<Sprite> allDiceAnimations = new List<Sprite>();
    /// <summary>
    /// Rebuilt on each CompleteDiceAnimation with the pieces of the color whose turn it is; the
    /// turn checks and the computer move both read it.
    /// </summary>
    public List<PieceScript> currentColorPieces = new List<PieceScript>();
    //For only if playing with computer and with online method
    private bool isComputerGame = false, isOnlineMultiplayer = false;
    /// <summary>
    /// Update acts only on frames whose number is a multiple of this value.
    /// </summary>
    private int interval = 10;
    /// <summary>
    /// Compared with GlobalUtility.Instance.id in Update; when they match in online computer mode,
    /// this die becomes clickable again.
    /// </summary>
    public string userIdIfPlayingOnline = string.Empty;

    /// <summary>
    /// Runs before Start, so the mode flags are set before Start and Update read them.
    /// </summary>
    private void Awake()
    {

        // Button listener
        GetComponent<Button>().onClick.AddListener(DiceClicked);
        // transform.Find returns null when no child is named "dice", so a missing child throws
        // here.
        diceImage = transform.Find("dice").gameObject.GetComponent<Image>();
        // Any stored value other than 1, including an unset key if GarvovoPrefs returns 0 for it,
        // leaves the flag false.
        isComputerGame = GarvovoPrefs.GetInt("IsComputerGame") == 1 ? true : false;
        isOnlineMultiplayer = GarvovoPrefs.GetInt("IsOnlineMultiplayer") == 1 ? true : false;
    }

    /// <summary>
    /// In a computer game, each die whose GameObject name does not contain the stored
    /// "UserControlled" text starts not clickable. The test is a substring match, so a name holding
    /// that text anywhere counts as the player's die.
    /// </summary>
    private void Start()
    {
        if (isComputerGame)
        {
            if (!gameObject.name.Contains(GarvovoPrefs.GetString("UserControlled")))
            {
                gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    private void Update()
    {
        // With interval 10, the check runs on frames 10, 20, 30 and so on, not on every frame.
        if (Time.frameCount % interval == 0)
        {
            if (isComputerGame)
            {
                if (isOnlineMultiplayer)
                {
                    // Only the die tagged with this client's id is re-enabled, and only while its
                    // "dice" child is active; other dice stay as they are.
                    if (userIdIfPlayingOnline == GlobalUtility.Instance.id)
                    {
                        if (transform.Find("dice").gameObject.activeSelf)
                        {
                            GetComponent<Button>().interactable = true;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Static, so it is shared by every Dice. When set in online mode, the next click waits for
    /// server turn data instead of rolling, and DiceClickForOnlineMultiplayer clears it.
    /// </summary>
    public static bool diceClickedByComputer = false;

    /// <summary>
    /// Rolls, animates and, online, reports the value; nothing happens once LM_Global.isGameOver is
    /// set.
    /// </summary>
    public void DiceClicked()
    {
        // CheckForNextTurn adds to this counter, so it must start from zero for each roll.
        totalMoveAbles = 0;

        if (!LM_Global.isGameOver)
        {
            // The button is disabled at once so a second tap cannot start another roll. It is
            // turned back on elsewhere, for example by Update in online computer mode.
            gameObject.GetComponent<Button>().interactable = false;


            if (isOnlineMultiplayer)
            {
                if (diceClickedByComputer)
                {
                    // Calls DiceClickForOnlineMultiplayer now and then every 0.1 seconds until
                    // that method has the turn data and cancels the repeat. The local roll below
                    // is skipped.
                    InvokeRepeating("DiceClickForOnlineMultiplayer", 0f, 0.1f);
                    return;
                }
            }
                
             GlobalUtility.Instance.soundManager.PlayDiceRoll();

                // Each pass draws a new value; the loop repeats only when the value equals a
                // nonzero blocked value that may be applied.
                bool rollAgain;
                do
                {
                    rollAgain = false;
                    // The integer Random.Range excludes its upper bound, so this yields 1 to 6.
                    diceValue = UnityEngine.Random.Range(1, 7);  // 1 generated in minimum & 6 generated in maximum

                    // Catch-up rule on the count of turns without a six. At a count of 4 or 5, a
                    // coin flip keeps the roll or turns it into a 6. At 6 or more, the value is
                    // always 6. For example, a count of 4 with a roll of 3 gives 3 or 6, each with
                    // even odds.
                    if (turnsPassedWithoutSix >= 4)
                    {
                        if (turnsPassedWithoutSix == 4 || turnsPassedWithoutSix == 5)
                            diceValue = UnityEngine.Random.Range(0,2) == 0 ? diceValue : 6;
                        else
                            diceValue = 6;
                    }


                    //If control is given to me of the dice then do this, so that it will generate whatever i want.
                    if (isControlledLocally)
                    {
                        // The local override runs after the catch-up rule, so it wins over it.
                        switch (controlledValue)
                        {
                            case Values.ONE: diceValue = 1; break;
                            case Values.TWO: diceValue = 2; break;
                            case Values.THREE: diceValue = 3; break;
                            case Values.FOUR: diceValue = 4; break;
                            case Values.FIVE: diceValue = 5; break;
                            case Values.SIX: diceValue = 6; break;
                        }
                    }

                    // The counter is updated on every pass of the loop, from the value before any
                    // cheated value is applied. A rerolled blocked value therefore still counts,
                    // and a cheated six does not reset the count.
                    turnsPassedWithoutSix = diceValue == 6 ? 0 : (turnsPassedWithoutSix + 1);


                    // A nonzero cheatedDiceValue replaces the roll once and is then cleared. If it
                    // equals blockedDiceValue, it is neither applied nor cleared, and only the
                    // message below is logged.
                    if (GlobalUtility.Instance.cheatedDiceValue != 0)
                    {
                        if (GlobalUtility.Instance.cheatedDiceValue != GlobalUtility.Instance.blockedDiceValue)
                        {
                            diceValue = GlobalUtility.Instance.cheatedDiceValue;
                            GlobalUtility.Instance.cheatedDiceValue = 0;
                        }
                        else
                        {
                            Debug.Log("Cheated value & blocked value is same. So, to NOT to enter in infinite loop we are keeping value as it is.");
                        }
                    }

                    // When the cheated and blocked values are equal, or the dice is controlled
                    // locally, the block is not applied, so the loop cannot repeat forever.
                    if (GlobalUtility.Instance.blockedDiceValue != 0)
                    {
                        // With blocked value 3, a roll of 3 sets rollAgain and draws again, while
                        // a roll of 5 is kept. A cheated value equal to the block skips this test.
                        if (GlobalUtility.Instance.cheatedDiceValue != GlobalUtility.Instance.blockedDiceValue)
                        {
                            if (diceValue == GlobalUtility.Instance.blockedDiceValue && !isControlledLocally)
                                rollAgain = true;
                        }
                        else
                        {
                            Debug.Log("Cheated value & blocked value is same. So, to NOT to enter in infinite loop we are keeping value as it is.");
                        }
                    }
                } while (rollAgain);



                // Starting the coroutine here is what leads on to CompleteDiceAnimation; the piece
                // setup waits for the animation to end.
                StopCoroutine(AnimateDice());
                StartCoroutine(AnimateDice());

//==================================FOR TRANSFERRING TURN DATA===========================================
                if (isOnlineMultiplayer)
                {
                    // Only the die whose name contains the stored "UserControlled" text sends its
                    // value, so other seats' dice on this client send nothing.
                    if (gameObject.name.Contains(GarvovoPrefs.GetString("UserControlled")))
                    {
                        // The value is sent as soon as it is chosen, before the animation ends and
                        // before pieces are checked.
                        GlobalUtility.Instance.TransferCurrentTurnData(diceValue);
                    }
                }
//==================================FOR TRANSFERRING TURN DATA===========================================
                

        }
    }

    /// <summary>
    /// Polled through InvokeRepeating from DiceClicked. It does nothing until the computer turn
    /// data has arrived. Then it takes the "count" field of that JSON as the die value, with no
    /// catch-up, cheat or block handling, and starts the same animation.
    /// </summary>
    void DiceClickForOnlineMultiplayer()
    {
        
        if(GlobalUtility.Instance.isComputerTurnDataReceived)
        {
            GlobalUtility.Instance.soundManager.PlayDiceRoll();

                var turn_data = JObject.Parse(GlobalUtility.Instance.computerTurnData);
                // The server value is used as given; CompleteDiceAnimation indexes the face
                // sprites with it, so it must be 1 to 6.
                diceValue = (int) (turn_data["count"]);

            StopCoroutine(AnimateDice());
                StartCoroutine(AnimateDice());

                // Clearing the flag, the received flag and the JSON makes the next computer turn
                // wait for fresh data instead of reusing this one.
                diceClickedByComputer = false;
                GlobalUtility.Instance.isComputerTurnDataReceived = false;
                GlobalUtility.Instance.computerTurnData = string.Empty;
                // Stops the 0.1 second polling once the data has been used.
                CancelInvoke("DiceClickForOnlineMultiplayer");
        
        }

    }

    /// <summary>
    /// Shows each animation frame for at least 0.01 seconds while the die grows and then shrinks,
    /// puts the scale back to 1 and hands over to CompleteDiceAnimation.
    /// </summary>
    IEnumerator AnimateDice()
    {

        Transform diceTransform = diceImage.gameObject.transform;
        diceTransform.localScale = new Vector3(1f, 1f, 1f);
        float maxScale = 1.5f, tempScale = 1f, animationTime = 0.01f;
        // The 0.5 gap between the two scales is split over half the frame count, using integer
        // division of the count. With 12 frames, each step is 0.5 / 6, about 0.083.
        float offsetScale = (maxScale-tempScale) / (allDiceAnimations.Count / 2);
        for (int i = 0; i < allDiceAnimations.Count; i++)
        {
            diceImage.sprite = allDiceAnimations[i];

            //Scale the dice upto half and then dis-scale from half to 6
            tempScale = tempScale + (i <= (allDiceAnimations.Count / 2) ? offsetScale : (-1 * offsetScale));
            diceTransform.localScale = new Vector3(tempScale, tempScale, tempScale);

            yield return new WaitForSeconds(animationTime);
        }

        // Because the steps up and down do not always cancel, as in the 12 frame example, the
        // scale is set back to 1 explicitly.
        diceTransform.localScale = new Vector3(1f, 1f, 1f);

        // Runs at the end of the coroutine, so pieces are enabled only after the last frame has
        // shown.
        CompleteDiceAnimation();
    }
    
    /// <summary>
    /// Shows the final face, marks which pieces of the current color can move, adjusts click
    /// targets on every piece, schedules CheckForNextTurn and, for a computer color, schedules
    /// MoveComputerAutomatic.
    /// </summary>
    void CompleteDiceAnimation()
    {
        StopCoroutine(AnimateDice());
        // This must come before the loops below, because SetTheMoveBoolean reads
        // LM_Global.currentValuesToAdd.
        LM_Global.currentValuesToAdd = diceValue;
        // A value of 4 shows allDiceImage[3].
        diceImage.sprite = allDiceImage[LM_Global.currentValuesToAdd - 1];

        currentColorPieces.Clear();
        List<GameObject> allPieces = LM_Global.allPieces;

        // The four branches differ only in which turn flag and piece color they test, and only the
        // first true turn flag is used. Pieces of that color are enabled, checked and collected,
        // and all others are disabled.
        if (LM_Global.isBlueTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isBluePiece)
                {
                    // Enabling comes before SetTheMoveBoolean, and the piece is added to
                    // currentColorPieces whether or not it ends up able to move.
                    allPieces[i].GetComponent<Button>().interactable = true;
                    SetTheMoveBoolean(allPieces[i]);
                    currentColorPieces.Add(allPieces[i].GetComponent<PieceScript>());
                }
                else
                {
                    allPieces[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        else if (LM_Global.isRedTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isRedPiece)
                {
                    allPieces[i].GetComponent<Button>().interactable = true;
                    SetTheMoveBoolean(allPieces[i]);
                    currentColorPieces.Add(allPieces[i].GetComponent<PieceScript>());
                }
                else
                {
                    allPieces[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        else if (LM_Global.isGreenTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isGreenPiece)
                {
                    allPieces[i].GetComponent<Button>().interactable = true;
                    SetTheMoveBoolean(allPieces[i]);
                    currentColorPieces.Add(allPieces[i].GetComponent<PieceScript>());
                }
                else
                {
                    allPieces[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        else if (LM_Global.isYellowTurn)
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                if (allPieces[i].GetComponent<PieceScript>().isYellowPiece)
                {
                    allPieces[i].GetComponent<Button>().interactable = true;
                    SetTheMoveBoolean(allPieces[i]);
                    currentColorPieces.Add(allPieces[i].GetComponent<PieceScript>());
                }
                else
                {
                    allPieces[i].GetComponent<Button>().interactable = false;
                }
            }
        }

        // A six takes one off the turn manager's totalTurns, and the same decrease of 1 is passed
        // to GlobalUtility.DebugDecrease along with this object.
        if (diceValue == 6)
        {
            LM_Global.GetGameController().GetComponent<LM_TurnManager>().totalTurns--;
            GlobalUtility.DebugDecrease(this.gameObject,1);
        }

        // Each piece that can move has its current scale saved to originalScale and is set to
        // scale one. If any can move, SitProperOnSafePlaceTogether.canCheck is turned off.
        for (int i = 0; i < currentColorPieces.Count; i++)
        {
            if (currentColorPieces[i].GetComponent<PieceScript>().canMove)
            {
                currentColorPieces[i].originalScale = currentColorPieces[i].transform.localScale;
                currentColorPieces[i].transform.localScale = Vector3.one;

                SitProperOnSafePlaceTogether.canCheck = false;
            }
        }

        List<GameObject> AllPieces = LM_Global.allPieces;
        // Runs over pieces of all colors. A child's Image takes clicks only if its piece can move,
        // while the child named "Click Area Extender Text" is shown or hidden instead. Every other
        // child needs an Image component. Pieces of other colors keep whatever canMove was last
        // set on them.
        for (int i = 0; i < AllPieces.Count; i++)
		{
			for (int j = 0; j < AllPieces[i].transform.childCount; j++)
            {
				if (AllPieces[i].transform.GetChild (j).name != "Click Area Extender Text") {
					AllPieces [i].transform.GetChild (j).gameObject.GetComponent<Image> ().raycastTarget = AllPieces [i].GetComponent<PieceScript> ().canMove ? true : false;
				} else 
				{
					AllPieces[i].transform.GetChild (j).gameObject.SetActive(AllPieces [i].GetComponent<PieceScript> ().canMove ? true : false);
				}
            }    
		}

        // The current color's buttons stay off until CheckForNextTurn turns them back on half a
        // second later.
        for (int i = 0; i < currentColorPieces.Count; i++)
        {
            currentColorPieces[i].gameObject.GetComponent<Button>().interactable = false;
        }

        // Cancelling first leaves at most one pending CheckForNextTurn.
        CancelInvoke("CheckForNextTurn");
        Invoke("CheckForNextTurn", 0.5f);
        gameObject.transform.Find("arrow").gameObject.SetActive(false);

        // MoveComputerAutomatic is queued at 1 second, after CheckForNextTurn at 0.5 seconds. That
        // way CheckForNextTurn can cancel it when no piece can move or, offline, when the single
        // movable piece was already moved.
        if (isComputerGame)
        {
            CancelInvoke("MoveComputerAutomatic");
            // The move runs only when the color whose turn it is is not user controlled.
            if ((LM_Global.isBlueTurn && !LM_Global.isBlueUserControlled) || (LM_Global.isRedTurn && !LM_Global.isRedUserControlled) || (LM_Global.isGreenTurn && !LM_Global.isGreenUserControlled) || (LM_Global.isYellowTurn && !LM_Global.isYellowUserControlled))
            {
                Invoke("MoveComputerAutomatic", 1f);
            }
        }
    }


    /// <summary>
    /// Re-enables the current color's pieces and counts those that can move. With none, the turn
    /// passes to the next player and any pending computer move is cancelled. With exactly one, that
    /// piece is moved at once. With two or more, it waits for a tap or for MoveComputerAutomatic.
    /// </summary>
    void CheckForNextTurn()
    {
        for (int i = 0; i < currentColorPieces.Count; i++)
        {
            currentColorPieces[i].gameObject.GetComponent<Button>().interactable = true;

            if (currentColorPieces[i].canMove)
                totalMoveAbles++;
        }

        // totalMoveAbles keeps counting up if this runs twice for one roll, since only DiceClicked
        // resets it.
        if (totalMoveAbles == 0)
        {
            Debug.Log("total moveables = 0");
            LM_Global.GetGameController().GetComponent<LM_TurnManager>().NextTurn();
            if (isComputerGame)
                CancelInvoke("MoveComputerAutomatic");
        }
        else if (totalMoveAbles == 1)
        {
            OnlyOneMoveableOfTheUserControlled();
        }

    }

    /// <summary>
    /// Clicks the piece that can move; it is called when the count is one, so a single piece is
    /// expected to match. In an offline computer game, the pending computer move is then cancelled
    /// so the piece is not moved a second time. Online, that pending call still runs and polls for
    /// server move data.
    /// </summary>
    void OnlyOneMoveableOfTheUserControlled()
    {
        for (int i = 0; i < currentColorPieces.Count; i++)
        {
            if (currentColorPieces[i].canMove == true)
            {
                currentColorPieces[i].PieceClicked();
            }
        }

        Debug.Log("single one moved it.");

        if (isComputerGame)
            if (!isOnlineMultiplayer)
                CancelInvoke("MoveComputerAutomatic");
    }


    
    //*****************************************FOR COMPUTER MOVE********************************************

    private void MoveComputerAutomatic()
    {
        // Online, it polls PieceMoveForOnlineMultiplayerComputer every 0.1 seconds until the
        // server's piece data arrives and that method cancels the polling.
        if (isOnlineMultiplayer)
        {
            InvokeRepeating("PieceMoveForOnlineMultiplayerComputer", 0f, 0.1f);
        }
        else
        {
            
            // These shared lists are refilled by CheckAIRules during this call. Clearing them
            // first keeps entries from an earlier turn out of the choice.
            LM_Global.aiMoveAblesFromRuleOne.Clear();
            LM_Global.aiMoveAblesFromRuleTwo.Clear();
            LM_Global.aiMoveAblesFromRuleThree.Clear();
            LM_Global.aiMoveAblesFromRuleFour.Clear();
            LM_Global.aiMoveAblesFromRuleFive.Clear();
            LM_Global.aiMoveAblesFromRuleSix.Clear();
            LM_Global.aiMoveAblesFromRuleSeven.Clear();
            LM_Global.aiMoveAblesFromRuleEight.Clear();
            LM_Global.aiMoveAblesFromRuleNine.Clear();
            LM_Global.ruleOneDeniedPieces.Clear();
            LM_Global.ruleSixDeniedPieces.Clear();
            LM_Global.ruleEightDeniedPieces.Clear();


            // Candidates are the pieces of the current color that can move. If there are none,
            // nothing is moved.
            List<PieceScript> doActualMove = new List<PieceScript>();
            for (int i = 0; i < currentColorPieces.Count; i++)
            {
                if (currentColorPieces[i].canMove)
                {
                    doActualMove.Add(currentColorPieces[i]);
                }
            }

            if (doActualMove.Count > 0)
            {
                foreach (var item in doActualMove)
                {
                    // Any existing CheckAIRules is destroyed before a new one is added and
                    // CheckNow is run on it. The lists are read only after every candidate has
                    // been checked.
                    if(item.gameObject.GetComponent<CheckAIRules>() != null)
                        Destroy (item.gameObject.GetComponent<CheckAIRules> ());
                    
                    item.gameObject.AddComponent<CheckAIRules>();
                    item.gameObject.GetComponent<CheckAIRules>().CheckNow ();
                }

                // Local names for the same list objects held by LM_Global, not copies.
                List<PieceScript> aiMoveAblesFromRuleOne = LM_Global.aiMoveAblesFromRuleOne;
                List<PieceScript> aiMoveAblesFromRuleTwo = LM_Global.aiMoveAblesFromRuleTwo;
                List<PieceScript> aiMoveAblesFromRuleThree = LM_Global.aiMoveAblesFromRuleThree;
                List<PieceScript> aiMoveAblesFromRuleFour = LM_Global.aiMoveAblesFromRuleFour;
                List<PieceScript> aiMoveAblesFromRuleFive = LM_Global.aiMoveAblesFromRuleFive;
                List<PieceScript> aiMoveAblesFromRuleSix = LM_Global.aiMoveAblesFromRuleSix;
                List<PieceScript> aiMoveAblesFromRuleSeven = LM_Global.aiMoveAblesFromRuleSeven;
                List<PieceScript> aiMoveAblesFromRuleEight = LM_Global.aiMoveAblesFromRuleEight;
                List<PieceScript> aiMoveAblesFromRuleNine = LM_Global.aiMoveAblesFromRuleNine;
                List<PieceScript> ruleOneDeniedPieces = LM_Global.ruleOneDeniedPieces;
                List<PieceScript> ruleSixDeniedPieces = LM_Global.ruleSixDeniedPieces;
                List<PieceScript> ruleEightDeniedPieces = LM_Global.ruleEightDeniedPieces;

                // Logs how many pieces each rule list and denied list holds for this move.
                Debug.Log("one = " + aiMoveAblesFromRuleOne.Count);
                Debug.Log("two = " + aiMoveAblesFromRuleTwo.Count);
                Debug.Log("three = " + aiMoveAblesFromRuleThree.Count);
                Debug.Log("four = " + aiMoveAblesFromRuleFour.Count);
                Debug.Log("five = " + aiMoveAblesFromRuleFive.Count);
                Debug.Log("six = " + aiMoveAblesFromRuleSix.Count);
                Debug.Log("seven = " + aiMoveAblesFromRuleSeven.Count);
                Debug.Log("eight = " + aiMoveAblesFromRuleEight.Count);
                Debug.Log("nine = " + aiMoveAblesFromRuleNine.Count);
                Debug.Log("one denied = " + ruleOneDeniedPieces.Count);
                Debug.Log("six denied = " + ruleSixDeniedPieces.Count);
                Debug.Log("eight denied = " + ruleEightDeniedPieces.Count);

                // Priority runs from rule one down to rule nine: the first non-empty list decides
                // the move. A single entry is moved directly; otherwise one is picked at random.
                // If every list is empty, no piece is moved.
                if (aiMoveAblesFromRuleOne.Count > 0)
                {
                    if (aiMoveAblesFromRuleOne.Count == 1)
                    {
                        aiMoveAblesFromRuleOne[0].PieceClicked();
                        Debug.Log("rule one moved it.");
                    }
                    else
                    {
                        // Rule one's candidates are never filtered against the denied lists.
                        aiMoveAblesFromRuleOne[UnityEngine.Random.Range(0, aiMoveAblesFromRuleOne.Count)].PieceClicked();
                        Debug.Log("rule one moved it.");
                    }
                }
                else
                {
                    if (aiMoveAblesFromRuleTwo.Count > 0)
                    {
                        if (aiMoveAblesFromRuleTwo.Count == 1)
                        {
                            aiMoveAblesFromRuleTwo[0].PieceClicked();
                            Debug.Log("rule two moved it.");
                        }
                        else
                        {
                            // The flag ends true only if every candidate is in
                            // ruleOneDeniedPieces, because the loop breaks at the first one that
                            // is not. For candidates A and B with only A denied, it ends false.
                            bool isAllAreGonnaBeDenied = false;
                            foreach (var m in aiMoveAblesFromRuleTwo)
                            {
                                if (ruleOneDeniedPieces.Contains(m))
                                {
                                    isAllAreGonnaBeDenied = true;
                                }
                                else
                                {
                                    isAllAreGonnaBeDenied = false;
                                    break;
                                }
                            }

                            // When every candidate is denied, one is still moved at random so the
                            // turn is not left without a move.
                            if (isAllAreGonnaBeDenied)
                            {
                                aiMoveAblesFromRuleTwo[UnityEngine.Random.Range(0, aiMoveAblesFromRuleTwo.Count)].PieceClicked();
                                Debug.Log("i moved it.");
                            }
                            else
                            {
                                // Draws again until it hits a candidate that rule one has not
                                // denied. At least one such candidate exists in this branch, so
                                // some draw ends the loop.
                                int r2 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleTwo.Count);
                                while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleTwo[r2]))
                                {
                                    Debug.Log("go back.");
                                    r2 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleTwo.Count);
                                }
                                aiMoveAblesFromRuleTwo[r2].PieceClicked();
                                Debug.Log("rule two moved it.");
                            }
                        }
                    }
                    else
                    {
                        // Same steps as for rule two, applied to rule three's candidates with rule
                        // one's denied list.
                        if (aiMoveAblesFromRuleThree.Count > 0)
                        {
                            if (aiMoveAblesFromRuleThree.Count == 1)
                            {
                                aiMoveAblesFromRuleThree[0].PieceClicked();
                                Debug.Log("rule three moved it.");
                            }
                            else
                            {
                                bool isAllAreGonnaBeDenied = false;
                                foreach (var m in aiMoveAblesFromRuleThree)
                                {
                                    if (ruleOneDeniedPieces.Contains(m))
                                    {
                                        isAllAreGonnaBeDenied = true;
                                    }
                                    else
                                    {
                                        isAllAreGonnaBeDenied = false;
                                        break;
                                    }
                                }

                                if (isAllAreGonnaBeDenied)
                                {
                                    aiMoveAblesFromRuleThree[UnityEngine.Random.Range(0, aiMoveAblesFromRuleThree.Count)].PieceClicked();
                                    Debug.Log("i moved it.");
                                }
                                else
                                {
                                    int r3 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleThree.Count);
                                    while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleThree[r3]))
                                    {
                                        Debug.Log("go back.");
                                        r3 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleThree.Count);
                                    }
                                    aiMoveAblesFromRuleThree[r3].PieceClicked();
                                    Debug.Log("rule three moved it.");
                                }
                            }
                        }
                        else
                        {
                            // Same steps as for rule two, applied to rule four's candidates.
                            if (aiMoveAblesFromRuleFour.Count > 0)
                            {
                                if (aiMoveAblesFromRuleFour.Count == 1)
                                {
                                    aiMoveAblesFromRuleFour[0].PieceClicked();
                                    Debug.Log("rule four moved it.");
                                }
                                else
                                {
                                    bool isAllAreGonnaBeDenied = false;
                                    foreach (var m in aiMoveAblesFromRuleFour)
                                    {
                                        if (ruleOneDeniedPieces.Contains(m))
                                        {
                                            isAllAreGonnaBeDenied = true;
                                        }
                                        else
                                        {
                                            isAllAreGonnaBeDenied = false;
                                            break;
                                        }
                                    }

                                    if (isAllAreGonnaBeDenied)
                                    {
                                        aiMoveAblesFromRuleFour[UnityEngine.Random.Range(0, aiMoveAblesFromRuleFour.Count)].PieceClicked();
                                        Debug.Log("i moved it.");
                                    }
                                    else
                                    {
                                        int r4 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleFour.Count);
                                        while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleFour[r4]))
                                        {
                                            Debug.Log("go back.");
                                            r4 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleFour.Count);
                                        }
                                        aiMoveAblesFromRuleFour[r4].PieceClicked();
                                        Debug.Log("rule four moved it.");
                                    }
                                }
                            }
                            else
                            {
                                // Same steps as for rule two, applied to rule five's candidates.
                                if (aiMoveAblesFromRuleFive.Count > 0)
                                {
                                    if (aiMoveAblesFromRuleFive.Count == 1)
                                    {
                                        aiMoveAblesFromRuleFive[0].PieceClicked();
                                        Debug.Log("rule five moved it.");
                                    }
                                    else
                                    {
                                        bool isAllAreGonnaBeDenied = false;
                                        foreach (var m in aiMoveAblesFromRuleFive)
                                        {
                                            if (ruleOneDeniedPieces.Contains(m))
                                            {
                                                isAllAreGonnaBeDenied = true;
                                            }
                                            else
                                            {
                                                isAllAreGonnaBeDenied = false;
                                                break;
                                            }
                                        }

                                        if (isAllAreGonnaBeDenied)
                                        {
                                            aiMoveAblesFromRuleFive[UnityEngine.Random.Range(0, aiMoveAblesFromRuleFive.Count)].PieceClicked();
                                            Debug.Log("i moved it.");
                                        }
                                        else
                                        {
                                            int r5 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleFive.Count);
                                            while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleFive[r5]))
                                            {
                                                Debug.Log("go back.");
                                                r5 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleFive.Count);
                                            }
                                            aiMoveAblesFromRuleFive[r5].PieceClicked();
                                            Debug.Log("rule five moved it.");
                                        }
                                    }
                                }
                                else
                                {
                                    // Same steps as for rule two, applied to rule six's
                                    // candidates, still filtered only by rule one's denied list.
                                    if (aiMoveAblesFromRuleSix.Count > 0)
                                    {
                                        if (aiMoveAblesFromRuleSix.Count == 1)
                                        {
                                            aiMoveAblesFromRuleSix[0].PieceClicked();
                                            Debug.Log("rule six moved it.");
                                        }
                                        else
                                        {
                                            bool isAllAreGonnaBeDenied = false;
                                            foreach (var m in aiMoveAblesFromRuleSix)
                                            {
                                                if (ruleOneDeniedPieces.Contains(m))
                                                {
                                                    isAllAreGonnaBeDenied = true;
                                                }
                                                else
                                                {
                                                    isAllAreGonnaBeDenied = false;
                                                    break;
                                                }
                                            }

                                            if (isAllAreGonnaBeDenied)
                                            {
                                                aiMoveAblesFromRuleSix[UnityEngine.Random.Range(0, aiMoveAblesFromRuleSix.Count)].PieceClicked();
                                                Debug.Log("i moved it.");
                                            }
                                            else
                                            {
                                                int r6 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleSix.Count);
                                                while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleSix[r6]))
                                                {
                                                    Debug.Log("go back.");
                                                    r6 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleSix.Count);
                                                }
                                                aiMoveAblesFromRuleSix[r6].PieceClicked();
                                                Debug.Log("rule six moved it.");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (aiMoveAblesFromRuleSeven.Count > 0)
                                        {
                                            if (aiMoveAblesFromRuleSeven.Count == 1)
                                            {
                                                aiMoveAblesFromRuleSeven[0].PieceClicked();
                                                Debug.Log("rule seven moved it.");
                                            }
                                            else
                                            {
                                                bool isAllAreGonnaBeDenied = false;
                                                foreach (var m in aiMoveAblesFromRuleSeven)
                                                {
                                                    // From rule seven on, a piece also counts as denied
                                                    // when it is in ruleSixDeniedPieces.
                                                    if (ruleOneDeniedPieces.Contains(m) || ruleSixDeniedPieces.Contains(m))
                                                    {
                                                        isAllAreGonnaBeDenied = true;
                                                    }
                                                    else
                                                    {
                                                        isAllAreGonnaBeDenied = false;
                                                        break;
                                                    }
                                                }

                                                if (isAllAreGonnaBeDenied)
                                                {
                                                    // When all are denied, pieces denied by rule six are
                                                    // chosen before the rest. For candidates A, denied
                                                    // by rule one, and B, denied by rule six, B is
                                                    // moved.
                                                    List<PieceScript> tempToRemove7List = new List<PieceScript>();
                                                    foreach (var m in aiMoveAblesFromRuleSeven)
                                                    {
                                                        if (ruleSixDeniedPieces.Contains(m))
                                                        {
                                                            tempToRemove7List.Add(m);
                                                        }
                                                    }
                                                    if(tempToRemove7List.Count > 0)
                                                    {
                                                        tempToRemove7List[UnityEngine.Random.Range(0,tempToRemove7List.Count)].PieceClicked();
                                                        Debug.Log("i moved it.");
                                                    }
                                                    else
                                                    {
                                                        aiMoveAblesFromRuleSeven[UnityEngine.Random.Range(0, aiMoveAblesFromRuleSeven.Count)].PieceClicked();
                                                        Debug.Log("i moved it.");
                                                    }
                                                }
                                                else
                                                {
                                                    // Redraws until the pick is in neither rule one's
                                                    // nor rule six's denied list; the branch guarantees
                                                    // such a pick exists.
                                                    int r7 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleSeven.Count);
                                                    while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleSeven[r7]) || ruleSixDeniedPieces.Contains(aiMoveAblesFromRuleSeven[r7]))
                                                    {
                                                        Debug.Log("go back");
                                                        r7 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleSeven.Count);
                                                    }
                                                    aiMoveAblesFromRuleSeven[r7].PieceClicked();
                                                    Debug.Log("rule seven moved it.");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Same steps as for rule seven, applied to rule
                                            // eight's candidates, with the same two denied lists.
                                            if (aiMoveAblesFromRuleEight.Count > 0)
                                            {
                                                if (aiMoveAblesFromRuleEight.Count == 1)
                                                {
                                                    aiMoveAblesFromRuleEight[0].PieceClicked();
                                                    Debug.Log("rule eight moved it.");
                                                }
                                                else
                                                {
                                                    bool isAllAreGonnaBeDenied = false;
                                                    foreach (var m in aiMoveAblesFromRuleEight)
                                                    {
                                                        if (ruleOneDeniedPieces.Contains(m) || ruleSixDeniedPieces.Contains(m))
                                                        {
                                                            isAllAreGonnaBeDenied = true;
                                                        }
                                                        else
                                                        {
                                                            isAllAreGonnaBeDenied = false;
                                                            break;
                                                        }
                                                    }

                                                    if (isAllAreGonnaBeDenied)
                                                    {
                                                        // As for rule seven, pieces denied by rule six are
                                                        // chosen first when every candidate is denied.
                                                        List<PieceScript> tempToRemove8List = new List<PieceScript>();
                                                        foreach (var m in aiMoveAblesFromRuleEight)
                                                        {
                                                            if (ruleSixDeniedPieces.Contains(m))
                                                            {
                                                                tempToRemove8List.Add(m);
                                                            }
                                                        }
                                                        if (tempToRemove8List.Count > 0)
                                                        {
                                                            tempToRemove8List[UnityEngine.Random.Range(0, tempToRemove8List.Count)].PieceClicked();
                                                            Debug.Log("i moved it.");
                                                        }
                                                        else
                                                        {
                                                            aiMoveAblesFromRuleEight[UnityEngine.Random.Range(0, aiMoveAblesFromRuleEight.Count)].PieceClicked();
                                                            Debug.Log("i moved it.");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        int r8 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleEight.Count);
                                                        while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleEight[r8]) || ruleSixDeniedPieces.Contains(aiMoveAblesFromRuleEight[r8]))
                                                        {
                                                            Debug.Log("go back");
                                                            r8 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleEight.Count);
                                                        }
                                                        aiMoveAblesFromRuleEight[r8].PieceClicked();
                                                        Debug.Log("rule eight moved it.");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (aiMoveAblesFromRuleNine.Count > 0)
                                                {
                                                    if (aiMoveAblesFromRuleNine.Count == 1)
                                                    {
                                                        aiMoveAblesFromRuleNine[0].PieceClicked();
                                                        Debug.Log("rule nine moved it.");
                                                    }
                                                    else
                                                    {
                                                        bool isAllAreGonnaBeDenied = false;
                                                        foreach (var m in aiMoveAblesFromRuleNine)
                                                        {
                                                            // Rule nine also counts ruleEightDeniedPieces as
                                                            // denied.
                                                            if (ruleOneDeniedPieces.Contains(m) || ruleSixDeniedPieces.Contains(m) || ruleEightDeniedPieces.Contains(m))
                                                            {
                                                                isAllAreGonnaBeDenied = true;
                                                            }
                                                            else
                                                            {
                                                                isAllAreGonnaBeDenied = false;
                                                                break;
                                                            }
                                                        }

                                                        if (isAllAreGonnaBeDenied)
                                                        {
                                                            // With every candidate denied, pieces denied by rule
                                                            // eight are chosen first, then those denied by rule
                                                            // six, then any candidate. A piece in both lists
                                                            // counts in the first group.
                                                            List<PieceScript> tempToRemove6of9List = new List<PieceScript>();
                                                            List<PieceScript> tempToRemove8of9List = new List<PieceScript>();
                                                            foreach (var m in aiMoveAblesFromRuleNine)
                                                            {
                                                                if (ruleSixDeniedPieces.Contains(m))
                                                                {
                                                                    tempToRemove6of9List.Add(m);
                                                                }
                                                            }
                                                            foreach (var m in aiMoveAblesFromRuleNine)
                                                            {
                                                                if (ruleEightDeniedPieces.Contains(m))
                                                                {
                                                                    tempToRemove8of9List.Add(m);
                                                                }
                                                            }
                                                            if (tempToRemove8of9List.Count > 0)
                                                            {
                                                                tempToRemove8of9List[UnityEngine.Random.Range(0, tempToRemove8of9List.Count)].PieceClicked();
                                                                Debug.Log("i moved it.");
                                                            }
                                                            else if (tempToRemove6of9List.Count > 0)
                                                            {
                                                                tempToRemove6of9List[UnityEngine.Random.Range(0, tempToRemove6of9List.Count)].PieceClicked();
                                                                Debug.Log("i moved it.");
                                                            }
                                                            else
                                                            {
                                                                aiMoveAblesFromRuleNine[UnityEngine.Random.Range(0, aiMoveAblesFromRuleNine.Count)].PieceClicked();
                                                                Debug.Log("i moved it.");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Redraws until the pick is in none of the three
                                                            // denied lists.
                                                            int r9 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleNine.Count);
                                                            while (ruleOneDeniedPieces.Contains(aiMoveAblesFromRuleNine[r9]) || ruleSixDeniedPieces.Contains(aiMoveAblesFromRuleNine[r9]) || ruleEightDeniedPieces.Contains(aiMoveAblesFromRuleNine[r9]))
                                                            {
                                                                Debug.Log("go back");
                                                                r9 = UnityEngine.Random.Range(0, aiMoveAblesFromRuleNine.Count);
                                                            }
                                                            aiMoveAblesFromRuleNine[r9].PieceClicked();
                                                            Debug.Log("rule nine moved it.");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Polled every 0.1 seconds. Once the piece data has arrived, it takes "count" as the move
    /// length and "player_id" and "piece_id" to find the piece in currentColorPieces. It compares
    /// them as strings with userServerID and userPieceID and clicks the first match.
    /// </summary>
    void PieceMoveForOnlineMultiplayerComputer()
    {
        if (GlobalUtility.Instance.isComputerPieceDataReceived)
        {
                var piece_data = JObject.Parse(GlobalUtility.Instance.computerPieceMoveData);
                // The server's count overwrites LM_Global.currentValuesToAdd before the piece is
                // clicked.
                LM_Global.currentValuesToAdd = (int) (piece_data["count"]);
                int player_id = (int) (piece_data["player_id"]);
                int piece_id = (int) (piece_data["piece_id"]);

                foreach (var item in currentColorPieces)
                {
                    // Only pieces of the current color are searched; if none matches, no piece is
                    // clicked, but the data below is still cleared.
                    if ((item.userPieceID == piece_id.ToString()) && (item.userServerID == player_id.ToString()))
                    {
                        item.PieceClicked ();
                        Debug.Log("online moved it with data = " + GlobalUtility.Instance.computerPieceMoveData);
                        break;
                    }
                }
                
                // Clearing the flag and data, and then the polling, makes the next computer move
                // wait for new data.
                GlobalUtility.Instance.isComputerPieceDataReceived = false;
                GlobalUtility.Instance.computerPieceMoveData = string.Empty;
                CancelInvoke("PieceMoveForOnlineMultiplayerComputer");
        }
    }

    //*****************************************FOR COMPUTER MOVE********************************************
    void SetTheMoveBoolean(GameObject piece)
    {
        // A piece at id 0 can move only on a 6; a piece at any other id starts as movable, subject
        // to the check below.
        if (piece.GetComponent<PieceScript>().currentlyPlacedID == 0)
        {
            piece.GetComponent<PieceScript>().canMove = LM_Global.currentValuesToAdd == 6 ? true : false;
        }
        else
        {
            piece.GetComponent<PieceScript>().canMove = true;
        }

        // Per color, a piece at one given id or within a fixed range is blocked when its id plus
        // the roll passes the top of that range. For blue that is 51 or 53 to 58, with 58 as the
        // limit. For example, 55 with a 4 gives 59 and cannot move, but with a 3 it gives 58 and
        // can.
        if (LM_Global.isBlueTurn)
        {
            int previousID = piece.GetComponent<PieceScript>().currentlyPlacedID;
            if (previousID == 51 || (previousID >= 53 && previousID <= 58))
            {
                if (previousID + LM_Global.currentValuesToAdd > 58)
                {
                    piece.GetComponent<PieceScript>().canMove = false;
                }
            }
        }
        else if (LM_Global.isRedTurn)
        {
            int previousID = piece.GetComponent<PieceScript>().currentlyPlacedID;
            // Red uses 12 or 59 to 64, with 64 as the limit; for example, 62 with a 3 gives 65 and
            // cannot move.
            if (previousID == 12 || (previousID >= 59 && previousID <= 64))
            {
                if (previousID + LM_Global.currentValuesToAdd > 64)
                {
                    piece.GetComponent<PieceScript>().canMove = false;
                }
            }
        }
        else if (LM_Global.isGreenTurn)
        {
            int previousID = piece.GetComponent<PieceScript>().currentlyPlacedID;
            // Green uses 25 or 65 to 70, with 70 as the limit; for example, 25 with a 6 gives 31,
            // which is within it.
            if (previousID == 25 || (previousID >= 65 && previousID <= 70))
            {
                if (previousID + LM_Global.currentValuesToAdd > 70)
                {
                    piece.GetComponent<PieceScript>().canMove = false;
                }
            }
        }
        else if (LM_Global.isYellowTurn)
        {
            int previousID = piece.GetComponent<PieceScript>().currentlyPlacedID;
            // Yellow uses 38 or 71 to 76, with 76 as the limit; for example, 74 with a 2 gives 76
            // and can move.
            if (previousID == 38 || (previousID >= 71 && previousID <= 76))
            {
                if (previousID + LM_Global.currentValuesToAdd > 76)
                {
                    piece.GetComponent<PieceScript>().canMove = false;
                }
            }
        }

        // Called for every piece checked, whatever canMove came out as, so the piece's own rules
        // run after this and may act on the canMove set here.
        piece.GetComponent<PieceScript>().CheckForMoveRulesAndSetNextID();
    }


    /// <summary>
    /// Kept per Dice instance rather than static, so each die has its own count for the catch-up
    /// rule in DiceClicked.
    /// </summary>
    int turnsPassedWithoutSix = 0;
    /// <summary>
    /// Reset in DiceClicked and counted in CheckForNextTurn; it decides between passing the turn,
    /// an automatic single move, or waiting.
    /// </summary>
    public int totalMoveAbles = 0;
}
