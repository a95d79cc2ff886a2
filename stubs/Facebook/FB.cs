// Plain stand-in for the Facebook SDK: no sign-in service is here. The login answers with the
// user named by the settings FB_USER_NAME and FB_USER_ID, and fails when they are not set. The
// user's picture is the image file named by FB_USER_PICTURE; without it the user has none.
using System;
using System.IO;

namespace Facebook.Unity
{
    public class FacebookUser
    {
        public string id;
        public string name;
        /// <summary>The picture's image file, or null when the user has none.</summary>
        public byte[] picture;
    }

    public static class FB
    {
        public static bool IsLoggedIn { get; private set; }

        public static void LogIn(Action<FacebookUser, string> onResult)
        {
            string name = Environment.GetEnvironmentVariable("FB_USER_NAME");
            string id = Environment.GetEnvironmentVariable("FB_USER_ID");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(id))
            {
                Console.WriteLine("Facebook: login cancelled (FB_USER_NAME and FB_USER_ID are not set)");
                onResult(null, "cancelled");
                return;
            }
            IsLoggedIn = true;
            Console.WriteLine("Facebook: logged in as " + name);
            string picture = Environment.GetEnvironmentVariable("FB_USER_PICTURE");
            onResult(new FacebookUser { id = id, name = name, picture = string.IsNullOrEmpty(picture) ? null : File.ReadAllBytes(picture) }, null);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            Console.WriteLine("Facebook: logged out");
        }
    }
}
