using System.IO;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Facebook login and logout. A login stores the prefs that StartMainCamera reads at start
/// (IsLoggedIn, LoggedInWithFB, GuestFBID, GuestName), keeps the user's picture as dp.jpg, registers
/// the user with the server when there is one and shows the logged-in menu.
/// </summary>
public class FBManager : MonoBehaviour
{
    public void LoginWithFacebbok()
    {
        FB.LogIn((FacebookUser user, string error) =>
        {
            if (user == null)
            {
                Debug.Log("Facebook login failed: " + error);
                return;
            }
            GarvovoPrefs.SetInt("IsLoggedIn", 1);
            GarvovoPrefs.SetInt("LoggedInWithFB", 1);
            GarvovoPrefs.SetString("GuestFBID", user.id);
            GarvovoPrefs.SetString("GuestName", user.name);
            GlobalUtility.isLoggedInToFacebook = true;
            GlobalUtility.Instance.fbid = user.id;
            GlobalUtility.Instance.name = user.name;

            // The user's picture is kept where StartMainCamera.UpdateDP reads it.
            if (user.picture != null)
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "dp.jpg"), user.picture);

            StartMainCamera menu = Menu();
            if (menu != null)
            {
                menu.loginPanel.SetActive(false);
                menu.UpdateDP();
            }
            // With the server, its answer stores the id and completes the registration.
            if (GlobalUtility.isConnectedToAmazonServers)
                GlobalUtility.Instance.RegisterStoredUser();
            else if (menu != null)
                menu.UserRegistrationCompleted();
        });
    }

    public void LogoutFromFacebook()
    {
        FB.LogOut();
        GarvovoPrefs.SetInt("IsLoggedIn", 0);
        GarvovoPrefs.SetInt("LoggedInWithFB", 0);
        GarvovoPrefs.DeleteKey("GuestFBID");
        GlobalUtility.isLoggedInToFacebook = false;

        StartMainCamera menu = Menu();
        if (menu != null)
        {
            menu.profilePanel.SetActive(false);
            menu.loginPanel.SetActive(true);
        }
    }

    static StartMainCamera Menu()
    {
        StartMainCamera[] menus = FindObjectsOfType(typeof(StartMainCamera)) as StartMainCamera[];
        return menus.Length > 0 ? menus[0] : null;
    }
}
