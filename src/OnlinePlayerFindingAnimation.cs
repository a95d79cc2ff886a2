using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the avatar sprites on this slot's Image while an opponent is being searched for.
/// </summary>
public class OnlinePlayerFindingAnimation : MonoBehaviour
{
    public List<Sprite> allAvatars = new List<Sprite>();
    public float changeEvery = 0.1f;
    int shownAvatar;

    public void StartAnimating()
    {
        CancelInvoke("ShowNextAvatar");
        InvokeRepeating("ShowNextAvatar", 0, changeEvery);
    }

    public void StopAnimating()
    {
        CancelInvoke("ShowNextAvatar");
    }

    void ShowNextAvatar()
    {
        if (allAvatars.Count == 0)
            return;
        shownAvatar = (shownAvatar + 1) % allAvatars.Count;
        GetComponent<Image>().sprite = allAvatars[shownAvatar];
    }
}
