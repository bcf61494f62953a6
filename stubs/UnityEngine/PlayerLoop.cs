// Stand-in for the Unity engine: the frame loop, in simulated game time with a fixed step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal const float step = 1f / 60f;
        internal const double epsilon = 1e-6;
        internal const BindingFlags memberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static string pendingScene;

        internal static int frameCount;
        internal static double time;
        internal static bool inEndOfFrame;

        internal static List<T> Active<T>()
        {
            return objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<T>()).ToList();
        }

        static bool IsLive(Component component)
        {
            return !component.destroyed && !component.gameObject.destroyed && component.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls the behaviour's own method of that name, if it has one and is live.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, memberFlags);
            if (method == null || !IsLive(behaviour))
                return;
            Call(behaviour, method, argument);
        }

        /// <summary>
        /// Calls the method on the behaviour, handing it the argument if it takes one.
        /// </summary>
        internal static object Call(MonoBehaviour behaviour, MethodInfo method, object argument)
        {
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            // An exception thrown by a script leaves RunFrame in this stub, unlike Unity, which
            // logs it and goes on with the other scripts.
            return method.Invoke(behaviour, memberFlags | BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void RunFrame()
        {
            frameCount++;
            time = frameCount * (double)step;

            List<MonoBehaviour> asleep;
            while ((asleep = Active<MonoBehaviour>().Where(behaviour => !behaviour.awoken).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in asleep)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                // FixedUpdate runs exactly once a frame here, each frame a fixed 1/60 s, unlike
                // Unity, where the number of fixed steps in a frame follows the real frame time.
                Send(behaviour, "FixedUpdate");
            }
            Physics2D.Simulate(step);
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                Send(behaviour, "Update");
            }

            RunCoroutines(false);
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;

            foreach (Animator animator in Active<Animator>())
            {
                animator.Advance(step);
            }
            foreach (AudioSource source in Active<AudioSource>())
            {
                source.Advance(step);
            }

            foreach ((Object obj, double due) in destroys.Where(destroy => destroy.time <= time + epsilon).ToList())
            {
                destroys.Remove((obj, due));
                DestroyNow(obj);
            }
            if (pendingScene != null)
                LoadPendingScene();
            Input.EndFrame();
        }

        static void RunCoroutines(bool endOfFramePhase)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || coroutine.owner.gameObject.destroyed)
                    coroutines.Remove(coroutine);
                else if (coroutine.owner.gameObject.activeInHierarchy && coroutine.IsReady(endOfFramePhase) && coroutine.Step())
                    coroutines.Remove(coroutine);
            }
        }

        static void DestroyNow(Object obj)
        {
            // No OnDisable or OnDestroy message reaches the destroyed behaviours in this stub,
            // unlike Unity, which calls OnDestroy.
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            objects.Remove(gameObject);
            gameObject.transform.parent = null;
            gameObject.transform.destroyed = true;
            foreach (Component owned in gameObject.components)
            {
                owned.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!sceneBuilders.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' is not registered.");
            foreach (GameObject obj in objects.ToList())
            {
                DestroyNow(obj);
            }
            coroutines.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            activeScene = name;
            sceneBuilders[name]();
        }
    }
}
