/*
 * Holds the child rigid bodies of a shattered object and flings them apart each time the object is
 * enabled. Start collects them and then deactivates the object, so only later activations push
 * anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApplyRandomForce : MonoBehaviour {
    public Vector2 force_mag_range;

    Vector3 random_dir = Vector3.zero;
    List<Rigidbody2D> bodies = new List<Rigidbody2D>();

    void Start()
    {
        Rigidbody2D body = null;

        for (int i = 0; i < transform.childCount; i++)
        {
            body = transform.GetChild(i).GetComponent<Rigidbody2D>();
            if (body != null)
            {
                bodies.Add(body);
            }
        }

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Smash();
    }

    public void Smash()
    {
        for (int i = 0; i < bodies.Count; i++)
        {
            random_dir.x = Random.Range(-1f, 1f);
            random_dir.y = Random.Range(-1f, 1f);

            // A random direction is scaled to a magnitude between force_mag_range.x and
            // force_mag_range.y, and its x component doubles as the torque.
            random_dir = random_dir.normalized * Random.Range(force_mag_range.x, force_mag_range.y);

            bodies[i].AddForce(random_dir);
            bodies[i].AddTorque(random_dir.x);
        }
    }
}
