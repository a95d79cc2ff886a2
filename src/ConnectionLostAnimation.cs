/*
 * Shows a reconnecting notice while GlobalUtility marks the game as on hold, and counts the hold
 * down. A 0.25-second poll toggles visibility by scale and cycles the trailing dots. While the
 * game is on hold, a one-second Timer decrements holdTime and lifts the hold when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectionLostAnimation : MonoBehaviour
{
	Text textComponent;

	void Start() {

		textComponent = gameObject.transform.Find ("Text").gameObject.GetComponent<Text> ();

		textComponent.text = "Connection Lost please wait. Reconnecting";

		InvokeRepeating ("CheckAndAnimate", 0, 0.25f);

	}

	private void CheckAndAnimate() {

		if (GlobalUtility.Instance.gameOnHold) {
			
			gameObject.transform.localScale = Vector3.one;


			// The guard keeps a single countdown running even though this check repeats four times
			// a second.
			if (!IsInvoking ("Timer")) {
				InvokeRepeating ("Timer", 0, 1);
			}

		} else {
			
			gameObject.transform.localScale = Vector3.zero;

		}


		if(textComponent.text == "Connection Lost please wait. Reconnecting") {

			textComponent.text = "Connection Lost please wait. Reconnecting.";

		} else if(textComponent.text == "Connection Lost please wait. Reconnecting.") {

			textComponent.text = "Connection Lost please wait. Reconnecting..";

		} else if(textComponent.text == "Connection Lost please wait. Reconnecting..") {

			textComponent.text = "Connection Lost please wait. Reconnecting...";

		} else if(textComponent.text == "Connection Lost please wait. Reconnecting...") {

			textComponent.text = "Connection Lost please wait. Reconnecting...!";

		} else if(textComponent.text == "Connection Lost please wait. Reconnecting...!") {

			textComponent.text = "Connection Lost please wait. Reconnecting";

		}
	
	}


	private void Timer() {

		// The first tick fires immediately, so holdTime 3 goes 2, 1, 0 and lifts the hold after
		// about 2 seconds.
		GlobalUtility.Instance.holdTime--;

		if (GlobalUtility.Instance.holdTime <= 0) {
			GlobalUtility.Instance.gameOnHold = false;
			GlobalUtility.Instance.holdTime = 0;
			CancelInvoke ("Timer");
		}

	}

}
