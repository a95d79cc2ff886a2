// Plain stand-in for the native-plugin package (alerts, game services, sharing, billing). No
// device is here: each call prints what it was given and answers as a user or service would.
using System;
using UnityEngine;

namespace VoxelBusters.Utility
{
    // Nothing in it is called; the namespace is imported by a script.
    internal static class UtilityNamespace { }
}

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { ALL_TIME }

    public static class NPBinding
    {
        public static readonly UI UI = new UI();
        public static readonly GameServices GameServices = new GameServices();
        public static readonly Sharing Sharing = new Sharing();
        public static readonly Billing Billing = new Billing();
    }

    public class UI
    {
        public delegate void SingleFieldPromptCompletion(string _buttonPressed);

        /// <summary>Prints the alert and answers with its only button, as a user pressing it.</summary>
        public void ShowAlertDialogWithSingleButton(string title, string message, string button, SingleFieldPromptCompletion onCompletion)
        {
            Console.WriteLine("Alert: " + title + " | " + message + " [" + button + "]");
            // In this stub the callback runs at once with the button's text, before the call
            // returns; a device shows a native dialog and calls back only after the user presses
            // the button.
            onCompletion(button);
        }
    }

    public class LocalUser
    {
        public delegate void AuthenticationCompletion(bool _success, string _error);
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(AuthenticationCompletion onCompletion)
        {
            // Sign-in always succeeds at once in this stub, with no sign-in view and no failure,
            // unlike a device game service.
            IsAuthenticated = true;
            onCompletion(true, null);
        }

        public override string ToString() { return "local player"; }
    }

    public static class Achievement
    {
        public delegate void ReportProgressCompletion(bool _status, string _error);
    }

    public static class Score
    {
        public delegate void ReportScoreCompletion(bool _success, string _error);
    }

    public class GameServices
    {
        public delegate void GameServiceViewClosed(string _error);
        public readonly LocalUser LocalUser = new LocalUser();

        /// <summary>
        /// Fixed at true in this stub, whatever the platform.
        /// </summary>
        public bool IsAvailable() { return true; }

        public void ReportProgressWithGlobalID(string globalID, double progress, Achievement.ReportProgressCompletion onCompletion)
        {
            Console.WriteLine("Game services: achievement " + globalID + " " + progress + "%");
            onCompletion(true, null);
        }

        public void ReportScoreWithGlobalID(string globalID, long score, Score.ReportScoreCompletion onCompletion)
        {
            Console.WriteLine("Game services: score " + score + " to " + globalID);
            onCompletion(true, null);
        }

        public void ShowAchievementsUI(GameServiceViewClosed onClosed)
        {
            Console.WriteLine("Game services: achievements view");
            onClosed(null);
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, GameServiceViewClosed onClosed)
        {
            Console.WriteLine("Game services: leaderboard view " + (globalID ?? "(all)") + " " + timeScope);
            onClosed(null);
        }
    }

    public class Sharing
    {
        public void ShareText(string text) { Console.WriteLine("Share: " + text); }
    }

    /// <summary>No store is here: every purchase answers unpaid unless a test has said otherwise.</summary>
    public class Billing
    {
        bool answerPaid;

        public void SetAnswerPaidForTest(bool paid) { answerPaid = paid; }

        public void RequestForBillingProducts(string[] productIDs)
        {
            Console.WriteLine("Billing: products " + string.Join(", ", productIDs));
        }

        public void BuyProduct(string productID, Action<string, bool> onFinished)
        {
            Console.WriteLine("Billing: buy " + productID + (answerPaid ? " - paid" : " - not paid"));
            onFinished(productID, answerPaid);
        }
    }
}
