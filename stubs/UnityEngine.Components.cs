// Stand-in for the Unity engine's built-in components: 2D physics (plainly: gravity and velocity,
// no contact detection; the host delivers contacts with SendMessage), rendering, animation, audio, camera,
// and the UI and EventSystems ones. They render and play nothing, but keep the state the scripts set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }

        // A force over one fixed step, on a body of mass 1; a kinematic body takes no force.
        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                velocity += force * EngineHost.fixedDeltaTime;
            }
        }

        // A kinematic body moves by its velocity without gravity.
        internal void Step(float step)
        {
            if (!isKinematic)
            {
                velocity += Physics2D.gravity * (gravityScale * step);
            }
            transform.position += (Vector3)(velocity * step);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        internal Vector2 size = new Vector2(1f, 1f);
        public bool usedByEffector;
    }

    public class Collision2D
    {
        /// <summary>Stand-in only: the host builds the contact that the engine would report.</summary>
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }

        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        static Dictionary<string, int> layers;

        int mask;

        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }

        // The layer names are the game's project settings, shipped beside it as "index name" lines.
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int>();
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt")))
                {
                    string[] parts = line.Split(' ', 2);
                    layers[parts[1]] = int.Parse(parts[0]);
                }
            }
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class Physics2D
    {
        internal static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        // The nearest box (its size around its transform's position) on a layer in the mask that the ray
        // meets within distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            float length = Vector2.Distance(direction, Vector2.zero);
            Vector2 d = direction * (1f / length);
            foreach (GameObject gameObject in EngineHost.objects)
            {
                BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
                if (box == null || !gameObject.activeSelf || !box.enabled || (layerMask & 1 << gameObject.layer) == 0)
                {
                    continue;
                }
                Vector2 centre = gameObject.transform.position;
                float enter = 0f;
                float exit = distance;
                float[] o = { origin.x, origin.y }, dir = { d.x, d.y }, min = { centre.x - box.size.x / 2, centre.y - box.size.y / 2 }, max = { centre.x + box.size.x / 2, centre.y + box.size.y / 2 };
                for (int axis = 0; axis < 2 && enter <= exit; axis++)
                {
                    if (dir[axis] == 0f)
                    {
                        if (o[axis] < min[axis] || o[axis] > max[axis])
                        {
                            exit = -1f;
                        }
                        continue;
                    }
                    float t1 = (min[axis] - o[axis]) / dir[axis];
                    float t2 = (max[axis] - o[axis]) / dir[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        // Nothing consumes a trigger here, so it stays set and GetBool reads it, as for a trigger in Unity.
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!enabled || !gameObject.activeSelf)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
        // The camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject camera = EngineHost.objects.Find(o => o.activeSelf && !o.destroyed && o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return camera != null ? camera.GetComponent<Camera>() : null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}
