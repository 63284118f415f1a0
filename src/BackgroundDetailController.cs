/*
 * Toggles a row of animated candles between lit and blown out, along with matching flame objects
 * and a puff of particles. The active flag holds which state the next call moves to, and
 * flame_part is indexed alongside candles.
 */
using UnityEngine;

public class BackgroundDetailController : MonoBehaviour {
    public GameObject[] candles;

    public GameObject blow_out_part;
    public GameObject[] flame_part;

    Animator[] candle_anis;

    bool active = true;

	// Use this for initialization
	void Start () {
        candle_anis = new Animator[candles.Length];

        for (int i = 0; i < candles.Length; i++)
        {
            candle_anis[i] = candles[i].GetComponent<Animator>();
            // Slightly different speeds keep the candle animations out of step.
            candle_anis[i].speed = Random.Range(0.8f, 1.0f);
        }
    }
	
    public void BlowOutCandles()
    {
        for (int i = 0; i < candles.Length; i++)
        {
            // Clearing both triggers first stops a trigger left pending from an earlier call from
            // firing after the new one.
            candle_anis[i].ResetTrigger("Out");
            candle_anis[i].ResetTrigger("On");
        }

        if (active)
        {
            for (int i = 0; i < candles.Length; i++)
            {
                candle_anis[i].SetTrigger("Out");
                flame_part[i].SetActive(false);
            }

            blow_out_part.SetActive(true);
            blow_out_part.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            for (int i = 0; i < candles.Length; i++)
            {
                candle_anis[i].SetTrigger("On");
                flame_part[i].SetActive(true);
            }
        }

        active = !active;
    }
}
