// Stand-in for the Unity engine, which is not on these machines: plain 2D physics, animation,
// sound, particles, rendering without pixels, text, UI, TextMeshPro and scene loading.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // An upright box of the given size about its object's position.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public bool IsTouching(Collider2D collider)
        {
            return enabled && collider.enabled && Overlaps(collider.transform.position, collider.size);
        }

        internal bool Overlaps(Vector2 centre, Vector2 box)
        {
            Vector2 d = (Vector2)transform.position - centre;
            return Mathf.Abs(d.x) * 2 < size.x + box.x && Mathf.Abs(d.y) * 2 < size.y + box.y;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            return Engine.Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        /// <summary>
        /// Unity sweeps the box along direction. This stub ignores angle and direction and returns
        /// every enabled collider whose box overlaps the box at origin.
        /// </summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            return Colliders().Where(c => c.Overlaps(origin, size)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        // Moves the bodies, then sends the trigger messages of the pairs that overlap, one a trigger.
        internal static void Step()
        {
            // Unity sends trigger messages only when one collider of the pair has a Rigidbody2D,
            // and it applies gravity. This stub only adds velocity times deltaTime to each body,
            // and it pairs any two enabled colliders where either one is a trigger.
            foreach (Rigidbody2D body in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody2D>()))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j].transform.position, colliders[j].size))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Except(now).ToList())
                Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            Engine.Message(pair.Item1.gameObject, message, pair.Item2);
            Engine.Message(pair.Item2.gameObject, message, pair.Item1);
        }
    }

    // Records the state it plays; its clip's end event, if any, is sent once after length seconds,
    // scaled by speed.
    public class Animator : Behaviour
    {
        public string state;
        public float speed = 1;
        public float length;
        public string endEvent;
        float begun;
        bool ended;

        void Awake()
        {
            begun = Time.time;
        }

        public void Play(string stateName)
        {
            state = stateName;
            begun = Time.time;
        }

        internal void Advance()
        {
            if (endEvent != null && !ended && (Time.time - begun) * speed >= length)
            {
                ended = true;
                Engine.Message(gameObject, endEvent);
            }
        }
    }

    // A clip is a name and a length, without samples.
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        float begun = -1;

        public bool isPlaying
        {
            get { return begun >= 0 && clip != null && (loop || Time.time - begun < clip.length); }
        }

        public void Play()
        {
            // Plays no sound. It only records the start time that isPlaying measures the clip
            // length from.
            begun = Time.time;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float begun;

        void Awake()
        {
            begun = Time.time;
        }

        public bool IsAlive()
        {
            // Unity also counts particles that are still alive. This stub only checks whether
            // duration has passed since Awake.
            return Time.time - begun < duration;
        }
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture2D mainTexture;
        public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        internal Material Copy()
        {
            Material copy = (Material)MemberwiseClone();
            copy.vectors = new Dictionary<string, Vector4>(vectors);
            return copy;
        }

        public override string ToString()
        {
            return name + " " + color + " " + mainTexture + string.Concat(vectors.Select(v => " " + v.Key + v.Value));
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material { name = "Default" };
        Material own;

        // The object's own copy of the shared material, made on first use.
        public Material material
        {
            get { return own ?? (own = sharedMaterial.Copy()); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Font : Object
    {
        public Material material;
    }

    // No pixels: a texture records what was last drawn into it, and with which material.
    public class RenderTexture : Object
    {
        public RenderTexture drawn;
        public Material material;
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            dest.drawn = source;
            dest.material = mat;
        }
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;

        // A text mesh is drawn by the mesh renderer that it brings.
        void Awake()
        {
            if (GetComponent<Renderer>() == null)
                gameObject.AddComponent<MeshRenderer>();
        }
    }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.assets.TryGetValue(path, out Object[] found) ? found.OfType<T>().ToArray() : new T[0];
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // The named scene is built by the host at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.scene };
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    using UnityEngine;

    public enum TextAlignmentOptions
    {
        Center
    }

    public class TextMeshPro : Behaviour
    {
        public string text;
        public float fontSize;
        public Color color;
        public TextAlignmentOptions alignment;
    }
}
