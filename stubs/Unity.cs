// Plain stand-in for the Unity engine (UnityEngine):
// only the members that this project calls. The engine is not rebuilt: no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menu)
        {
        }
    }

    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type type)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class GameObject
    {
        static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public readonly string name;
        public readonly Transform transform;
        public bool active { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        // The newest active object of that name, or null
        public static GameObject Find(string name)
        {
            return all.FindLast(o => o.active && o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActiveRecursively(state);
        }

        // Calls the public method of that name on each component; an inactive object gets nothing
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!active) return;
            bool received = false;
            foreach (Component component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName);
                if (method == null) continue;
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new InvalidOperationException("No receiver for " + methodName);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Time.Run(routine);
        }
    }

    public class AudioClip
    {
    }

    // Sounds nothing; counts what it played
    public class AudioSource : Component
    {
        public AudioClip clip;
        public int playCount;

        public void Play()
        {
            playCount++;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();

        // The host presses a key for the current frame
        public static void PressKey(string key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(string key)
        {
            return down.Contains(key);
        }
    }

    // Game time and the coroutines waiting on it
    public static class Time
    {
        public static float timeScale = 1f;
        static double now;
        static readonly List<(IEnumerator routine, double wake)> waiting = new List<(IEnumerator, double)>();

        // Runs a coroutine up to its next yield; one that yields WaitForSeconds waits that long
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Stands in for the engine's frame loop: ends the frame, advances game time and resumes what is due
        public static void Advance(float seconds)
        {
            Input.down.Clear();
            now += seconds;
            var due = waiting.FindAll(w => w.wake <= now);
            waiting.RemoveAll(w => w.wake <= now);
            foreach (var w in due)
                Run(w.routine);
        }
    }
}
