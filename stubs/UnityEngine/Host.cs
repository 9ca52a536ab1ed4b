// Stand-in for the Unity player loop. Not Unity's API: the host (player/, tests/) registers scene
// builders, steps frames, presses keys and clicks objects through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int suspend, frame;
        internal static string pendingScene;
        static KeyCode nextKey;

        /// <summary>Every line the engine and the stand-ins printed since the last Reset.</summary>
        public static readonly List<string> Output = new List<string>();

        public static IReadOnlyList<GameObject> Roots => roots;

        public static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        internal static bool HasScene(string name)
        {
            return scenes.ContainsKey(name);
        }

        /// <summary>Drops the whole world and every stand-in's state, so a test starts clean.</summary>
        public static void Reset()
        {
            roots.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Output.Clear();
            pendingScene = null;
            nextKey = Input.down = KeyCode.None;
            Input.mousePosition = Vector3.zero;
            Time.time = Time.deltaTime = 0;
            frame = suspend = 0;
            EventSystem.current = null;
            Social.Active = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            UnityEngine.Advertisements.Advertisement.StandInReady = true;
            UnityEngine.Advertisements.Advertisement.StandInResult = UnityEngine.Advertisements.ShowResult.Finished;
            GooglePlayGames.PlayGamesPlatform.ResetStandIn();
            UnityEngine.Purchasing.UnityPurchasing.StandInPays = false;
        }

        public static void PressKey(KeyCode key)
        {
            nextKey = key;
        }

        /// <summary>A pointer click: Input.mousePosition moves to the object, and the first handler
        /// found on it or its parents gets OnPointerClick. False when the object is not active.</summary>
        public static bool Click(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            var rect = go.transform as RectTransform;
            // The mouse position becomes the UI anchoredPosition or the world position as it is,
            // not screen pixels as in Unity.
            Input.mousePosition = rect != null ? (Vector3)rect.anchoredPosition : go.transform.position;
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            for (var t = go.transform; t != null; t = t.parent)
            {
                // Handlers on scripts that are not enabled still get the click here, where Unity's
                // event system sends only to enabled scripts.
                var handlers = t.gameObject.components.OfType<IPointerClickHandler>().ToArray();
                foreach (var h in handlers)
                {
                    h.OnPointerClick(data);
                }
                if (handlers.Length > 0)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>One frame: pending Start calls, Update, coroutines, tweens, then a pending scene load.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down = nextKey;
            nextKey = KeyCode.None;
            foreach (var b in Active<MonoBehaviour>().ToList())
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in Active<MonoBehaviour>().ToList())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, "Update");
                }
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.stopped && frame >= c.readyFrame && Time.time + 1e-4f >= c.readyTime)
                {
                    c.Resume();
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            DG.Tweening.DOTween.Tick(deltaTime);
            Input.down = KeyCode.None;
            if (pendingScene != null)
            {
                Load();
            }
        }

        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var root in roots.Where(r => !r.kept).ToList())
            {
                Destroy(root);
            }
            suspend++;
            int first = roots.Count;
            try
            {
                scenes[name]();
            }
            finally
            {
                suspend--;
            }
            foreach (var root in roots.Skip(first).ToList())
            {
                Changed(root, false);
            }
        }

        static void Destroy(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            // A destroyed object gets OnDisable if it was active, but never the OnDestroy message
            // that Unity sends.
            go.destroyed = true;
            roots.Remove(go);
        }

        /// <summary>Marks an object as an asset (a prefab): out of the scene, never awake.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.isAsset = true;
            return go;
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static IEnumerable<T> Active<T>()
        {
            return roots.ToList().Where(r => r.activeInHierarchy).SelectMany(ActiveIn<T>);
        }

        static IEnumerable<T> ActiveIn<T>(GameObject go)
        {
            return go.components.OfType<T>().Concat(go.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => ActiveIn<T>(c.gameObject)));
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (suspend > 0)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        /// <summary>Awake and OnEnable, or OnDisable, when the object's active-in-hierarchy state is no longer was.</summary>
        internal static void Changed(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            if (suspend > 0)
            {
                return;
            }
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy)
                {
                    Wake(b);
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                foreach (var c in coroutines.Where(c => c.owner == b))
                {
                    c.stopped = true;
                }
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // Lifecycle messages are found by name, public or not, on the script or its base scripts.
        static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            try
            {
                // A Start or other message declared as IEnumerator is invoked, but its iterator is
                // dropped, so none of its body runs, where Unity would run it as a coroutine.
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception goes on out of Step or Click and ends that frame, where
                // Unity logs it and carries on with the next script.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
