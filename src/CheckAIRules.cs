/*
 * Classifies one computer-owned piece under the first of nine move rules it meets and records it
 * in the matching LM_Global list. CheckNow refreshes the piece reference and the pakki flag, then
 * CheckRuleOne starts a chain. In that chain each rule either adds the piece to its
 * aiMoveAblesFromRule list and sets isCompletedCheckingRules, or calls the next rule. Rule nine
 * takes any piece that reaches it. Distances on the 52-square main track are measured backwards
 * with wrap-around. The denied lists record each refused piece under the first of rules one, six
 * and eight that refused it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckAIRules: MonoBehaviour
{
	public bool isCompletedCheckingRules;
	/// <summary>
	/// True once the piece has moved more than 40 squares; set by CheckIfPakki.
	/// </summary>
	public bool isPakki;
	public PieceScript myPiece;
	public bool shouldMoveFromRuleOne;
	public bool shouldMoveFromRuleTwo;
	public bool shouldMoveFromRuleThree;
	public bool shouldMoveFromRuleFour;
	public bool shouldMoveFromRuleFive;
	public bool shouldMoveFromRuleSix;
	public bool shouldMoveFromRuleSeven;
	public bool shouldMoveFromRuleEight;


	/// <summary>
	/// Must run before the LM_Global lists are read, since the chain fills them. The shouldMove
	/// flags are not reset here, so a rule whose test is skipped (for example, at home with ID 0)
	/// keeps its value from an earlier call.
	/// </summary>
	public void CheckNow() {
		myPiece = gameObject.GetComponent<PieceScript> ();

		CheckIfPakki ();

		//All of the rules will be called Nested, untill it will have to stop.
		CheckRuleOne ();

	}





	private void CheckIfPakki() {
		// Example: totalMoved 41 makes the piece pakki, while 40 does not.
		if (myPiece.totalMoved > 40) {
			isPakki = true;
		} else {
			isPakki = false;
		}
	}

	private void CheckRuleOne() {

		//If it's not a home piece.
		if (isPakki && myPiece.currentlyPlacedID != 0) {
			
			//If it's a generic piece and it's in a generic point.
			if (myPiece.currentlyPlacedID == LM_Global.blueStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.redStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.greenStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.yellowStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.blueStar ||
			   myPiece.currentlyPlacedID == LM_Global.redStar ||
			   myPiece.currentlyPlacedID == LM_Global.greenStar ||
			   myPiece.currentlyPlacedID == LM_Global.yellowStar) {

				//Cancel this rule
				shouldMoveFromRuleOne = false;
				// A pakki piece on a start or star square is refused by rule one and recorded, so
				// rules six and eight do not record it again.
				LM_Global.ruleOneDeniedPieces.Add (myPiece);

			} else {


				//Do this stuff.
				List<PieceScript> allPiecesList = GetAllPiecesList ();

				// Opponents found 1 to 6 squares behind this piece are kept here so the second
				// pass does not judge them again.
				List<PieceScript> toCheckAfterThis = new List<PieceScript> ();


				for (int i = 0; i < allPiecesList.Count; i++) {
					
					PieceScript checkingPiece = allPiecesList [i];

					// Only opponent pieces on the main track count; home (0) and ids above 52 are
					// ignored.
					if (checkingPiece.currentlyPlacedID >= 1 && checkingPiece.currentlyPlacedID <= 52 && checkingPiece.currentColorString != myPiece.currentColorString) {

						// Backward distance from the opponent to this piece. For example, this
						// piece at 3 and an opponent at 50 gives -47, wrapped to 5, so that
						// opponent is within 6 behind.
						int calc = myPiece.currentlyPlacedID - checkingPiece.currentlyPlacedID;

						if (calc < 0) {
							calc += 52;
						}


						if (calc > 0 && calc <= 6) {
							//Can go for killing
							shouldMoveFromRuleOne = true;
							toCheckAfterThis.Add (checkingPiece);
						}

					}

				}



				for (int i = 0; i < allPiecesList.Count; i++) {

					PieceScript checkingPiece = allPiecesList [i];

					// Only runs when the destination is on the main track (1 to 52); otherwise no
					// opponent can deny the move here.
					if (!(toCheckAfterThis.Contains (checkingPiece)) && checkingPiece.currentlyPlacedID >= 1 && checkingPiece.currentlyPlacedID <= 52 && checkingPiece.currentColorString != myPiece.currentColorString && myPiece.nextID>0 && myPiece.nextID<=52) {

						int calc = myPiece.nextID - checkingPiece.currentlyPlacedID;

						if (calc < 0) {
							calc += 52;
						}


						// An opponent 1 to 5 squares behind the destination refuses rule one.
						// Because this pass runs after the first, one such opponent overrides a
						// true set above. The piece is added once per such opponent, so the list
						// can hold duplicates.
						if (calc > 0 && calc <= 5) {
							shouldMoveFromRuleOne = false;
							LM_Global.ruleOneDeniedPieces.Add (myPiece);
						}

					}

				}


			}

		}


		//If first rule wasn't followed.
		if (shouldMoveFromRuleOne != true) {
			//Can go to rule two
			CheckRuleTwo ();
		} else {
			// A piece accepted here is not passed to any later rule.
			LM_Global.aiMoveAblesFromRuleOne.Add (myPiece);
			isCompletedCheckingRules = true;
		}



	}

	private void CheckRuleTwo() {

		if (myPiece.currentlyPlacedID != 0) {

			if (myPiece.isBluePiece) {

				// Each colour has one nextID value that triggers rule two; pieces of other colours
				// are checked against their own value.
				if (myPiece.nextID == 58) {
					
					shouldMoveFromRuleTwo = true;

				} else {

					shouldMoveFromRuleTwo = false;

				}

			} else if (myPiece.isRedPiece) {

				if (myPiece.nextID == 64) {
					shouldMoveFromRuleTwo = true;
				} else {
					shouldMoveFromRuleTwo = false;
				}

			} else if (myPiece.isGreenPiece) {

				if (myPiece.nextID == 70) {
					shouldMoveFromRuleTwo = true;
				} else {
					shouldMoveFromRuleTwo = false;
				}

			} else if (myPiece.isYellowPiece) {

				if (myPiece.nextID == 76) {
					shouldMoveFromRuleTwo = true;
				} else {
					shouldMoveFromRuleTwo = false;
				}

			}

		}


		if (shouldMoveFromRuleTwo != true) {
			CheckRuleThree ();
		} else {
			LM_Global.aiMoveAblesFromRuleTwo.Add (myPiece);
			isCompletedCheckingRules = true;
		}


	}

	private void CheckRuleThree() {

		if (myPiece.currentlyPlacedID != 0) {

			// Rule three takes any piece on the board whose pieceToKill is set.
			if (myPiece.pieceToKill!=null) {

				shouldMoveFromRuleThree = true;

			} else {

				shouldMoveFromRuleThree = false;

			}

		}


		if (shouldMoveFromRuleThree != true) {
			CheckRuleFour ();
		} else {
			LM_Global.aiMoveAblesFromRuleThree.Add (myPiece);
			isCompletedCheckingRules = true;
		}

	}

	private void CheckRuleFour() {

		if (myPiece.currentlyPlacedID != 0) {

			if (myPiece.isBluePiece) {

				// Rule four takes a nextID within a five-value range per colour, each range ending
				// one below that colour's rule-two value.
				if (myPiece.nextID>=53 && myPiece.nextID<=57) {

					shouldMoveFromRuleFour = true;

				} else {

					shouldMoveFromRuleFour = false;

				}

			} else if (myPiece.isRedPiece) {

				if (myPiece.nextID>=59 && myPiece.nextID<=63) {

					shouldMoveFromRuleFour = true;

				} else {

					shouldMoveFromRuleFour = false;

				}

			} else if (myPiece.isGreenPiece) {

				if (myPiece.nextID>=65 && myPiece.nextID<=69) {

					shouldMoveFromRuleFour = true;

				} else {

					shouldMoveFromRuleFour = false;

				}

			} else if (myPiece.isYellowPiece) {

				if (myPiece.nextID>=71 && myPiece.nextID<=75) {

					shouldMoveFromRuleFour = true;

				} else {

					shouldMoveFromRuleFour = false;

				}

			}

		}


		if (shouldMoveFromRuleFour != true) {
			CheckRuleFive ();
		} else {
			LM_Global.aiMoveAblesFromRuleFour.Add (myPiece);
			isCompletedCheckingRules = true;
		}


	}

	private void CheckRuleFive() {
		
		if (myPiece.currentlyPlacedID != 0) {



			//If it's moving on a star or a starting point.
			if (myPiece.nextID == LM_Global.blueStartingPoint ||
				myPiece.nextID == LM_Global.redStartingPoint ||
				myPiece.nextID == LM_Global.greenStartingPoint ||
				myPiece.nextID == LM_Global.yellowStartingPoint ||
				myPiece.nextID == LM_Global.blueStar ||
				myPiece.nextID == LM_Global.redStar ||
				myPiece.nextID == LM_Global.greenStar ||
				myPiece.nextID == LM_Global.yellowStar) {

				// Reached when the destination is any of the four start or four star squares.
				shouldMoveFromRuleFive = true;

				Debug.Log ("can go to star.");

			} else {

				shouldMoveFromRuleFive = false;

				Debug.Log ("can not go to star.");

			}

		}



		if (shouldMoveFromRuleFive != true) {
			CheckRuleSix ();
		} else {
			LM_Global.aiMoveAblesFromRuleFive.Add (myPiece);
			isCompletedCheckingRules = true;
		}

	}

	/// <summary>
	/// Repeats rule one's tests without the pakki requirement, recording a refusal only if rule one
	/// has not already recorded this piece.
	/// </summary>
	private void CheckRuleSix() {

		//If it's not a home piece.
		if (myPiece.currentlyPlacedID != 0) {

			//If it's a generic piece and it's in a generic point.
			if (myPiece.currentlyPlacedID == LM_Global.blueStartingPoint ||
				myPiece.currentlyPlacedID == LM_Global.redStartingPoint ||
				myPiece.currentlyPlacedID == LM_Global.greenStartingPoint ||
				myPiece.currentlyPlacedID == LM_Global.yellowStartingPoint ||
				myPiece.currentlyPlacedID == LM_Global.blueStar ||
				myPiece.currentlyPlacedID == LM_Global.redStar ||
				myPiece.currentlyPlacedID == LM_Global.greenStar ||
				myPiece.currentlyPlacedID == LM_Global.yellowStar) {

				//Cancel this rule
				shouldMoveFromRuleSix = false;
				if (!LM_Global.ruleOneDeniedPieces.Contains (myPiece)) {
					LM_Global.ruleSixDeniedPieces.Add (myPiece);
				}

			} else {


				//Do this stuff.
				List<PieceScript> allPiecesList = GetAllPiecesList ();

				List<PieceScript> toCheckAfterThis = new List<PieceScript> ();


				for (int i = 0; i < allPiecesList.Count; i++) {

					PieceScript checkingPiece = allPiecesList [i];

					if (checkingPiece.currentlyPlacedID >= 1 && checkingPiece.currentlyPlacedID <= 52 && checkingPiece.currentColorString != myPiece.currentColorString) {

						// Same backward distance as rule one; for example, 10 minus 7 gives 3,
						// which is within range.
						int calc = myPiece.currentlyPlacedID - checkingPiece.currentlyPlacedID;

						if (calc < 0) {
							calc += 52;
						}


						if (calc > 0 && calc <= 6) {
							//Can go for killing
							shouldMoveFromRuleSix = true;
							toCheckAfterThis.Add (checkingPiece);
						}

					}

				}



				for (int i = 0; i < allPiecesList.Count; i++) {

					PieceScript checkingPiece = allPiecesList [i];

					if (!(toCheckAfterThis.Contains (checkingPiece)) && checkingPiece.currentlyPlacedID >= 1 && checkingPiece.currentlyPlacedID <= 52 && checkingPiece.currentColorString != myPiece.currentColorString && myPiece.nextID>0 && myPiece.nextID<=52) {

						int calc = myPiece.nextID - checkingPiece.currentlyPlacedID;

						if (calc < 0) {
							calc += 52;
						}


						if (calc > 0 && calc <= 5) {
							shouldMoveFromRuleSix = false;
							if (!LM_Global.ruleOneDeniedPieces.Contains (myPiece)) {
								LM_Global.ruleSixDeniedPieces.Add (myPiece);
							}
						}

					}

				}


			}

		}


		if (shouldMoveFromRuleSix != true) {
			CheckRuleSeven ();
		} else {
			LM_Global.aiMoveAblesFromRuleSix.Add (myPiece);
			isCompletedCheckingRules = true;
		}



	}

	private void CheckRuleSeven() {

		// Rule seven takes a piece still at home (ID 0) only when the current roll value is 6.
		if (myPiece.currentlyPlacedID == 0) {

			if (LM_Global.currentValuesToAdd == 6) {

				shouldMoveFromRuleSeven = true;

			} else {

				shouldMoveFromRuleSeven = false;

			}

		}


		if (shouldMoveFromRuleSeven != true) {
			CheckRuleEight ();
		} else {
			LM_Global.aiMoveAblesFromRuleSeven.Add (myPiece);
			isCompletedCheckingRules = true;
		}

	}

	/// <summary>
	/// Applies only rule six's destination test. A refusal is recorded only if neither rule one nor
	/// rule six recorded this piece.
	/// </summary>
	private void CheckRuleEight() {

		//If it's not a home piece.
		if (myPiece.currentlyPlacedID != 0) {

			//If it's a generic piece and it's in a generic point.
			if (myPiece.currentlyPlacedID == LM_Global.blueStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.redStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.greenStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.yellowStartingPoint ||
			   myPiece.currentlyPlacedID == LM_Global.blueStar ||
			   myPiece.currentlyPlacedID == LM_Global.redStar ||
			   myPiece.currentlyPlacedID == LM_Global.greenStar ||
			   myPiece.currentlyPlacedID == LM_Global.yellowStar) {

				//Cancel this rule
				shouldMoveFromRuleEight = false;
				if (!LM_Global.ruleOneDeniedPieces.Contains (myPiece) && !LM_Global.ruleSixDeniedPieces.Contains (myPiece)) {
					LM_Global.ruleEightDeniedPieces.Add (myPiece);
				}

			} else {


				//Do this stuff.
				List<PieceScript> allPiecesList = GetAllPiecesList ();

				for (int i = 0; i < allPiecesList.Count; i++) {

					PieceScript checkingPiece = allPiecesList [i];

					if (checkingPiece.currentlyPlacedID >= 1 && checkingPiece.currentlyPlacedID <= 52 && checkingPiece.currentColorString != myPiece.currentColorString && myPiece.nextID>0 && myPiece.nextID<=52) {

						int calc = myPiece.nextID - checkingPiece.currentlyPlacedID;

						if (calc < 0) {
							calc += 52;
						}


						if (calc > 0 && calc <= 5) {
							shouldMoveFromRuleEight = false;
							if (!LM_Global.ruleOneDeniedPieces.Contains (myPiece) && !LM_Global.ruleSixDeniedPieces.Contains (myPiece)) {
								LM_Global.ruleEightDeniedPieces.Add (myPiece);
							}
						}

					}

				}


			}

		}


		if (shouldMoveFromRuleEight != true) {
			CheckRuleNine ();
		} else {
			LM_Global.aiMoveAblesFromRuleEight.Add (myPiece);
			isCompletedCheckingRules = true;
		}



	}

	//Rule 9 is default. Mean, every piece can go if there isn't any rule.
	private void CheckRuleNine() {

		
		//Add it to the last parts.
		LM_Global.aiMoveAblesFromRuleNine.Add (myPiece);
		// Ends every chain that reaches it, so each checked piece lands in at least one
		// aiMoveAbles list.
		isCompletedCheckingRules = true;

	}

	//helper method.
	private List<PieceScript> GetAllPiecesList() {

		// Wraps LM_Global.allPieces in PieceScript components, index for index. Same-colour
		// entries are skipped by the colour comparisons in the rules.
		List<GameObject> allPieces = LM_Global.allPieces;

		List<PieceScript> allPiecesList = new List<PieceScript> ();

		for (int i = 0; i < allPieces.Count; i++) {
			allPiecesList.Add (allPieces [i].GetComponent<PieceScript> ());
		}

		return allPiecesList;

	}







}
