/*
 * Drives the local-match setup screen. The buttons named 2P, 3P and 4P each show one of three
 * player panels. Each panel's name fields are filled from saved prefs in Start and saved again by
 * the name listeners whenever they change. Play writes the player count and colour choices to
 * GarvovoPrefs, then loads the Local_Multiplayer scene. With two players, the players choose
 * between two colour pairs, and the pair not chosen is faded. With three players, each player
 * picks a distinct piece, and a clash is resolved by swapping colours with whoever held that
 * colour. Start must run before any handler, because it looks up the buttons and the initial
 * pieces the handlers rely on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Player-count and colour selection screen for the race game; writes the choices to GarvovoPrefs
/// and loads the local match scene.
/// </summary>
public class LM_ChoosePlayersMainCamera : MonoBehaviour {
    
    /// <summary>
    /// Panels for each player count. NumberOfPlayersChanged keeps at most one of them active, and
    /// PlayButtonClicked reads which one is active to decide what to save.
    /// </summary>
    public GameObject twoPlayers;
    public GameObject threePlayers;
    public GameObject fourPlayers;

    /// <summary>
    /// Found by name under Canvas in Start; they are null until Start has run.
    /// </summary>
    GameObject twoPlayersButton;
    GameObject threePlayersButton;
    GameObject fourPlayersButton;

    /// <summary>
    /// Assigned to the two pairs' Checkmark images: the chosen pair gets fullCheckMark and the
    /// other gets blankCheckMark.
    /// </summary>
    public Sprite fullCheckMark;
    public Sprite blankCheckMark;

    //for three players
    GameObject three_1_selectedGO;
    /// <summary>
    /// Together with the field above, these hold each three-player row's current piece. Start sets
    /// them to Blue, Red and Green, and PlayButtonClicked saves their object names.
    /// </summary>
    GameObject three_2_selectedGO;
    GameObject three_3_selectedGO;

    //for two players
    bool twoBlueGreenSetSelected = false;
    /// <summary>
    /// At most one of these flags is true. TwoPlayersColorChanged sets them, and PlayButtonClicked
    /// checks Blue-Green first to decide which set to save.
    /// </summary>
    bool twoRedYellowSetSelected = false;
    /// <summary>
    /// Objects of each pair that are dimmed to half alpha, with their InputFields made
    /// non-interactive, while the other pair is chosen.
    /// </summary>
    public List<GameObject> alphaFadeSetBlueGreen = new List<GameObject>();
    public List<GameObject> alphaFadeSetRedYellow = new List<GameObject>();

    void Start () {
        twoPlayersButton = GameObject.Find("Canvas").transform.Find("2P").gameObject;
        threePlayersButton = GameObject.Find("Canvas").transform.Find("3P").gameObject;
        fourPlayersButton = GameObject.Find("Canvas").transform.Find("4P").gameObject;

        twoPlayers.transform.Find("Blue-Green Selection").transform.Find("Blue Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("Two1Name", "Player 1");
        twoPlayers.transform.Find("Blue-Green Selection").transform.Find("Green Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("Two2Name", "Player 2");
        // The red and yellow fields form a second pairing of players 1 and 2, so their defaults
        // repeat Player 1 and Player 2 under their own keys, Two3Name and Two4Name.
        twoPlayers.transform.Find("Red-Yellow Selection").transform.Find("Red Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("Two3Name", "Player 1");
        twoPlayers.transform.Find("Red-Yellow Selection").transform.Find("Yellow Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("Two4Name", "Player 2");
        // For i = 1, this fills the field Player 2/P2 Name from key Three2Name, with default
        // Player 2. The four-player loop below follows the same pattern with the Four prefix.
        for (int i = 0; i < 3; i++)
        {
            threePlayers.transform.Find("Player " + (i + 1)).Find("P" + (i + 1) + " Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("Three" + (i + 1) + "Name", "Player " + (i+1));
        }
        // The starting pieces must all differ, because Three_ClickedPiece detects clashes by
        // matching x positions between rows.
        three_1_selectedGO = threePlayers.transform.Find("Player 1").Find("Blue Piece").gameObject;
        three_2_selectedGO = threePlayers.transform.Find("Player 2").Find("Red Piece").gameObject;
        three_3_selectedGO = threePlayers.transform.Find("Player 3").Find("Green Piece").gameObject;
        for (int i = 0; i < 4; i++)
        {
            fourPlayers.transform.Find("Player " + (i + 1)).Find("P" + (i + 1) + " Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("Four" + (i + 1) + "Name", "Player " + (i+1));
        }
        // Shows the two-player panel and chooses a pair. Both calls play the click sound, so it
        // also sounds as the screen opens. The pair chosen depends on whether the first child's
        // name contains Blue or Red.
        NumberOfPlayersChanged(twoPlayersButton);
        TwoPlayersColorChanged(twoPlayers.transform.GetChild(0).gameObject);
    }

    public void BackButtonClicked(){
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        SceneManager.LoadScene("Start");
    }

    /// <summary>
    /// Names are not written here; the name listeners already saved them as they changed.
    /// </summary>
    public void PlayButtonClicked(){
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        // Panels are checked in 2, 3, 4 order; if none is active, no player count is written.
        if (twoPlayers.activeSelf)
        {
            GarvovoPrefs.SetInt("NumberOfLocalPlayers", 2);
            // If neither flag is set, LM_TwoPlayers_ColorSet keeps whatever value was saved
            // before.
            if (twoBlueGreenSetSelected)
            {
                GarvovoPrefs.SetString("LM_TwoPlayers_ColorSet", "Blue-Green");
            }
            else if (twoRedYellowSetSelected)
            {
                GarvovoPrefs.SetString("LM_TwoPlayers_ColorSet", "Red-Yellow");
            }
            else
            {
                Debug.Log("no proper color set.");
            }
        }
        else if(threePlayers.activeSelf){
            GarvovoPrefs.SetInt("NumberOfLocalPlayers", 3);
            // Saves piece object names, such as Blue Piece, as each player's colour.
            GarvovoPrefs.SetString("LM_ThreePlayers_One", three_1_selectedGO.name);
            GarvovoPrefs.SetString("LM_ThreePlayers_Two", three_2_selectedGO.name);
            GarvovoPrefs.SetString("LM_ThreePlayers_Three", three_3_selectedGO.name);
        }else if(fourPlayers.activeSelf){
            // Four players get no colour keys; only the count is saved.
            GarvovoPrefs.SetInt("NumberOfLocalPlayers", 4);
        }

        // Both flags are stored as the int 0 for this local match.
        GarvovoPrefs.SetInt("IsComputerGame", 0);
        GarvovoPrefs.SetInt("IsOnlineMultiplayer", 0);

        SceneManager.LoadScene("Local_Multiplayer");

    }

    /// <summary>
    /// Resets all three buttons and their first-child labels to white and hides every panel. It
    /// then greys the button whose name matches and shows that button's panel. A name other than
    /// 2P, 3P or 4P leaves every panel hidden. It needs the button fields that Start fills.
    /// </summary>
    public void NumberOfPlayersChanged(GameObject go)
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        string goName = go.name;
        twoPlayersButton.GetComponent<Image>().color = Color.white;
        twoPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
        threePlayersButton.GetComponent<Image>().color = Color.white;
        threePlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
        fourPlayersButton.GetComponent<Image>().color = Color.white;
        fourPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
        
        twoPlayers.SetActive(false);
        threePlayers.SetActive(false);
        fourPlayers.SetActive(false);

        switch (goName){
            case "2P":
                twoPlayersButton.GetComponent<Image>().color = Color.gray;
                twoPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.gray;
                twoPlayers.SetActive(true);
                break;
            case "3P" :
                threePlayersButton.GetComponent<Image>().color = Color.gray;
                threePlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.gray;
                threePlayers.SetActive(true);
                break;
            case "4P" :
                fourPlayersButton.GetComponent<Image>().color = Color.gray;
                fourPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.gray;
                fourPlayers.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Blue selects the Blue-Green pair and Red selects Red-Yellow, tested in that order. The
    /// chosen pair's own Image is turned off and the other pair's is turned on, and the checkmark
    /// sprites are swapped. Every object in the chosen list then gets alpha 1 and an interactable
    /// InputField, while every object in the other list gets alpha 0.5 and a non-interactable
    /// field; RGB values are kept. A name containing neither word changes nothing except playing
    /// the sound.
    /// </summary>
    public void TwoPlayersColorChanged(GameObject clickedGo)
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        string clickedGoName = clickedGo.name;
        GameObject checkMark_BlueGreenSetGO = twoPlayers.transform.Find("Blue-Green Selection").gameObject;
        GameObject checkMark_RedYellowSetGO = twoPlayers.transform.Find("Red-Yellow Selection").gameObject;

        // Either branch replaces these empty lists with the field lists. If neither branch runs,
        // they stay empty and both loops below do nothing.
        List<GameObject> selectedSetList = new List<GameObject>();
        List<GameObject> nonSelectedSetList = new List<GameObject>();

        if (clickedGoName.Contains("Blue"))
        {
            twoBlueGreenSetSelected = true;
            twoRedYellowSetSelected = false;
            checkMark_BlueGreenSetGO.GetComponent<Image>().enabled = false;
            checkMark_RedYellowSetGO.GetComponent<Image>().enabled = true;
            selectedSetList = alphaFadeSetBlueGreen;
            nonSelectedSetList = alphaFadeSetRedYellow;
            checkMark_BlueGreenSetGO.transform.Find("Checkmark").gameObject.GetComponent<Image>().sprite = fullCheckMark;
            checkMark_RedYellowSetGO.transform.Find("Checkmark").gameObject.GetComponent<Image>().sprite = blankCheckMark;
        }
        else if (clickedGoName.Contains("Red"))
        {
            twoBlueGreenSetSelected = false;
            twoRedYellowSetSelected = true;
            checkMark_BlueGreenSetGO.GetComponent<Image>().enabled = true;
            checkMark_RedYellowSetGO.GetComponent<Image>().enabled = false;
            selectedSetList = alphaFadeSetRedYellow;
            nonSelectedSetList = alphaFadeSetBlueGreen;
            checkMark_BlueGreenSetGO.transform.Find("Checkmark").gameObject.GetComponent<Image>().sprite = blankCheckMark;
            checkMark_RedYellowSetGO.transform.Find("Checkmark").gameObject.GetComponent<Image>().sprite = fullCheckMark;
        }

        for (int i = 0; i < selectedSetList.Count; i++)
        {
            GameObject temp = selectedSetList[i];
            Color tempColor = new Color(1f,1f,1f,1f);
            // An Image takes precedence over a Text on the same object, so only one of them gets
            // the new alpha.
            if (temp.GetComponent<Image>() != null)
            {
                tempColor = temp.GetComponent<Image>().color;
                temp.GetComponent<Image>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1f);
            }
            else if (temp.GetComponent<Text>() != null)
            {
                tempColor = temp.GetComponent<Text>().color;
                temp.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1f);
            }

            if(temp.GetComponent<InputField>() != null){
                temp.GetComponent<InputField>().interactable = true;
            }
            
        }

        for (int i = 0; i < nonSelectedSetList.Count; i++)
        {
            GameObject temp = nonSelectedSetList[i];
            Color tempColor = new Color(1f,1f,1f,1f);
            if (temp.GetComponent<Image>() != null)
            {
                tempColor = temp.GetComponent<Image>().color;
                temp.GetComponent<Image>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);
            }
            else if (temp.GetComponent<Text>() != null)
            {
                tempColor = temp.GetComponent<Text>().color;
                temp.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);
            }
            if(temp.GetComponent<InputField>() != null){
                temp.GetComponent<InputField>().interactable = false;
            }
        }
    }

    /// <summary>
    /// The clicked piece is read from the EventSystem's current selection rather than passed in, so
    /// the click must make that button the selected object.
    /// </summary>
    public void ThreePlayerPieceClicked()
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        GameObject go = EventSystem.current.currentSelectedGameObject;
        Three_ClickedPiece(go);
    }

    /// <summary>
    /// Moves the clicking player's checkmark onto the clicked piece, then checks by exact x
    /// position whether another row already holds that colour; pieces of one colour share the same
    /// x across rows. On a clash, the other player receives, from its own row, the piece named
    /// after the clicker's old colour, and its checkmark moves there. Example: P1 has Blue, P2 Red
    /// and P3 Green. P1 clicks Red, which matches P2's x, so P2 gets Blue Piece and P1 becomes Red.
    /// </summary>
    private void Three_ClickedPiece(GameObject go){
        GameObject checkmarkGO = null;

        // The checkmark is a sibling of the pieces, under the same player row.
        checkmarkGO = go.transform.parent.Find("Checkmark").gameObject; 

        checkmarkGO.transform.localPosition = go.transform.localPosition;
        
        //get the parent of clicked go
        GameObject clickedGOParent = go.transform.parent.gameObject;

        // The checkmark has already moved before this switch, even when the default case is hit.
        switch (clickedGOParent.name)
        {
            case "Player 1":
                // Only one clash can occur, because the three current pieces have distinct x
                // values.
                if(go.transform.localPosition.x == three_2_selectedGO.transform.localPosition.x){
                    // swap the two selected gameObject.

                    string tempP2ColorName = three_1_selectedGO.name;

                    GameObject tempP2GO = three_2_selectedGO.transform.parent.Find(tempP2ColorName).gameObject;

                    GameObject checkmarkP2GO = three_2_selectedGO.transform.parent.Find("Checkmark").gameObject;
                    checkmarkP2GO.transform.localPosition = tempP2GO.transform.localPosition;

                    three_2_selectedGO = tempP2GO;

                }else if(go.transform.localPosition.x == three_3_selectedGO.transform.localPosition.x){
                    // swap the three selected gameObject.

                    string tempP3ColorName = three_1_selectedGO.name;

                    GameObject tempP3GO = three_3_selectedGO.transform.parent.Find(tempP3ColorName).gameObject;

                    GameObject checkmarkP3GO = three_3_selectedGO.transform.parent.Find("Checkmark").gameObject;
                    checkmarkP3GO.transform.localPosition = tempP3GO.transform.localPosition;

                    three_3_selectedGO = tempP3GO;
                }

                // Assigned after the swap, because the swap reads this player's old piece name.
                three_1_selectedGO = go;                
                break;
            case "Player 2":
                if(go.transform.localPosition.x == three_1_selectedGO.transform.localPosition.x){
                    // swap the two selected gameObject.

                    string tempP1ColorName = three_2_selectedGO.name;

                    GameObject tempP1GO = three_1_selectedGO.transform.parent.Find(tempP1ColorName).gameObject;

                    GameObject checkmarkP1GO = three_1_selectedGO.transform.parent.Find("Checkmark").gameObject;
                    checkmarkP1GO.transform.localPosition = tempP1GO.transform.localPosition;

                    three_1_selectedGO = tempP1GO;

                }else if(go.transform.localPosition.x == three_3_selectedGO.transform.localPosition.x){
                    // swap the three selected gameObject.

                    string tempP3ColorName = three_2_selectedGO.name;

                    GameObject tempP3GO = three_3_selectedGO.transform.parent.Find(tempP3ColorName).gameObject;

                    GameObject checkmarkP3GO = three_3_selectedGO.transform.parent.Find("Checkmark").gameObject;
                    checkmarkP3GO.transform.localPosition = tempP3GO.transform.localPosition;

                    three_3_selectedGO = tempP3GO;
                }
        
                three_2_selectedGO = go;
                break;
            case "Player 3":
                if(go.transform.localPosition.x == three_1_selectedGO.transform.localPosition.x){
                    // swap the two selected gameObject.

                    string tempP1ColorName = three_3_selectedGO.name;

                    GameObject tempP1GO = three_1_selectedGO.transform.parent.Find(tempP1ColorName).gameObject;

                    GameObject checkmarkP1GO = three_1_selectedGO.transform.parent.Find("Checkmark").gameObject;
                    checkmarkP1GO.transform.localPosition = tempP1GO.transform.localPosition;

                    three_1_selectedGO = tempP1GO;                    

                }else if(go.transform.localPosition.x == three_2_selectedGO.transform.localPosition.x){
                    // swap the three selected gameObject.

                    string tempP2ColorName = three_3_selectedGO.name;

                    GameObject tempP2GO = three_2_selectedGO.transform.parent.Find(tempP2ColorName).gameObject;

                    GameObject checkmarkP2GO = three_2_selectedGO.transform.parent.Find("Checkmark").gameObject;
                    checkmarkP2GO.transform.localPosition = tempP2GO.transform.localPosition;

                    three_2_selectedGO = tempP2GO;                    
                }

                three_3_selectedGO = go;
                break;
            default: Debug.Log("clicked somewhere else."); break;
        }      
    }

    #region Name-ChangedListeners
    /// <summary>
    /// Each listener saves right away, so names persist even if Play is never pressed; each call
    /// also runs GarvovoPrefs's index scan.
    /// </summary>
    public void Two_Player1NameChanged(string newText){
        GarvovoPrefs.SetString("Two1Name", newText);
    }
    public void Two_Player2NameChanged(string newText){
        GarvovoPrefs.SetString("Two2Name", newText);
    }
    public void Two_Player3NameChanged(string newText){
        GarvovoPrefs.SetString("Two3Name", newText);
    }
    public void Two_Player4NameChanged(string newText){
        GarvovoPrefs.SetString("Two4Name", newText);
    }
    public void Three_Player1NameChanged(string newText){
        GarvovoPrefs.SetString("Three1Name", newText);
    }
    public void Three_Player2NameChanged(string newText){
        GarvovoPrefs.SetString("Three2Name", newText);
    }
    public void Three_Player3NameChanged(string newText){
        GarvovoPrefs.SetString("Three3Name", newText);
    }
    public void Four_Player1NameChanged(string newText){
        GarvovoPrefs.SetString("Four1Name", newText);
    }
    public void Four_Player2NameChanged(string newText){
        GarvovoPrefs.SetString("Four2Name", newText);
    }
    public void Four_Player3NameChanged(string newText){
        GarvovoPrefs.SetString("Four3Name", newText);
    }
    public void Four_Player4NameChanged(string newText){
        GarvovoPrefs.SetString("Four4Name", newText);
    }
    #endregion
}
