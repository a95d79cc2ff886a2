/*
 * Handles quick chat: a panel of preset message buttons, a local speech bubble for the sender, and
 * bubbles for messages received from other players. Sending finds the clicked button's child index
 * and shows its text in the sender's own bubble. It then passes the index as a string to
 * GlobalUtility for transfer and closes the panel. Receiving turns that index back into the same
 * button text, so every client needs the buttons in the same order. Bubbles are hidden again after
 * messageShowTime seconds through Invoke.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChatManager : MonoBehaviour {

	GameObject myMessageBox, opponentMessageBox;
	/// <summary>
	/// Seconds a bubble stays visible before its Hide method runs.
	/// </summary>
	float messageShowTime = 3;

	public void ShowMessagePanel(){

		// The panel is shown and hidden by scale rather than SetActive, so the object and this
		// component stay active.
		gameObject.transform.localScale = Vector3.one;

	}


	public void CloseMessagePanel(){

		gameObject.transform.localScale = Vector3.zero;

	}


	public void SendThisMessage(){

		GameObject buttonClicked = EventSystem.current.currentSelectedGameObject;
		GameObject innerPanel = GameObject.Find ("Canvas").transform.Find ("Messages Panel").Find ("BG").Find ("All Messages").gameObject;


		string messageIDToSend = string.Empty;
		string messageToShowInBubble = null;


		// The message ID is the button's position among the All Messages children; for example,
		// the third button sends "2".
		for (int i = 0; i < innerPanel.transform.childCount; i++) {

			//If these two gameobject matched
			if(innerPanel.transform.GetChild(i).gameObject == buttonClicked){

				/*
				 * Whenever I will send a chat id, i will send it in a way where 
				 * I can lookup which chat code does it correspond to.
				 * */

				messageIDToSend = i.ToString ();
				messageToShowInBubble = buttonClicked.transform.GetChild (0).gameObject.GetComponent<Text> ().text;
				break;

			}


		}
			

		if (LM_Global.numberOfLocalPlayers == 2) {
			
			myMessageBox = GameObject.Find ("Canvas").transform.Find ("2 Player Online Turn").Find ("BG").Find ("message box").gameObject;
			myMessageBox.SetActive (true);
			myMessageBox.transform.GetChild (0).gameObject.GetComponent<Text> ().text = messageToShowInBubble;
			Invoke ("HideMessageBox", messageShowTime);

		}


		// In four-player layouts the sender's bubble sits under the turn object named after the
		// UserControlled value plus " Turn".
		if (LM_Global.numberOfLocalPlayers == 4) {
			
			myMessageBox = GameObject.Find ("Canvas").transform.Find ("Online Turn").Find (GarvovoPrefs.GetString ("UserControlled") + " Turn").Find ("message box").gameObject;
			myMessageBox.SetActive (true);
			myMessageBox.transform.GetChild (0).gameObject.GetComponent<Text> ().text = messageToShowInBubble;
			Invoke ("HideMessageBox", messageShowTime);

		}




		//server function transferChatData also an event handler
		GlobalUtility.Instance.TransferChatData (messageIDToSend);



		//client function
		CloseMessagePanel();

	}


	//The message box is local; the other players show the message from ReceivedMessage().
	private void HideMessageBox(){

		myMessageBox.SetActive (false);

	}



	public void ReceivedMessage(string player_id_who_sent_message, string message_id){
		
		// This function is event handler,
		//All of the clients will go to this function when server used Emit on transferChatData

		GameObject innerPanel = GameObject.Find ("Canvas").transform.Find ("Messages Panel").Find ("BG").Find ("All Messages").gameObject;
		// int.Parse throws on text that is not a whole number, so both IDs must arrive as digits.
		int idOfMessageSent = int.Parse (message_id);
		int idOfPlayerSentMessage = int.Parse (player_id_who_sent_message);

		int myID = int.Parse (GlobalUtility.Instance.id);


			
			string messageToShowInBubble = innerPanel.transform.GetChild (idOfMessageSent).GetChild(0).gameObject.GetComponent<Text> ().text;


			if (LM_Global.numberOfLocalPlayers == 2) {
				
				opponentMessageBox = GameObject.Find ("Canvas").transform.Find ("2 Player Online Turn").Find ("BG").Find ("message box opponent").gameObject;
				opponentMessageBox.SetActive (true);
				opponentMessageBox.transform.GetChild (0).gameObject.GetComponent<Text> ().text = messageToShowInBubble;
				Invoke ("HideOpponentMessageBox", messageShowTime);

			}


			if (LM_Global.numberOfLocalPlayers == 4) {
				
				// The sender's ID is mapped to a colour so the bubble appears beside that player's
				// turn indicator.
				string colorOfTurn = LM_Global.GetGameController().GetComponent<LM_TurnManager>().FindColorByID(idOfPlayerSentMessage.ToString());
				opponentMessageBox = GameObject.Find ("Canvas").transform.Find ("Online Turn").Find (colorOfTurn + " Turn").Find ("message box").gameObject;
				opponentMessageBox.SetActive (true);

				opponentMessageBox.transform.GetChild (0).gameObject.GetComponent<Text> ().text = messageToShowInBubble;
				Invoke ("HideOpponentMessageBox", messageShowTime);

			}

	




	}


	private void HideOpponentMessageBox() {
	
		opponentMessageBox.SetActive (false);

	}

}
