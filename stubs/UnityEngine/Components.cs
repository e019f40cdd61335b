// Stand-in for the game engine's built-in components: no renderer, audio output or physics engine.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 9f / 16f;

        public static Camera main
        {
            get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>
    /// A Dynamic body falls under gravity, moves by its velocity and turns by its torque each frame;
    /// nothing collides by itself.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        public void AddTorque(float torque)
        {
            angularVelocity += torque;
        }

        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic) velocity += new Vector2(0, -9.81f * gravityScale * dt);
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class GUISkin : Object
    {
    }
}
