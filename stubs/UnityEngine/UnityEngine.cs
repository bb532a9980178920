// Stand-in for the Unity engine: only the members the game's scripts call, and the little the player needs to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public static List<GameObject> roots = new List<GameObject>();
        public string name;
        public bool activeSelf = true;
        public List<GameObject> children = new List<GameObject>();
        private List<Component> components = new List<Component>();
        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            (parent == null ? roots : parent.children).Add(this);
        }
        public static GameObject Find(string path)
        {
            GameObject found = null;
            List<GameObject> level = roots;
            foreach (string name in path.Split('/'))
            {
                found = level.Find(o => o.activeSelf && o.name == name);
                if (found == null)
                    return null;
                level = found.children;
            }
            return found;
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Here only Awake is called, and it runs at once even on an inactive object; Unity
            // holds Awake until the object is active and also calls Start and Update, which this
            // stub never does.
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
        /// <summary>
        /// This stub also searches inactive objects, whereas Unity's GetComponentInChildren with no
        /// argument skips them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (GameObject child in children)
            {
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            }
            return found;
        }
        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        // Each started coroutine is a stack: a yielded IEnumerator runs on top of its caller until it ends.
        public static List<Stack<IEnumerator>> coroutines = new List<Stack<IEnumerator>>();
        /// <summary>
        /// Coroutines here are static and run to their end whichever object started them; Unity
        /// stops an object's coroutines when that object is deactivated or destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            coroutines.Add(stack);
            Step(stack);
        }
        public static void RunFrame()
        {
            foreach (Stack<IEnumerator> stack in coroutines.ToList())
                Step(stack);
            coroutines.RemoveAll(stack => stack.Count == 0);
        }
        private static void Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                    stack.Pop();
                else if (stack.Peek().Current is IEnumerator nested)
                    stack.Push(nested);
                else
                    return;
            }
        }
    }

    // As in Unity, a wait is itself an IEnumerator that keeps going until its time is over.
    public class WaitForSecondsRealtime : IEnumerator
    {
        private DateTime end;
        public WaitForSecondsRealtime(float seconds)
        {
            end = DateTime.Now.AddSeconds(seconds);
        }
        public object Current
        {
            get
            {
                return null;
            }
        }
        public bool MoveNext()
        {
            return DateTime.Now < end;
        }
        public void Reset()
        {
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Application
    {
        public static bool quit = false;
        public static void Quit()
        {
            quit = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private List<Action> listeners = new List<Action>();
        public void AddListener(Action listener)
        {
            listeners.Add(listener);
        }
        public void Invoke()
        {
            foreach (Action listener in listeners)
                listener();
        }
    }
}
