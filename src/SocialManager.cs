/*
 * Wraps the VoxelBusters NativePlugins game services: signing in the local user, reporting
 * achievement progress and leaderboard scores by global ID, and opening the achievements and
 * leaderboard views. Each call passes a completion callback that only writes the outcome to the
 * Unity log, so callers get no success or failure value back. InitializeGameCenter is the only
 * method that checks availability or sign-in state; the other methods call the plugin directly.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;


public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the sign-in callback stays referenced by the class after InitializeGameCenter
    /// returns, and it is shared by every instance.
    /// </summary>
    static LocalUser.AuthenticationCompletion _authenticationCompletion;

    public void InitializeGameCenter()
    {
        // Skips sign-in when game services are unavailable or the local user is already
        // authenticated, so calling again after a successful sign-in does nothing.
        if (NPBinding.GameServices.IsAvailable() && NPBinding.GameServices.LocalUser.IsAuthenticated == false)
        {
            _authenticationCompletion = (bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Sign-In Successfully");
                    Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                }
                else
                {
                    Debug.Log("Sign-In Failed with error = " + _error);
                }
            };
            // The outcome reaches only the callback above; nothing is returned to the caller.
            NPBinding.GameServices.LocalUser.Authenticate(_authenticationCompletion);
        }
    }

    public void UnloackAchievement(string achievementID)
    {
        Achievement.ReportProgressCompletion _reportProgressCompletion = (bool _status, string _error) =>
        {
            if (_status)
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", achievementID));
            }
            else
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} failed.", achievementID));
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        };
        // Always reports progress 100 for the given ID; no partial progress is ever sent from
        // here.
        NPBinding.GameServices.ReportProgressWithGlobalID(achievementID, 100, _reportProgressCompletion);
    }

    public void ShowAchievemnetsUI()
    {
        // The callback receives only an error string, which is logged as the response whether or
        // not an error occurred.
        GameServices.GameServiceViewClosed _viewCompletion = (string _error) =>
        {
            Debug.Log("Achievements view dismissed.");
            Debug.Log(string.Format("Response = {0}.", _error));
        };
        NPBinding.GameServices.ShowAchievementsUI(_viewCompletion);
    }

    public void ReportScorToLeaderboard(string leaderboardID, long scoreToReport)
    {
        Score.ReportScoreCompletion _reportScoreCompletion = (bool _success, string _error) =>
        {
            if (_success)
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", leaderboardID));
                Debug.Log(string.Format("New score= {0}.", scoreToReport));
            }
            else
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", leaderboardID));
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        };
        // The callback captures scoreToReport, so the logged value is the one that was sent.
        NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardID, scoreToReport, _reportScoreCompletion);
    }

    public void ShowLeaderBoardsUI()
    {
        GameServices.GameServiceViewClosed _viewCompletion = (string _error) =>
        {
            Debug.Log("Leaderboard view dismissed.");
            Debug.Log(string.Format("Response = {0}.", _error));
        };
        // Passes null as the leaderboard ID with the all-time scope, so no single leaderboard is
        // named.
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(null, eLeaderboardTimeScope.ALL_TIME, _viewCompletion);
    }
}
