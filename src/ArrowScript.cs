/*
 * Gives a turn-indicator arrow two animations, both chosen from the names of its parents. Start
 * runs once and begins an endless spring ping-pong of 50 local units; the grandparent's name
 * decides the direction. OnEnable runs every time the object is enabled. In two-player layouts it
 * slides a shared piece overlay to one of two marker positions, depending on whether the parent's
 * turn matches the user-controlled value.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {


	public GameObject pieceOverlay;
	public Transform myPiecePosition, computerPiecePosition;



	// Use this for initialization
	void Start () {
		
		// Captured before any tween starts, so each target is 50 units from where the arrow was
		// placed.
		Vector3 startingPosition=transform.localPosition;

		if (transform.parent.parent.gameObject.name == "Online Turn") {

			GUITween.MoveTo (this.gameObject, GUITween.Hash ("position",new Vector3 (startingPosition.x - 50F, startingPosition.y, startingPosition.z),
				"time", 0.5f,
				"easetype", GUITween.EaseType.spring,
				"looptype", GUITween.LoopType.pingPong,
				"islocal", true));
			
		} else if (transform.parent.parent.gameObject.name == "Turn") {

			GUITween.MoveTo (this.gameObject, GUITween.Hash ("position",new Vector3 (startingPosition.x + 50F, startingPosition.y, startingPosition.z),
				"time", 0.5f,
				"easetype", GUITween.EaseType.spring,
				"looptype", GUITween.LoopType.pingPong,
				"islocal", true));


		} else if (transform.parent.parent.gameObject.name == "2 Player Computer Turn") {

			GUITween.MoveTo (this.gameObject, GUITween.Hash ("position",new Vector3 (startingPosition.x, startingPosition.y + 50F, startingPosition.z),
				"time", 0.5f,
				"easetype", GUITween.EaseType.spring,
				"looptype", GUITween.LoopType.pingPong,
				"islocal", true));

		} else if (transform.parent.parent.gameObject.name == "2 Player Online Turn") {

			GUITween.MoveTo (this.gameObject, GUITween.Hash ("position",new Vector3 (startingPosition.x, startingPosition.y + 50F, startingPosition.z),
				"time", 0.5f,
				"easetype", GUITween.EaseType.spring,
				"looptype", GUITween.LoopType.pingPong,
				"islocal", true));
		
		}

	}



	void OnEnable(){

		if (transform.parent.parent.gameObject.name.Contains ("2 Player")) {
			// Turns the parent name into a key to compare with the stored UserControlled value.
			// For example, "Red Turn" becomes "RedTurn" and then "Red".
			string name = transform.parent.gameObject.name;
			name = name.Replace (" ", string.Empty);
			name = name.Replace ("Turn", string.Empty);

			if (name == GarvovoPrefs.GetString ("UserControlled")) {
				GUITween.MoveTo (pieceOverlay, GUITween.Hash ("position", myPiecePosition.localPosition,
					"time", 0.25f,
					"easetype", GUITween.EaseType.linear,
					"islocal", true));
			} else {

				GUITween.MoveTo (pieceOverlay, GUITween.Hash ("position", computerPiecePosition.localPosition,
					"time", 0.25f,
					"easetype", GUITween.EaseType.linear,
					"islocal", true));

			}

		}
			

	}



}
