/*
 * Drives the snake-and-ladder local setup screen, where one panel holds four colour rows and the
 * 2P, 3P and 4P buttons decide how many rows are shown. Blue is never hidden: two players add
 * Green, three add Green and Red, and four show all rows. Names load from prefs in Start and are
 * saved on each change by the listeners. They are saved again from all four fields when Play
 * writes the chosen count and loads SL_Local_Multiplayer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SL_LM_ChoosePlayersMainCamera : MonoBehaviour {
    
    /// <summary>
    /// Parent of all piece and name objects; Start looks them up inside it by name.
    /// </summary>
    public GameObject playerSelect;

    GameObject twoPlayersButton;
    GameObject threePlayersButton;
    GameObject fourPlayersButton;

    GameObject redPiece;
    GameObject redName;
    GameObject greenPiece;
    GameObject greenName;
    GameObject yellowPiece;
    GameObject yellowName;

    /// <summary>
    /// Starts at 2 to match the 2P selection that Start makes, and only NumberOfPlayersChnaged
    /// changes it.
    /// </summary>
    int choosenPlayers = 2;

    void Start () {
        twoPlayersButton = GameObject.Find("Canvas").transform.Find("2P").gameObject;
        threePlayersButton = GameObject.Find("Canvas").transform.Find("3P").gameObject;
        fourPlayersButton = GameObject.Find("Canvas").transform.Find("4P").gameObject;

        redPiece = playerSelect.transform.Find("Red Piece").gameObject;
        greenPiece = playerSelect.transform.Find("Green Piece").gameObject;
        yellowPiece = playerSelect.transform.Find("Yellow Piece").gameObject;
        redName = playerSelect.transform.Find("Red Name").gameObject;
        greenName = playerSelect.transform.Find("Green Name").gameObject;
        yellowName = playerSelect.transform.Find("Yellow Name").gameObject;

        // Keys SL_P1 to SL_P4 follow row order Blue, Red, Green, Yellow, but visibility adds Green
        // before Red. So with two players, the visible names are SL_P1 and SL_P3.
        playerSelect.transform.Find("Blue Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("SL_P1_Name", "Player 1");
        playerSelect.transform.Find("Red Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("SL_P2_Name", "Player 2");
        playerSelect.transform.Find("Green Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("SL_P3_Name", "Player 3");
        playerSelect.transform.Find("Yellow Name").gameObject.GetComponent<InputField>().text = GarvovoPrefs.GetString("SL_P4_Name", "Player 4");

        
        // Needs the row and button fields assigned above, so it must come last in Start.
        NumberOfPlayersChnaged(twoPlayersButton);
    }

    public void BackButtonClicked(){
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        SceneManager.LoadScene("Start_Snake_Ladder");
    }

    public void PlayButtonClicked(){
        GlobalUtility.Instance.soundManager.PlayButtonClick();

        // All four fields are saved, including rows hidden for the current count, so those names
        // carry over to later visits.
        GarvovoPrefs.SetString("SL_P1_Name", playerSelect.transform.Find("Blue Name").gameObject.GetComponent<InputField>().text);
        GarvovoPrefs.SetString("SL_P2_Name", playerSelect.transform.Find("Red Name").gameObject.GetComponent<InputField>().text);
        GarvovoPrefs.SetString("SL_P3_Name", playerSelect.transform.Find("Green Name").gameObject.GetComponent<InputField>().text);
        GarvovoPrefs.SetString("SL_P4_Name", playerSelect.transform.Find("Yellow Name").gameObject.GetComponent<InputField>().text);

        // Only the count is written; no colour keys are saved here.
        GarvovoPrefs.SetInt("NumberOfLocalPlayers", choosenPlayers);
        SceneManager.LoadScene("SL_Local_Multiplayer");
    }

    /// <summary>
    /// Hides every optional row and resets the button colours. It then re-enables rows cumulatively
    /// for the clicked count and greys that count's button. An unrecognised name leaves
    /// choosenPlayers unchanged and shows only the Blue row.
    /// </summary>
    public void NumberOfPlayersChnaged(GameObject clickedGo)
    {
        GlobalUtility.Instance.soundManager.PlayButtonClick();
        twoPlayersButton.GetComponent<Image>().color = Color.white;
        twoPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
        threePlayersButton.GetComponent<Image>().color = Color.white;
        threePlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
        fourPlayersButton.GetComponent<Image>().color = Color.white;
        fourPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
        
        greenPiece.SetActive(false);
        greenName.SetActive(false);
        redPiece.SetActive(false);
        redName.SetActive(false);
        yellowPiece.SetActive(false);
        yellowName.SetActive(false);

        switch (clickedGo.name){
            case "2P":
                choosenPlayers = 2;
                twoPlayersButton.GetComponent<Image>().color = Color.gray;
                twoPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.gray;
                greenPiece.SetActive(true);
                greenName.SetActive(true);
                break;
            case "3P" :
                choosenPlayers = 3;
                threePlayersButton.GetComponent<Image>().color = Color.gray;
                threePlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.gray;
                greenPiece.SetActive(true);
                greenName.SetActive(true);
                redPiece.SetActive(true);
                redName.SetActive(true);
                break;
            case "4P" :
                choosenPlayers = 4;
                fourPlayersButton.GetComponent<Image>().color = Color.gray;
                fourPlayersButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = Color.gray;
                greenPiece.SetActive(true);
                greenName.SetActive(true);
                redPiece.SetActive(true);
                redName.SetActive(true);
                yellowPiece.SetActive(true);
                yellowName.SetActive(true);
                break;
        }
    }

    #region Name-ChangedListeners
    /// <summary>
    /// Each listener saves on every change, and Play rewrites the same keys from the fields.
    /// </summary>
    public void Player1NameChanged(string newText){
        GarvovoPrefs.SetString("SL_P1_Name", newText);
    }
    public void Player2NameChanged(string newText){
        GarvovoPrefs.SetString("SL_P2_Name", newText);
    }
    public void Player3NameChanged(string newText){
        GarvovoPrefs.SetString("SL_P3_Name", newText);
    }
    public void Player4NameChanged(string newText){
        GarvovoPrefs.SetString("SL_P4_Name", newText);
    }
    #endregion
}
