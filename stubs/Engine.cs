// Stand-in for Unity: the scene, its objects and components, input, camera and 2D physics of
// UnityEngine, only as far as the scripts call them and the host's part (example/) needs them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// In Unity a destroyed object also converts to false; this stub has no destruction, so
        /// only null is false.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o is not null;
        }

        // Copies the whole object of a component, as Unity does: each component is made new and takes
        // the original's public fields, references to the original's parts pointing at the copy's.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only public instance fields are copied here, while Unity also copies private fields
            // marked SerializeField.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)", true);
            Dictionary<object, object> parts = new Dictionary<object, object>(ReferenceEqualityComparer.Instance)
            {
                { source, copy }, { source.transform, copy.transform }
            };
            foreach (Component part in source.components.Skip(1))
            {
                parts[part] = copy.Add((Component)System.Activator.CreateInstance(part.GetType()));
            }
            foreach (Component part in source.components)
            {
                foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(part);
                    if (value is Splines.Spline spline)
                    {
                        value = spline.Copy();
                    }
                    field.SetValue(parts[part], value != null && parts.TryGetValue(value, out object mapped) ? mapped : value);
                }
            }
            Scene.Enter(copy);
            return (T)parts[original];
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Unity finds its messages (Awake, Start, Update, OnCollisionEnter2D...) by name.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        // A prefab is kept out of the scene: Find misses it and nothing of it runs.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            Add(new Transform());
            // Unity's GameObject constructor has no such flag: a new object there always joins the
            // active scene.
            if (!prefab)
            {
                Scene.Enter(this);
            }
        }

        public Transform transform => (Transform)components[0];

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Add(new T());
            if (Scene.objects.Contains(this))
            {
                (component as MonoBehaviour)?.Send("Awake");
            }
            return component;
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Scene.objects.FirstOrDefault(o => o.name == name);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Turns about z so that the up axis points along the value.
        public Vector3 up
        {
            set
            {
                double half = System.Math.Atan2(-value.x, value.y) / 2;
                rotation = new Quaternion(0, 0, (float)System.Math.Sin(half), (float)System.Math.Cos(half));
            }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 turned = rotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            return new Vector3(turned.x + position.x, turned.y + position.y, turned.z + position.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 turned = Quaternion.Inverse(rotation) * new Vector3(point.x - position.x, point.y - position.y, point.z - position.z);
            return new Vector3(turned.x / localScale.x, turned.y / localScale.y, turned.z / localScale.z);
        }
    }

    // The host's side of the engine: the objects of the scene in order, and the frames it runs.
    public static class Scene
    {
        public static List<GameObject> objects = new List<GameObject>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static void Clear()
        {
            objects.Clear();
            contacts.Clear();
            Input.held.Clear();
            Input.before.Clear();
        }

        internal static void Enter(GameObject gameObject)
        {
            objects.Add(gameObject);
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("Awake");
            }
        }

        internal static List<T> All<T>()
        {
            return objects.SelectMany(o => o.components.OfType<T>()).ToList();
        }

        // One frame of 1/60 s: input, Start and Update of what was in the scene when it began, then contacts.
        public static void Frame(Vector3 mouse, params KeyCode[] keys)
        {
            Input.Set(mouse, keys);
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                behaviour.Send("Update");
            }
            List<CircleCollider2D> colliders = All<CircleCollider2D>();
            HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    (CircleCollider2D, CircleCollider2D) pair = (colliders[i], colliders[j]);
                    // In Unity, 2D collision messages need a Rigidbody2D on at least one side and
                    // carry contact details; here any two overlapping circles get them, the
                    // Collision2D is empty, and OnCollisionExit2D is never sent.
                    if (colliders[i].Distance(colliders[j].transform.position) < colliders[i].worldRadius + colliders[j].worldRadius)
                    {
                        touching.Add(pair);
                        string message = contacts.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        foreach (MonoBehaviour behaviour in colliders[i].gameObject.components.Concat(colliders[j].gameObject.components).OfType<MonoBehaviour>())
                        {
                            behaviour.Send(message, new Collision2D());
                        }
                    }
                }
            }
            contacts = touching;
        }
    }

    public enum KeyCode
    {
        Return, S, W, LeftControl, Mouse0, Mouse1
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void Set(Vector3 mouse, KeyCode[] keys)
        {
            mousePosition = mouse;
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !before.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }
    }

    // An orthographic camera looking along +z; the host sets its size and the screen's.
    public class Camera : Component
    {
        /// <summary>
        /// Unity's Camera.main is a read-only property that finds the camera tagged MainCamera;
        /// here the host assigns it.
        /// </summary>
        public static Camera main;
        public float orthographicSize, nearClipPlane;
        public int pixelWidth, pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - pixelWidth / 2f) * unit, eye.y + (position.y - pixelHeight / 2f) * unit, eye.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit2D
    {
        public CircleCollider2D collider;
    }

    public static class Physics2D
    {
        // The collider under the ray's point; where several are, the one it lies deepest inside.
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            // Unity returns the first collider the ray hits along its length; here the direction
            // is ignored and only the origin's x and y count.
            return new RaycastHit2D
            {
                collider = Scene.All<CircleCollider2D>().OrderBy(c => c.Distance(ray.origin) - c.worldRadius)
                    .FirstOrDefault(c => c.Distance(ray.origin) < c.worldRadius)
            };
        }
    }

    public class CircleCollider2D : Component
    {
        public float radius;

        internal float worldRadius => radius * System.Math.Max(System.Math.Abs(transform.localScale.x), System.Math.Abs(transform.localScale.y));

        internal float Distance(Vector3 point)
        {
            return (float)System.Math.Sqrt(System.Math.Pow(point.x - transform.position.x, 2) + System.Math.Pow(point.y - transform.position.y, 2));
        }
    }

    public class Collision2D
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to standard error here, where Unity writes them to its console and log.
            System.Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
