// Stand-in of the Unity engine (not Unity itself): physics bodies and colliders, the camera,
// renderers, particles, animators and sound. Nothing is drawn or heard: they keep their state,
// and a Dynamic body is moved by its velocity in the engine's physics step.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float drag;

        public bool isKinematic
        {
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        /// <summary>
        /// The mass is 1: an impulse adds the force to the velocity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    /// <summary>
    /// The host makes one to report a contact with the given collider.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        private Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Matrix4x4 projectionMatrix;

        /// <summary>
        /// The first active camera of the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = Engine.FindActive(o => o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    /// <summary>
    /// A blank sprite that the host makes with a width and height.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(float width, float height)
        {
            bounds = new Bounds { size = new Vector3(width, height, 0f) };
        }

        public Bounds bounds { get; private set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>
    /// Alive for one second of game time after Play.
    /// </summary>
    public class ParticleSystem : Component
    {
        private float playedAt = float.NegativeInfinity;

        public void Play()
        {
            playedAt = Time.time;
        }

        public bool IsAlive()
        {
            return Time.time < playedAt + 1f;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The state last asked for, for the host to read.
        /// </summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    /// <summary>
    /// A silent clip that the host makes with a name and a length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The clip last played at a point, for the host to read.
        /// </summary>
        public static AudioClip lastClipAtPoint;

        public AudioClip clip;
        public bool mute;

        /// <summary>
        /// The clip this source was last asked to play, for the host to read.
        /// </summary>
        public AudioClip lastPlayed;

        public void Play()
        {
            lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayed = clip;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            lastClipAtPoint = clip;
        }
    }
}
