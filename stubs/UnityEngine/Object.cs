// Stand-in for the Unity engine, which is not on these machines: objects, components and the
// transform, and the engine's own side, the running scene and its frame loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString()
        {
            return name;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        // A deep copy of the object, its components with their field values, and its children,
        // that joins the running scene and wakes at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        // Taken out at the end of the frame; an asset such as a material has nothing to take out.
        public static void Destroy(Object obj)
        {
            // In Unity, destroying a component removes it. This stub ignores any argument that is
            // not a GameObject.
            if (obj is GameObject)
                Engine.doomed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Disabled components are included; inactive objects are not.
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            copy.transform.children = new List<Transform>();
            copy.transform.myparent = null;
            copy.transform.parent = parent;
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken;
        internal bool started;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public override string ToString()
        {
            return gameObject.name;
        }

        // Itself first, then its children, depth first.
        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>().FirstOrDefault();
        }

        internal Component Copy(GameObject owner)
        {
            // A shallow copy. Unlike Unity's Instantiate, references that point to objects or
            // components inside the copied hierarchy are not redirected to their clones, so they
            // still reach the original.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // Rotation about z is all the game uses; a parent adds its position and angle, not its scale.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal float angle;
        internal Transform myparent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return myparent; }
            // Unity keeps the world position when the parent changes. This stub keeps
            // localPosition, so the world position shifts with the new parent.
            set
            {
                if (myparent != null)
                    myparent.children.Remove(this);
                myparent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Unity rotates and scales the local offset by the parent. Here the offset is only
            // added, so turning a parent does not swing its children around it.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        float worldAngle
        {
            get { return parent == null ? angle : parent.worldAngle + angle; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, worldAngle); }
            set { angle += value.eulerAngles.z - worldAngle; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            set { angle = value.eulerAngles.z; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { float a = worldAngle * Mathf.Deg2Rad; return new Vector3(-Mathf.Sin(a), Mathf.Cos(a)); }
        }

        public Vector3 right
        {
            get { float a = worldAngle * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(a), Mathf.Sin(a)); }
        }

        public Vector3 forward
        {
            get { return Vector3.forward; }
        }

        public void Rotate(Vector3 eulers)
        {
            angle += eulers.z;
        }

        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
        }
    }

    // The engine's side that the scripts never see: the running scene, the input and scene
    // builder that the host sets, and one frame of 1/60 s.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static HashSet<string> pressed = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();
        public static System.Action<string> build;
        public static string scene;
        public static bool quit;
        public static int frame;
        public static RenderTexture screen = new RenderTexture { name = "screen" };
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static string pending;
        static Dictionary<(System.Type, string, int), MethodInfo> found = new Dictionary<(System.Type, string, int), MethodInfo>();

        public static void Reset()
        {
            objects.Clear();
            pressed.Clear();
            axes.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
            pending = null;
            quit = false;
            frame = 0;
            Time.time = 0;
        }

        public static void Load(string name)
        {
            scene = name;
            build(name);
        }

        public static List<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        // Sends a message by name, public or private, to the enabled components of the object.
        public static void Message(GameObject target, string message, params object[] args)
        {
            foreach (Component c in target.components.ToList())
                if (!(c is Behaviour) || ((Behaviour)c).enabled)
                    Send(c, message, args);
        }

        static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message, args.Length);
            if (!found.TryGetValue(key, out MethodInfo method))
                found[key] = method = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
            if (method != null)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Wake(GameObject root)
        {
            foreach (Transform t in root.transform.Tree().Where(t => t.gameObject.activeInHierarchy))
                foreach (Component c in t.gameObject.components.ToList().Where(c => !c.awoken))
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
        }

        static List<Component> Running(bool started)
        {
            return Live().SelectMany(g => g.components).Where(c => c.started == started && (!(c is Behaviour) || ((Behaviour)c).enabled)).ToList();
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (GameObject g in Live())
                Wake(g);
            foreach (Component c in Running(false))
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (Component c in Running(true))
                Send(c, "FixedUpdate");
            Physics2D.Step();
            foreach (Component c in Running(true))
                Send(c, "Update");
            foreach (Animator a in Running(true).OfType<Animator>())
                a.Advance();
            foreach (Component c in Running(true))
                Send(c, "OnRenderImage", new RenderTexture { name = "camera" }, screen);
            foreach (GameObject g in doomed)
            {
                objects.RemoveAll(o => g.transform.Tree().Contains(o.transform));
                g.transform.parent = null;
            }
            doomed.Clear();
            pressed.Clear();
            if (pending != null)
            {
                List<Transform> kept = objects.Where(g => g.kept).SelectMany(g => g.transform.Tree()).ToList();
                objects.RemoveAll(g => !kept.Contains(g.transform));
                Physics2D.touching.Clear();
                string name = pending;
                pending = null;
                Load(name);
            }
        }
    }
}
