using UnityEngine;
using UnityEngine.UI; // 追加

public class KeepSettingID : MonoBehaviour
{
    private Text myText;
    private int interval = 50;
    // Start is called before the first frame update
    void Start()
    {
        myText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshes only on frames 50, 100, and so on; earlier frames keep the initial text.
        if (Time.frameCount % interval == 0)
            myText.text = "ID = " + GlobalUtility.Instance.id;
    }
}
