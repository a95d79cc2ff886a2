/*
 * Exposes avatar and frame sprite lists for assignment, then removes itself on Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptForSettingAvatar : MonoBehaviour
{
    public List<Sprite> allAvatars = new List<Sprite>();
    public List<Sprite> allFrames = new List<Sprite>();

    void Start()
    {
        // Only this component is destroyed; the GameObject stays.
        Destroy(gameObject.GetComponent<ScriptForSettingAvatar>());
    }
}
