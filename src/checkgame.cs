/*
 * Trigger zones that tell, by their own object names, what the object named "board" is touching.
 * The two game-over zones end the round while the board stays in them, and they save the score.
 * The two bottom zones raise and clear the "bl" and "br" PlayerPrefs flags on entry and exit.
 */
using UnityEngine;

public class checkgame : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.name == "board")
        {
            if ((name == "GAMEOVERTrigger_left")  || name == "GAMEOVERTrigger_right")
            {
               
                PlayerPrefs.SetInt("gameover", 1);
                // A current score of -1 is stored as a last score of 0, and the best score only
                // ever rises, so an equal score leaves it unchanged.
                if (PlayerPrefs.GetInt("curscore") != -1)
                {
                    PlayerPrefs.SetInt("lastscore", PlayerPrefs.GetInt("curscore"));
                }
                else
                {
                    PlayerPrefs.SetInt("lastscore", 0);
                }

                if (PlayerPrefs.GetInt("lastscore") > PlayerPrefs.GetInt("bestscore"))
                {
                    PlayerPrefs.SetInt("bestscore", PlayerPrefs.GetInt("lastscore"));
                }
            }
        }
    }




    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "board")
        {
            if (name == "trigger_bottom_left")
            {
                PlayerPrefs.SetInt("bl", 1);
            }
            if (name == "trigger_bottom_right")
            {
                PlayerPrefs.SetInt("br", 1);
            }
        }



    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.name == "board")
        {
            if (name == "trigger_bottom_left")
            {
                PlayerPrefs.SetInt("bl", 0);
            }
            if (name == "trigger_bottom_right")
            {
                PlayerPrefs.SetInt("br", 0);
            }
        }       
    }

}
