/*
 * Steers a falling rigid body toward landing upright and ends the round when it touches down
 * tilted. FixedUpdate damps spin inside a random screen band and, once the body rests, either
 * settles it upright or kicks it with a random torque. The collision callbacks set the "gameover"
 * PlayerPrefs flag. Tilt is the angle between the body's down axis and world down, where 0 means
 * upright.
 */
using UnityEngine;

public class AddGravity : MonoBehaviour
{
    private Rigidbody2D body;

    public float rotation_correct_speed;
    private float target_rotation;
    private float screen_cutoff_top;
    private float screen_cutoff_bot;

    private Camera main_cam;

    // Use this for initialization
    void Start()
    {
        main_cam = Camera.main;
        body = GetComponent<Rigidbody2D>();

        RandomiseCorrectionHeight();
    }

    /// <summary>
    /// Band edges are in pixels from the bottom of the screen; on a 1920-pixel screen the top falls
    /// between about 1067 and 1280, and the bottom between about 320 and 443.
    /// </summary>
    public void RandomiseCorrectionHeight()
    {
        screen_cutoff_top = Screen.height / Random.Range(1.5f, 1.8f);
        screen_cutoff_bot = Screen.height - (Screen.height / Random.Range(1.2f, 1.3f));
    }

    void FixedUpdate()
    {
        if(body.velocity.y < -1f)
        {
            if (main_cam.WorldToScreenPoint(body.transform.position).y < screen_cutoff_top)
            {
                if (main_cam.WorldToScreenPoint(body.transform.position).y > screen_cutoff_bot)
                {
                    // Only moderate spin (under 350 degrees per second) near upright (under 33
                    // degrees of tilt) is damped, by a tenth of the spin per step.
                    if (Mathf.Abs(body.angularVelocity) < 350f && Vector3.Angle(- body.transform.up, Vector3.down) < 33f)
                    {
                        body.AddTorque(- (body.angularVelocity) * 0.1f);
                    }
                }
            }
        }

        if (body.velocity.sqrMagnitude < 0.01f)
        {
            float angle = Vector3.Angle(- body.transform.up, Vector3.down);

            if (angle < 5f && angle >= 0f || angle > 355f && angle <= 360f) 
            {
                body.angularVelocity = 0f;
                body.rotation = Mathf.MoveTowardsAngle(body.rotation, 0f, 0.1f);
            }

            if (body.angularVelocity < 0.01f)
            {
                if (angle < 5f && angle >= 0f || angle > 355f && angle <= 360f)
                {
                    return;
                }

                // The integer overload of Range excludes its maximum, so the kick is from -20 to
                // 19.
                body.AddTorque(Random.Range(-20, 20));
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (body.velocity.y < -0.01f)
        {
            float angle = Vector3.Angle(- body.transform.up, Vector3.down);

            if (angle < 10f && angle >= 0f)
            {
                return;
            }

            if (angle > 350f && angle <= 360f)
            {
                return;
            }

            PlayerPrefs.SetInt("gameover", 1);
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        float angle = Vector3.Angle(- body.transform.up, Vector3.down);

        if (angle < 10f && angle >= 0f)
        {
            return;
        }

        if (angle > 350f && angle <= 360f)
        {
            return;
        }

        PlayerPrefs.SetInt("gameover", 1);
    }
}
