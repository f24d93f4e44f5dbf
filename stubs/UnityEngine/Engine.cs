// Stand-in of the Unity engine (not Unity itself): the host's side. It keeps the scene, runs the
// frames (lifecycle, physics step, Invokes, coroutines), loads the scenes the host registered and
// counts the exceptions that scripts throw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static string requestedScene;
        private static bool building;

        /// <summary>
        /// How many exceptions scripts have thrown; each is written to standard error.
        /// </summary>
        public static int Exceptions { get; private set; }

        /// <summary>
        /// The name of the scene that was loaded last.
        /// </summary>
        public static string LoadedScene { get; private set; }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Takes an object and its children out of the scene: it is never found or updated, only cloned.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            scene.Remove(go);
            return go;
        }

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            released.Add(key);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            keysDown = new HashSet<KeyCode>(pressed);
            keysUp = new HashSet<KeyCode>(released);
            pressed.Clear();
            released.Clear();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Real time moves on by a fixed 0.02 seconds per frame, unlike Unity, which reads the
            // real clock.
            Time.realtimeSinceStartup += FrameTime;

            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once in each frame where time moves, unlike Unity,
                // which runs it as many times as its fixed 0.02-second steps fit into the scaled
                // frame time. With a timeScale of 0.5, for example, Unity would call it only every
                // other frame.
                CallAll("FixedUpdate");
                foreach (GameObject go in scene.ToArray())
                {
                    Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                    if (body != null && go.activeInHierarchy && body.bodyType == RigidbodyType2D.Dynamic)
                    {
                        // The step only moves a Dynamic body by its velocity times deltaTime.
                        // Unity would also apply gravity, drag and collisions, which this stub
                        // never does.
                        go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                    }
                }
            }
            CallAll("Update");
            RunInvokes();
            RunCoroutines();
            CallAll("LateUpdate");
            EndFrame();
        }

        /// <summary>
        /// Clears the scene, the timers, the input, the time and the saved prefs, for tests.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
            {
                DestroyNow(go);
            }
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            pressed.Clear();
            released.Clear();
            keysDown.Clear();
            keysUp.Clear();
            requestedScene = null;
            LoadedScene = null;
            Exceptions = 0;
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.realtimeSinceStartup = 0f;
            PlayerPrefs.DeleteAll();
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static GameObject FindActive(Predicate<GameObject> match)
        {
            return scene.Find(go => go.activeInHierarchy && !go.destroyed && match(go));
        }

        internal static void RequestScene(string name)
        {
            requestedScene = name;
        }

        /// <summary>
        /// Wakes the behaviours of an active object and its children that have not woken yet.
        /// </summary>
        internal static void Awake(GameObject go)
        {
            if (building || go.isPrefab || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken)
                {
                    mb.awoken = true;
                    // Only Awake is called here. Unity calls OnEnable right after each Awake of an
                    // enabled script, and this stub never calls OnEnable.
                    Call(mb, "Awake", null, false);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Awake(child.gameObject);
            }
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            bool wasBuilding = building;
            building = true;
            GameObject copy = CloneTree(source, parent);
            copy.name = source.name + "(Clone)";
            building = wasBuilding;
            Awake(copy);
            return original is GameObject ? copy as T : copy.GetComponent<T>();
        }

        private static GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            if (source.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    copy.components.Add(c.CloneFor(copy));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform);
            }
            return copy;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            go.destroyed = true;
            go.components.ForEach(component => component.destroyed = true);
            go.transform.parent?.children.Remove(go.transform);
            // Unity calls OnDisable and OnDestroy on the scripts of an active object it destroys,
            // but this stub only marks them destroyed.
            scene.Remove(go);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && i.method == method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            // Unity refuses to start a coroutine on an inactive object and logs an error. This
            // stub steps it once at once, whatever state the owner is in, and RunCoroutines ends
            // it on the next frame if the owner isn't alive.
            Step(coroutine);
            if (!coroutine.done)
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        /// <summary>
        /// Calls a method by name, private ones too, writing and counting what it throws.
        /// With a value it calls the one-parameter form, else the form without parameters.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name, object value, bool withValue)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + name + (withValue ? "(value)" : "()");
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = FindMethod(type, name, withValue ? 1 : 0) ?? FindMethod(type, name, 0);
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            object[] args = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                Type parameter = parameters[0].ParameterType;
                args = new[] { value is IConvertible && !parameter.IsInstanceOfType(value) ? Convert.ChangeType(value, parameter) : value };
            }
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        /// <summary>
        /// The method of that name and parameter count, private ones and base classes' too.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static void Log(Exception e)
        {
            Exceptions++;
            Console.Error.WriteLine(e);
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.isPrefab;
        }

        private static void CallAll(string name)
        {
            foreach (GameObject go in scene.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.enabled && Alive(mb))
                    {
                        if (!mb.started)
                        {
                            mb.started = true;
                            Call(mb, "Start", null, false);
                        }
                        if (mb.enabled && Alive(mb))
                        {
                            Call(mb, name, null, false);
                        }
                    }
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToArray())
            {
                while (invokes.Contains(invocation) && invocation.due <= Time.time)
                {
                    if (invocation.repeat > 0)
                    {
                        invocation.due += invocation.repeat;
                    }
                    else
                    {
                        invokes.Remove(invocation);
                    }
                    if (invocation.owner.destroyed)
                    {
                        invokes.Remove(invocation);
                    }
                    else if (Alive(invocation.owner))
                    {
                        Call(invocation.owner, invocation.method, null, false);
                    }
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!Alive(coroutine.owner))
                {
                    coroutine.done = true;
                }
                else if (coroutine.Ready())
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    coroutine.Wait(coroutine.routine.Current);
                }
                else
                {
                    // A coroutine waiting on this one goes on in the same frame, as in Unity.
                    coroutine.done = true;
                    if (coroutine.waiter != null && !coroutine.waiter.done)
                    {
                        Step(coroutine.waiter);
                    }
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Log(e);
            }
        }

        /// <summary>
        /// Due destroys, then a requested scene: every object not kept on load goes, and the
        /// registered content is built and woken. A load requested while loading waits for the next frame.
        /// </summary>
        private static void EndFrame()
        {
            foreach (KeyValuePair<Object, float> pair in destroys.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    destroys.Remove(pair);
                    if (!pair.Key.destroyed)
                    {
                        DestroyNow(pair.Key);
                    }
                }
            }
            if (requestedScene == null)
            {
                return;
            }
            LoadedScene = requestedScene;
            requestedScene = null;
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.transform.root.gameObject.keepOnLoad && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            if (scenes.TryGetValue(LoadedScene, out Action build))
            {
                building = true;
                build();
                building = false;
                foreach (GameObject go in scene.ToArray())
                {
                    Awake(go);
                }
            }
        }
    }
}
