/*
 * Mute button that flips the muted flag on the object tagged SoundController and swaps its own
 * sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour
{
    public Sprite muted;
    public Sprite unmuted;

    public Image image;

    GameObject sound_controller;
    
	// Use this for initialization
	void Start ()
    {
        sound_controller = GameObject.FindGameObjectWithTag("SoundController");

        SwitchGraphic();
    }

    public void MuteClicked()
    {
        sound_controller.GetComponent<DontDestroyOnLoad>().muted = !sound_controller.GetComponent<DontDestroyOnLoad>().muted;

        SwitchGraphic();
    }

    /// <summary>
    /// Leaves the sprite as it is when no tagged controller was found.
    /// </summary>
    public void SwitchGraphic()
    {
        if (sound_controller != null)
        {
            if (sound_controller.GetComponent<DontDestroyOnLoad>().muted)
            {
                image.sprite = muted;
            }
            else
            {
                image.sprite = unmuted;
            }
        }
    }
}
