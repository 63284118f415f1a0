// A stand-in for the engine (UnityEngine): the components that the scripts use. A body only adds
// forces to its velocities, with no simulation; nothing is drawn and no sound is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public float rotation
        {
            get => transform.angle;
            set => transform.angle = value;
        }

        /// <summary>
        /// Adds the force straight to velocity here; Unity's default force mode scales it by mass
        /// and the physics time step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force;
        }

        public void AddTorque(float torque)
        {
            angularVelocity += torque;
        }
    }

    public class Collider2D : Component
    {
        public Bounds bounds;
    }

    public class Collision2D
    {
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float scale = Screen.height / 2f / orthographicSize;
            Vector3 d = position - transform.position;
            return new Vector3(d.x * scale + Screen.width / 2f, d.y * scale + Screen.height / 2f, d.z);
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Animator : Component
    {
        public float speed = 1;
        public HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        internal float age;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            age = 0;
        }

        public void Stop() => isPlaying = false;
        public bool IsAlive() => isPlaying && age < duration;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        /// <summary>
        /// Plays nothing here, where Unity plays the source's clip.
        /// </summary>
        public void Play()
        {
        }
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
