/*
 * Keeps a single audio holder alive across scene loads, using the static count to destroy later
 * copies, and applies the muted flag to its sources. The first-call flags make Update write
 * volumes only once per change: zero when muted, and the volumes recorded in Start when unmuted.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour 
{
	public bool muted;
	public AudioSource[] sources;
	float[] sources_volume;

	bool mute_first_call = true, unmute_first_call = true;

    public static int number = 0;

	void Start ()
	{
		sources_volume = new float[sources.Length];
		for (int i = 0; i < sources.Length; i++) {
			sources_volume[i] = sources[i].volume;
		}

        if (number < 1)
        {
            DontDestroyOnLoad(gameObject);
            number++;
        }
        else
        {
            Destroy(gameObject);
        }
	}

	void Update() {
		if (muted) {
			if (mute_first_call) {
				unmute_first_call = true;
				foreach (AudioSource source in sources) {
					source.volume = 0;
				}
				mute_first_call = false;
			}
		} else {
			if (unmute_first_call) {
				mute_first_call = true;
				for (int i = 0; i < sources.Length; i++) {
					sources[i].volume = sources_volume[i];
				}
				unmute_first_call = false;
			}
		}
	}
}
