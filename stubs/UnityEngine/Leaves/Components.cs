// Stand-in for Unity's scene components Renderer, SpriteRenderer, Animator, AudioSource, ParticleSystem,
// Camera, Canvas and AI.NavMeshAgent (they keep the state the game sets), Handheld.Vibrate (prints a line) and
// AndroidJavaClass/Object (they throw). Left out: drawing, animation (Animator.Play only records the state
// name), sound output, particles, path finding, Java.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state name last passed to Play (null before any).</summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    /// <summary>
    /// A perspective camera. Camera.main is the first active, enabled camera whose GameObject is named
    /// "Main Camera" (the name Unity gives its MainCamera-tagged camera; there are no tags here).
    /// </summary>
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 720f, ScreenHeight = 1280f;

        public float fieldOfView = 60f;
        public float aspect = ScreenWidth / ScreenHeight;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.LiveComponents<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.name == "Main Camera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Pixels from the bottom left of a ScreenWidth x ScreenHeight screen; z is the depth along forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position, r = t.right, u = t.up, f = t.forward;
            float x = d.x * r.x + d.y * r.y + d.z * r.z;
            float y = d.x * u.x + d.y * u.y + d.z * u.z;
            float z = d.x * f.x + d.y * f.y + d.z * f.z;
            float halfHeight = z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((x / (halfHeight * aspect) + 1f) * 0.5f * ScreenWidth, (y / halfHeight + 1f) * 0.5f * ScreenHeight, z);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            System.Console.WriteLine("[Vibrate]");
        }
    }

    /// <summary>There is no Java here: AndroidJavaClass's constructor throws, as it does off Android.</summary>
    public class AndroidJavaObject : System.IDisposable
    {
        protected AndroidJavaObject()
        {
        }

        public T GetStatic<T>(string fieldName) => default;

        public void Call(string methodName, params object[] args)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new System.Exception("AndroidJavaClass " + className + ": no Java VM here");
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
    }
}
