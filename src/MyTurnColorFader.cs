using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image's alpha down and up again, over and over, to show whose home is on turn.
/// </summary>
public class MyTurnColorFader : MonoBehaviour
{
    public float fadeTime = 0.5f;
    public float lowestAlpha = 0.3f;
    bool isFading;
    float fadingFor;

    public void StartContinuosFading()
    {
        isFading = true;
        fadingFor = 0;
    }

    public void StopContinuosFading()
    {
        isFading = false;
        SetAlpha(1f);
    }

    void Update()
    {
        if (!isFading)
            return;
        fadingFor += Time.deltaTime;
        // 0 to 1 and back to 0 once every two fade times.
        float phase = (fadingFor / fadeTime) % 2f;
        float towardsLowest = phase <= 1f ? phase : 2f - phase;
        SetAlpha(1f - towardsLowest * (1f - lowestAlpha));
    }

    void SetAlpha(float alpha)
    {
        Image image = GetComponent<Image>();
        Color color = image.color;
        image.color = new Color(color.r, color.g, color.b, alpha);
    }
}
