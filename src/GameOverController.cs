/*
 * Shows the current and best scores saved in PlayerPrefs each time the game-over panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{
    public Text best_score_text;
    public Text current_score_text;

    void OnEnable()
    {
        current_score_text.text = "Score: " + PlayerPrefs.GetInt("curscore").ToString();
        best_score_text.text = "Best Score: " + PlayerPrefs.GetInt("bestscore").ToString();
    }
}
