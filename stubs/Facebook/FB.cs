// Plain stand-in for the Facebook SDK: no sign-in service is here. The login answers with the
// user named by the settings FB_USER_NAME and FB_USER_ID, and fails when they are not set.
using System;

namespace Facebook.Unity
{
    public class FacebookUser
    {
        public string id;
        public string name;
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
            onResult(new FacebookUser { id = id, name = name }, null);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            Console.WriteLine("Facebook: logged out");
        }
    }
}
