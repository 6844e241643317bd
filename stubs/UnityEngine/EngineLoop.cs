// Stand-in for the Unity player loop. The host drives it: Step(dt) plays one frame, Run(seconds)
// plays many, Reset() starts over with no scene. Build(builder) makes objects as a loaded scene
// holds them: their Awake and OnEnable come after the builder has set their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_ResumeAt;
        internal bool m_Done;
    }

    public static class EngineLoop
    {
        class Pending
        {
            public MonoBehaviour owner;
            public Object target;
            public string method;
            public double due;
        }

        static List<GameObject> s_Objects = new List<GameObject>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Pending> s_Invokes = new List<Pending>();
        static List<Pending> s_Destroys = new List<Pending>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        static int s_Building;
        static double s_Time;
        // Host side: every exception that a script message threw, printed and passed over.
        public static List<Exception> errors = new List<Exception>();

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static GameObject[] Objects()
        {
            return s_Objects.ToArray();
        }

        // Host side: marks an object as an asset (a prefab) that is not in the scene.
        public static GameObject Prefab(GameObject go)
        {
            go.m_IsAsset = true;
            return go;
        }

        public static void Build(Action builder)
        {
            int first = s_Objects.Count;
            s_Building++;
            try
            {
                builder();
            }
            finally
            {
                s_Building--;
            }
            List<GameObject> made = s_Objects.GetRange(first, s_Objects.Count - first);
            foreach (GameObject go in made)
            {
                Transform parent = go.transform.parent;
                if ((ReferenceEquals(parent, null) || !made.Contains(parent.gameObject)) && go.activeInHierarchy)
                {
                    ActivationChanged(go, true);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (s_Building > 0)
            {
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (s_Building > 0)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (active)
                {
                    Wake(c);
                }
                else if (c is Behaviour b && b.enabled && c.m_Awoken)
                {
                    Send(c, "OnDisable");
                    StopCoroutines(c);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_Active)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (!s_Methods.TryGetValue((type, name, args), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == name && m.GetParameters().Length == args)
                        {
                            found = m;
                        }
                    }
                }
                s_Methods[(type, name, args)] = found;
            }
            return found;
        }

        // Calls a script message; an exception is printed and the loop goes on, as in Unity.
        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.m_Destroyed)
            {
                return;
            }
            MethodInfo m = Method(c.GetType(), message, arg == null ? 0 : 1);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            Advance(c);
            if (!c.m_Done)
            {
                s_Coroutines.Add(c);
            }
            return c;
        }

        internal static void StopCoroutines(Component owner)
        {
            s_Coroutines.ForEach(r => r.m_Done |= r.m_Owner == owner);
        }

        static void Advance(Coroutine c)
        {
            try
            {
                while (c.m_Stack.Count > 0)
                {
                    IEnumerator top = c.m_Stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.m_Stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        c.m_Stack.Push(nested);
                        continue;
                    }
                    c.m_Wait = top.Current;
                    if (c.m_Wait is WaitForSeconds w)
                    {
                        c.m_ResumeAt = s_Time + w.m_Seconds;
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.m_Done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case WaitForSeconds w:
                    return s_Time >= c.m_ResumeAt - 1e-4;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.m_Done;
                default:
                    return true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new Pending { owner = owner, method = method, due = s_Time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(p => p.owner == owner && p.method == method);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            s_Destroys.Add(new Pending { target = obj, due = s_Time + t });
        }

        /// <summary>
        /// No OnDestroy message is ever sent here, neither for a destroyed object or component nor
        /// by Clear on a scene load, unlike Unity, which sends it to each awoken script being
        /// destroyed.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    ActivationChanged(go, false);
                }
                if (!ReferenceEquals(go.transform.m_Parent, null))
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                }
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b && b.enabled && c.m_Awoken && c.gameObject.activeInHierarchy)
                {
                    Send(c, "OnDisable");
                }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            go.m_Components.ForEach(c => c.m_Destroyed = true);
            go.transform.m_Children.ForEach(t => MarkDestroyed(t.gameObject));
        }

        // Instantiate: a deep copy whose references inside the copy point at the copied objects.
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            s_Building++;
            GameObject copy = CloneTree(source, null, map);
            s_Building--;
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); o is Component && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) is Object v && map.TryGetValue(v, out Object mapped))
                        {
                            f.SetValue(o, mapped);
                        }
                    }
                }
            }
            if (copy.activeInHierarchy)
            {
                ActivationChanged(copy, true);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.m_Active = source.m_Active;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components.GetRange(1, source.m_Components.Count - 1))
            {
                // MemberwiseClone copies every field, private ones included, and leaves lists and
                // arrays shared with the original. Unity's Instantiate instead copies only
                // serialized fields and gives the copy its own lists and arrays.
                Component copy = (Component)c.CloneShallow();
                copy.m_GameObject = go;
                copy.m_Awoken = false;
                copy.m_Started = false;
                copy.OnCloned();
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Drops every object of the scene, for a scene load; as in Unity, active ones get OnDisable.
        internal static void Clear()
        {
            foreach (GameObject go in Objects())
            {
                if (ReferenceEquals(go.transform.m_Parent, null) && go.activeInHierarchy)
                {
                    ActivationChanged(go, false);
                }
            }
            foreach (GameObject go in Objects())
            {
                MarkDestroyed(go);
            }
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Touching.Clear();
        }

        public static void Reset()
        {
            Clear();
            s_Loads.Clear();
            s_Time = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Random.s_Random = new System.Random(0);
            Input.s_Released.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear();
            PlayerPrefs.DeleteAll();
            Application.openedURLs.Clear();
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AudioListener.volume = 1f;
            RenderSettings.skybox = null;
            RenderSettings.ambientMode = Rendering.AmbientMode.Skybox;
            Gizmos.drawn.Clear();
            SceneManager.s_Builders.Clear();
            SceneManager.s_Active = "";
            errors.Clear();
        }

        static void Each<T>(Action<T> action) where T : Behaviour
        {
            foreach (GameObject go in Objects())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is T b && b.enabled && b.m_Awoken && !b.m_Destroyed && go.activeInHierarchy)
                    {
                        action(b);
                    }
                }
            }
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / dt); i > 0; i--)
            {
                Step(dt);
            }
        }

        public static void Step(float dt = 0.02f)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            s_Time += Time.deltaTime;
            Time.time = (float)s_Time;

            Each<MonoBehaviour>(b =>
            {
                if (!b.m_Started)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            });
            foreach (GameObject go in Objects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && go.activeInHierarchy)
                {
                    // Rigidbodies move here only by velocity times Time.deltaTime, once per Step,
                    // unlike Unity, whose physics steps at fixedDeltaTime.
                    go.transform.position += body.velocity * Time.deltaTime;
                }
            }
            // FixedUpdate runs exactly once per Step, with Time.deltaTime left at the frame's
            // value. Unity instead may run it zero or several times a frame and sets
            // Time.deltaTime to fixedDeltaTime while it runs.
            Each<MonoBehaviour>(b => Send(b, "FixedUpdate"));
            Triggers();
            Each<MonoBehaviour>(b => Send(b, "Update"));

            List<Pending> due = s_Invokes.FindAll(p => p.due <= s_Time + 1e-4);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Pending p in due)
            {
                if (s_Invokes.Remove(p) && !p.owner.m_Destroyed)
                {
                    MethodInfo m = Method(p.owner.GetType(), p.method, 0);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
                        continue;
                    }
                    Send(p.owner, p.method);
                }
            }

            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && !c.m_Owner.m_Destroyed && c.m_Owner.gameObject.activeInHierarchy && Ready(c))
                {
                    Advance(c);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);

            Each<Animator>(a => a.Tick(Time.deltaTime));
            Each<NavMeshAgent>(a => a.Tick(Time.deltaTime));
            Each<MonoBehaviour>(b => Send(b, "LateUpdate"));

            foreach (Pending p in s_Destroys.FindAll(p => p.due <= s_Time + 1e-4))
            {
                s_Destroys.Remove(p);
                DestroyNow(p.target);
            }

            foreach (AsyncOperation op in s_Loads.ToArray())
            {
                if (op.progress >= 0.9f - 1e-4f)
                {
                    s_Loads.Clear();
                    SceneManager.Load(op.m_Scene);
                    op.progress = 1f;
                    op.isDone = true;
                    break;
                }
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
            }
        }

        // OnTriggerEnter, OnTriggerStay and OnTriggerExit go to the scripts of both objects where
        // a trigger overlaps another collider.
        static void Triggers()
        {
            List<Collider> live = new List<Collider>(Physics.Colliders(-1));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Any pair where one collider is a trigger gets trigger messages, unlike
                    // Unity, which also needs a Rigidbody on at least one of the two objects.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                bool stay = s_Touching.Contains((a, b)) || s_Touching.Contains((b, a));
                TriggerMessage(stay ? "OnTriggerStay" : "OnTriggerEnter", a, b);
            }
            foreach ((Collider a, Collider b) in s_Touching)
            {
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && a.Live() && b.Live())
                {
                    TriggerMessage("OnTriggerExit", a, b);
                }
            }
            s_Touching = now;
        }

        static void TriggerMessage(string message, Collider a, Collider b)
        {
            foreach (Component c in a.gameObject.m_Components.ToArray())
            {
                Send(c, message, b);
            }
            foreach (Component c in b.gameObject.m_Components.ToArray())
            {
                Send(c, message, a);
            }
        }

        // Host side: the editor drawing the scene view.
        public static void DrawGizmos()
        {
            Each<MonoBehaviour>(b => Send(b, "OnDrawGizmos"));
        }
    }
}
