// A plain stand-in for the Unity engine: the members src/ calls, and what the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => this * (1 / magnitude);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a + b * -1).magnitude;
    }

    public static class Random
    {
        public static float value => System.Random.Shared.NextSingle();
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

    public static class Input
    {
        public static HashSet<KeyCode> held = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Application
    {
        public static bool quitting;
        public static void Quit() => quitting = true;
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal int due;
        public WaitForSeconds(float seconds) => due = Physics.step + (int)MathF.Round(seconds / Time.fixedDeltaTime);
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            // The copy gets a new Transform at the origin, unlike Unity, where a clone keeps the
            // original's position.
            GameObject copy = new() { tag = original.tag };
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            foreach (Component component in copy.components)
            {
                component.gameObject = copy;
                foreach (FieldInfo field in component.GetType().GetFields())
                {
                    int i = original.components.IndexOf(field.GetValue(component) as Component);
                    if (i >= 0)
                    {
                        field.SetValue(component, copy.components[i]);
                    }
                }
            }
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at once, unlike Unity, which destroys it at the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(GameObject obj) => SceneManager.objects.Remove(obj);
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public Transform transform = new();
        internal List<Component> components = new();

        public GameObject() => SceneManager.objects.Add(this);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Every body acts as if its mass were 1.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal object Send(string name, params object[] args) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, args);

        public void StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Send(methodName);
            if (routine.MoveNext())
            {
                Physics.coroutines.Add(routine);
            }
        }
    }

    public static class Physics
    {
        internal static int step;
        internal static List<IEnumerator> coroutines = new();

        static List<T> Live<T>() => SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Simulate()
        {
            step++;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                behaviour.Send("FixedUpdate");
            }
            foreach (IEnumerator routine in coroutines)
            {
                if (((WaitForSeconds)routine.Current).due <= step)
                {
                    routine.MoveNext();
                }
            }
            // Bodies move by their velocity alone, with no gravity, unlike Unity, whose bodies
            // fall by default.
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                body.transform.position = body.transform.position + body.velocity * Time.fixedDeltaTime;
            }
            List<Collider> colliders = Live<Collider>();
            foreach (BoxCollider box in colliders.OfType<BoxCollider>().Where(b => b.enabled))
            {
                foreach (Collider other in colliders.Where(c => c != box && c.enabled))
                {
                    Vector3 d = other.transform.position + box.transform.position * -1;
                    // Overlap is tested in x and z only. OnTriggerEnter goes to the box's
                    // behaviour on every step while the overlap lasts, unlike Unity, which calls
                    // it once when the overlap begins.
                    if (Math.Abs(d.x) <= box.size.x / 2 && Math.Abs(d.z) <= box.size.z / 2)
                    {
                        box.gameObject.GetComponent<MonoBehaviour>().Send("OnTriggerEnter", other);
                    }
                }
            }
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

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static List<GameObject> objects = new();
        public static Dictionary<string, Action> builders = new();
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            // The scene is rebuilt during this call, unlike Unity, which finishes loading on the
            // next frame.
            objects.Clear();
            active.name = sceneName;
            builders[sceneName]();
        }
    }
}
