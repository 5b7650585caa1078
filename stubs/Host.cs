// Stand-in for the Unity engine's player loop, the host side that runs the game's scripts: it holds the
// running scene and runs frames of 0.02 s, sending the engine's messages by name. A component on an active
// object gets Awake, OnEnable and Start before its first step; then come FixedUpdate, the physics step,
// Update, the coroutines and LateUpdate, and what was given to Destroy goes at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>Empties the scene, for a new one to be built.</summary>
        public static void Clear()
        {
            objects.Clear();
            destroying.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            Input.held.Clear();
            Input.EndFrame();
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>Takes a built object out of the running scene: only its clones run.</summary>
        public static void Prefab(GameObject prefab) => Remove(prefab, false);

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            foreach (Behaviour behaviour in Live().Where(behaviour => !behaviour.awake))
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
                Send(behaviour, "OnEnable");
            }
            foreach (Behaviour behaviour in Live().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (var coroutine in coroutines.ToList())
            {
                // A coroutine stops with its object.
                bool running = coroutine.owner && coroutine.owner.gameObject.activeInHierarchy;
                if (running && coroutine.frame > frame) continue;
                coroutines.Remove(coroutine);
                if (running) Resume(coroutine.owner, coroutine.routine);
            }
            Each("LateUpdate");
            foreach (GameObject gameObject in destroying.Where(gameObject => gameObject).ToList())
            {
                gameObject.transform.Attach(null);
                Remove(gameObject, true);
            }
            destroying.Clear();
            Input.EndFrame();
            frame++;
        }

        /// <summary>The components of this type on the active objects of the scene.</summary>
        internal static List<T> Active<T>() => objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components).OfType<T>().ToList();

        static List<Behaviour> Live() => Active<Behaviour>().FindAll(behaviour => behaviour.enabled);

        static void Each(string message)
        {
            foreach (Behaviour behaviour in Live().Where(behaviour => behaviour.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, message);
            }
        }

        static void Remove(GameObject gameObject, bool destroy)
        {
            objects.Remove(gameObject);
            gameObject.destroyed |= destroy;
            gameObject.components.ForEach(component => component.destroyed |= destroy);
            foreach (Transform child in gameObject.transform) Remove(child.gameObject, destroy);
        }

        /// <summary>
        /// Runs the routine to its next yield: `yield return null` resumes in the next frame, WaitForSeconds
        /// once that much game time has passed.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception error)
            {
                Console.Error.WriteLine($"{owner.GetType().Name} coroutine: {error.Message}");
                return;
            }
            int frames = routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds / Time.deltaTime - 0.001) : 1;
            coroutines.Add((owner, routine, frame + frames));
        }

        /// <summary>Calls the message's method, public or not; what it throws is printed and the frame goes on.</summary>
        public static void Send(Component component, string message, object argument = null)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException error)
            {
                Console.Error.WriteLine($"{key.Item1.Name}.{message}: {error.InnerException.GetType().Name}: {error.InnerException.Message}");
            }
        }
    }
}
