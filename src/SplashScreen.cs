/*
 * Polls a static flag every frame and loads the Start scene once other code sets that flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public static bool canGoToStartScene = false;

    void Update()
    {
        if (canGoToStartScene)
            SceneManager.LoadScene("Start");
    }
}
