/*
 * Menu button handlers that load the play scene by name, open the store page and show
 * leaderboards.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public string play_level;

    public void PlayGame()
    {
        Application.LoadLevel(play_level);
    }

    public void ReviewGame()
    {
        Application.OpenURL("market://details?id=" + "com.prirarel.bottle");
    }

    /// <summary>
    /// Without a stored successful login, this tap only authenticates and records the result, so a
    /// later tap is what reports the best score and opens the board.
    /// </summary>
    public void Leaderboards()
    {
        if (PlayerPrefs.GetInt("login") == 1)
        {
            Social.ReportScore(PlayerPrefs.GetInt("bestscore"), "YOUR_LEADERBOARD_ID", (bool success) => { return; });
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                    PlayerPrefs.SetInt("login", 1);	// handle success or failure
                else
                    PlayerPrefs.SetInt("login", 0);
                return;
            });
        }
    }
}
