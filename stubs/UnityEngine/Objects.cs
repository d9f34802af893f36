// Stand-in for the Unity engine's objects, life cycle and scenes: a plain list of GameObjects that the
// host drives with Engine.Step; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add((GameObject)obj);
        }

        // Copies the original's GameObject with every component into the scene; fields that referred
        // to the original object or its components refer to the copy's own
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = (GameObject)source.MemberwiseClone();
            copy.name = source.name + "(Clone)";
            copy.components = new List<Component>();
            Dictionary<Object, Object> map = new Dictionary<Object, Object> { [source] = copy };
            foreach (Component c in source.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                map[c] = clone;
                copy.components.Add(clone);
            }
            copy.transform = (Transform)map[source.transform];
            foreach (Component clone in copy.components)
            {
                for (Type t = clone.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(clone) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(clone, mapped);
                    }
                }
            }
            Engine.scene.Add(copy);
            foreach (Component clone in copy.components) Engine.Call(clone, "Awake");
            return (T)map[original];
        }

        // Components of that type on active scene objects, in an array of that type
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        // Made in the scene, with its Transform
        public GameObject(string name)
        {
            this.name = name;
            Engine.scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Like Unity's serializer, leaves no public List or array field null; Awake runs at once
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type ft = f.FieldType;
                if (f.GetValue(c) != null) continue;
                if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
            }
            Engine.Call(c, "Awake");
            return c;
        }

        // Calls that method, public or not, on each of the object's components
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= Engine.Call(c, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation;
    }

    // The host's side of the engine: frames, prefabs and scene loads
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        static bool inFrame;

        // One frame: Start before a behaviour's first Update, Update on active objects, then
        // destroys and a scene load asked for during the frame
        public static void Step(float step)
        {
            inFrame = true;
            Input.BeginFrame();
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (GameObject g in scene.ToArray())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!g.activeSelf || !(c is MonoBehaviour b)) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                    Call(b, "Update");
                }
            }
            foreach (GameObject g in destroyed.ToArray()) Remove(g);
            destroyed.Clear();
            inFrame = false;
            if (pendingScene != null) Load(pendingScene);
        }

        // Keeps the object out of the scene, as a prefab that only Instantiate copies
        public static void Prefab(GameObject g)
        {
            scene.Remove(g);
        }

        internal static void Load(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            pendingScene = null;
            foreach (GameObject g in scene.ToArray()) Remove(g);
            destroyed.Clear();
            scenes[name]();
        }

        static void Remove(GameObject g)
        {
            if (!scene.Remove(g)) return;
            foreach (Component c in g.components) Call(c, "OnDestroy");
        }

        internal static bool Call(Component c, string method, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host names the code that builds a scene
        public static void Register(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        // Destroys every scene object and builds the named scene; during a frame, at its end
        public static void LoadScene(string name)
        {
            Engine.Load(name);
        }
    }
}
