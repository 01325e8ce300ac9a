// Stand-in for the Unity engine (not Unity's code): the player loop. It keeps every object, sends
// the messages by name, runs invokes, coroutines, destructions and scene loads on simulated time,
// and gives the host program (the start) its side: scenes, prefabs, gamepad inputs, frames and
// the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        public const float DeltaTime = 0.02f;

        // Where everything the game shows goes: Debug.Log, Text changes, scene loads, dumps.
        public static Action<string> Output = Console.WriteLine;

        internal static float time;
        internal static long frame;
        static long nextOrder;
        static int holdAwake;
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Object> toDestroy = new List<Object>();
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int sceneToLoad = -1;
        static List<(MonoBehaviour owner, string method, float due, long order)> invokes = new List<(MonoBehaviour, string, float, long)>();
        static List<Coroutine> routines = new List<Coroutine>();
        internal static Dictionary<string, float> inputs = new Dictionary<string, float>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static float Time => time;

        public static void Print(string text) => Output($"[{time,7:0.00}] {text}");

        // --- the host's side ---

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void LoadFirstScene() => Load(0);

        // A template object, kept out of every scene: it gets no messages and no scene load
        // destroys it. Instantiate makes live copies of it.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static void SetInput(string name, float value) => inputs[name] = value;

        public static void Frame()
        {
            frame++;
            time = (float)Math.Round(frame * (double)DeltaTime, 4);
            StartPending();
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            RunInvokes();
            RunRoutines();
            Broadcast("LateUpdate");
            FlushDestroy();
            // Awakes only once in Host.Frame, but also FixedUpdate: FixedUpdate runs exactly once
            // per frame and time moves in fixed 0.02 steps, unlike Unity, where the number of
            // FixedUpdate calls in a frame varies with the real frame time.
            if (sceneToLoad >= 0) Load(sceneToLoad);
        }

        // Every active object, with its position and what its UI parts show.
        public static string Screen()
        {
            StringBuilder s = new StringBuilder("Screen:");
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
                Describe(go.transform, 1, s);
            return s.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder s)
        {
            if (!t.gameObject.isActive) return;
            Vector3 p = t.position;
            s.Append('\n').Append(' ', depth * 2).Append($"{t.name} ({p.x:0.00}, {p.y:0.00})");
            if (t.GetComponent<UI.Text>() is UI.Text text) s.Append($" text \"{text.text.Replace("\n", "\\n")}\"");
            if (t.GetComponent<UI.Image>() is UI.Image image) s.Append($" fill {image.fillAmount:0.00}");
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group) s.Append($" alpha {group.alpha:0.00}");
            if (t.GetComponent<UI.Slider>() is UI.Slider slider) s.Append($" slider {slider.value:0.00}");
            foreach (Transform child in t.children.ToList()) Describe(child, depth + 1, s);
        }

        // Destroys everything (as quitting does) and starts time, input and random numbers anew.
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) toDestroy.Add(go);
            FlushDestroy();
            objects.Clear();
            components.Clear();
            scenes.Clear();
            invokes.Clear();
            routines.Clear();
            inputs.Clear();
            Physics2D.contacts.Clear();
            sceneToLoad = -1;
            time = 0;
            frame = 0;
            Random.Reseed();
        }

        // --- the engine's side ---

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.IsPrefab);

        internal static void Register(Object o)
        {
            o.order = nextOrder++;
            if (o is GameObject go) objects.Add(go);
            else components.Add((Component)o);
        }

        internal static bool CanAwake(GameObject go) => holdAwake == 0 && !go.IsPrefab && go.activeInHierarchy;

        internal static void Awake(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour)) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!CanAwake(go)) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void HoldAwake(bool hold) => holdAwake += hold ? 1 : -1;

        static bool Runs(Component c) => c is MonoBehaviour b && !b.destroyed && b.isEnabled && !b.owner.IsPrefab && b.owner.activeInHierarchy;

        static void StartPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in components.ToList())
                    if (!c.started && c.awoken && Runs(c))
                    {
                        c.started = true;
                        any = true;
                        Send(c, "Start");
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToList())
                if (c.started && Runs(c)) Send(c, message);
        }

        // Calls a message by name, private ones included; an exception is printed and the frame
        // goes on, as Unity's console shows it.
        internal static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message, args.Length), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[(type, message, args.Length)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                string place = inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
                Print($"{inner.GetType().Name}: {inner.Message}\n  {place}");
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add((owner, method, time + delay, nextOrder++));

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.due <= time + 1e-4f).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
            invokes.RemoveAll(i => due.Contains(i));
            foreach (var i in due)
                if (!i.owner.destroyed) Send(i.owner, i.method);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, string prefix)
        {
            // The match is on the iterator's compiler-given type name, so this also stops
            // coroutines started from an IEnumerator, unlike Unity, whose StopCoroutine with a
            // string stops only coroutines that were started by name.
            foreach (Coroutine c in routines)
                if (c.owner == owner && c.routine.GetType().Name.StartsWith(prefix)) c.stopped = true;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            try
            {
                // The value a coroutine yields is never read, so every yield, a WaitForSeconds or
                // another coroutine included, resumes it on the next frame, unlike Unity, which
                // waits for the time to pass or the other coroutine to end.
                if (!c.routine.MoveNext()) c.stopped = true;
            }
            catch (Exception e)
            {
                c.stopped = true;
                Print($"{e.GetType().Name}: {e.Message}");
            }
        }

        static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToList())
                if (!c.stopped && c.steppedFrame != frame && !c.owner.destroyed && c.owner.owner.activeInHierarchy) Step(c);
            routines.RemoveAll(c => c.stopped || c.owner.destroyed || !c.owner.owner.activeInHierarchy);
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    go.transform.parentTransform?.children.Remove(go.transform);
                    DestroyTree(go);
                }
                else if (o is Component c)
                {
                    Kill(c);
                    c.owner.components.Remove(c);
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Kill(c);
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
        }

        static void Kill(Component c)
        {
            // Only OnDestroy is sent here, while Unity first sends OnDisable to an enabled
            // behaviour on an active object.
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        internal static void LoadScene(int index) => sceneToLoad = index;
        internal static void LoadScene(string name) => sceneToLoad = scenes.FindIndex(s => s.name == name);

        // Every root object not kept by DontDestroyOnLoad goes, then the scene is built and woken.
        static void Load(int index)
        {
            sceneToLoad = -1;
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep).ToList()) toDestroy.Add(go);
            FlushDestroy();
            HoldAwake(true);
            try { scenes[index].build(); }
            finally { HoldAwake(false); }
            foreach (GameObject go in Live().Where(g => g.transform.parent == null).ToList()) AwakeTree(go);
            Print($"Scene loaded: {scenes[index].name} ({index})");
        }
    }

    // The serializer's part: defaults for fields left null, and the copy that Instantiate makes.
    static class Serializer
    {
        static bool IsSerialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsStatic && !f.IsLiteral && !f.IsInitOnly
            && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>));

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        // The fields that a copy carries: a script's serialized ones, and all of an engine part's.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsEngine(t) ? t != typeof(Transform) : IsSerialized(f)) yield return f;
        }

        internal static void FillDefaults(object o)
        {
            if (IsEngine(o.GetType())) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(o, Activator.CreateInstance(t));
            }
        }

        internal static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (v is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            return v;
        }
    }

    static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<(Component from, Component to)> copies = new List<(Component, Component)>();
            Host.HoldAwake(true);
            GameObject root;
            try
            {
                root = Build(source, map, copies);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                place?.Invoke(root.transform);
                foreach (var (from, copy) in copies)
                    foreach (FieldInfo f in Serializer.Fields(copy.GetType()))
                        f.SetValue(copy, Serializer.Remap(f.GetValue(from), map));
            }
            finally { Host.HoldAwake(false); }
            Host.AwakeTree(root);
            return (T)map[original];
        }

        static GameObject Build(GameObject source, Dictionary<object, object> map, List<(Component, Component)> copies)
        {
            Transform st = source.transform;
            GameObject go = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.isActive = source.isActive;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            if (st is RectTransform rect) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            map[source] = go;
            map[st] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = copy;
                copies.Add((c, copy));
            }
            foreach (Transform child in st.children)
                Build(child.gameObject, map, copies).transform.SetParent(go.transform, false);
            return go;
        }
    }
}
