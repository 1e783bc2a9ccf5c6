// Stand-in for the Unity engine's GameObject and MonoBehaviour, written for this project; Unity
// itself is not rebuilt. The live components are kept in the order added; the host's Frame() runs
// one engine frame: Start for each component not yet started, then Update of each.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
    }

    public class MonoBehaviour : Object
    {
        internal bool started;

        // Unity's message methods are private (void Update()), so they are found by name.
        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }

    public class GameObject : Object
    {
        private static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

        public GameObject(string name = "")
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            live.Add(component);
            component.Send("Awake");
            return component;
        }

        /// <summary>
        /// The host's call when the game ends: every component is destroyed.
        /// </summary>
        public static void DestroyAll()
        {
            foreach (MonoBehaviour component in live.ToArray())
            {
                live.Remove(component);
                component.Send("OnDestroy");
            }
        }

        /// <summary>
        /// The host's call: one frame of engine time.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();

            MonoBehaviour[] frameComponents = live.ToArray();
            foreach (MonoBehaviour component in frameComponents)
            {
                if (!component.started && live.Contains(component))
                {
                    component.started = true;
                    component.Send("Start");
                }
            }
            foreach (MonoBehaviour component in frameComponents)
            {
                if (live.Contains(component))
                {
                    component.Send("Update");
                }
            }

            Input.EndFrame();
        }
    }

    public static class Time
    {
        private static long frameCount;

        public static float time { get { return frameCount / 60f; } }
        public static float deltaTime { get { return 1f / 60f; } }
        public static float timeScale { get { return 1f; } }

        internal static void Advance()
        {
            frameCount++;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    /// <summary>
    /// The screen size in pixels, set by the host.
    /// </summary>
    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }
}
