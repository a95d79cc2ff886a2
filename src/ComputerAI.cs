/*
 * Chooses and plays a move for the computer from the pieces of its colour that can move. Pakki
 * pieces (moved more than 40 squares) count as threatened when an opponent on the main track is 1
 * to 6 squares behind them. Threatened pieces are then checked against opponents behind their
 * destination. One resulting escape candidate is clicked at random; if there are none, a random
 * movable piece is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComputerAI : MonoBehaviour
{
	
	/// <summary>
	/// Requires at least one movable piece, since the fallback indexes allMoveablesOfCurrentColor
	/// with a random value below its Count.
	/// </summary>
	public void GetAndMoveComputerPieceAccordingToAIRules(List<PieceScript> allMoveablesOfCurrentColor) {
		
		List<GameObject> allPieces = LM_Global.allPieces;

		List<PieceScript> allPakkis = GetPakkis (allMoveablesOfCurrentColor);
		List<PieceScript> threatenedPakkis = new List<PieceScript> ();
		List<PieceScript> escapesFromThreat = new List<PieceScript> ();

		if (allPakkis.Count > 0) {

			for (int m = 0; m < allPakkis.Count; m++) {

				PieceScript moveAblePiece = allPakkis [m];
				int currentIDOfPiece = moveAblePiece.currentlyPlacedID;

				for (int k = 0; k < allPieces.Count; k++) {
					
					if (allPieces [k].GetComponent<PieceScript> ().currentlyPlacedID >= 1 && allPieces [k].GetComponent<PieceScript> ().currentlyPlacedID <= 52 && allPieces [k].GetComponent<PieceScript> ().currentColorString != moveAblePiece.currentColorString) {
						int calc = currentIDOfPiece - allPieces [k].GetComponent<PieceScript> ().currentlyPlacedID;

						if (calc < 0) {
							calc += 52;
						}



						if (calc > 0 && calc <= 6) {

							// A piece is added once for every threatening opponent, so several
							// threats give it several entries.
							threatenedPakkis.Add (moveAblePiece);

						}

					}

				}

			}

		}


		if (threatenedPakkis.Count > 0) {
			
			for (int b = 0; b < threatenedPakkis.Count; b++) {

				PieceScript moveAblePiece = threatenedPakkis [b];

				for (int j = 0; j < allPieces.Count; j++) {
					

						if (allPieces [j].GetComponent<PieceScript> ().currentColorString != moveAblePiece.currentColorString &&
						   moveAblePiece.nextID > 0 &&
						   moveAblePiece.nextID <= 52 ) {

							int calc = moveAblePiece.nextID - allPieces [j].GetComponent<PieceScript> ().currentlyPlacedID;

							if (calc < 0) {
								calc += 52;
							}

							if (calc > 0 && calc <= 5) {
								
							
							} else {
							
								// Added once for each opponent piece not 1 to 5 squares behind the
								// destination; duplicates make such pieces likelier in the random
								// pick below.
								escapesFromThreat.Add (moveAblePiece);
							
							}
						}
					}

				}

		}




		if (escapesFromThreat.Count > 0) {
			
			// Random.Range with ints excludes the upper bound, so the index stays inside the list.
			int rndPiece = UnityEngine.Random.Range(0, escapesFromThreat.Count);

			escapesFromThreat[rndPiece].PieceClicked();

			Debug.Log ("moved smartly.");

		} else {
			
			int rndPiece = UnityEngine.Random.Range(0, allMoveablesOfCurrentColor.Count);

			allMoveablesOfCurrentColor[rndPiece].PieceClicked();

			Debug.Log ("moved randomly.");

		}




	}

	private List<PieceScript> GetPakkis(List<PieceScript> allMoveablesOfCurrentColor) {

		List<PieceScript> allPakkis = new List<PieceScript> ();


		foreach (PieceScript moveable in allMoveablesOfCurrentColor) {
			
			if(moveable.totalMoved>40){

				allPakkis.Add (moveable);
			
			}
		
		}

		return allPakkis;

	}

}
