// Stand-in for Unity's player loop, for the host that plays the scripts here: it steps frames
// (Start, FixedUpdate, the physics step, Update, Invoke and coroutines, LateUpdate, OnGUI, then the
// pending destroys), keeps the scene's objects and sends messages by name as Unity matches them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame in this stub is one fixed step: one FixedUpdate and one physics step of
        /// FrameTime times timeScale, then one Update, so the two always run equally often. Unity
        /// runs FixedUpdate zero or more times per frame to keep pace with real time, and its frame
        /// time varies.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time;
        internal static int frame;
        static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

        /// <summary>Empties the scene and puts time, input, GUI, assets and the log back to their start.</summary>
        public static void Reset()
        {
            objects.Clear(); Physics.contacts.Clear(); pendingDestroys.Clear(); coroutines.Clear(); invokes.Clear();
            time = 0; frame = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
            Input.ResetInputAxes(); GUI.drawn.Clear(); GUI.color = Color.white; GUI.depth = 0; Resources.assets.Clear(); Debug.log.Clear();
            Application.loadedLevelName = null; Screen.lockCursor = false; AudioListener.pause = false;
        }

        /// <summary>All objects of the scene, in the order they were made.</summary>
        public static GameObject[] SceneObjects => objects.Where(o => o).ToArray();

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Steps frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (time < end) Frame();
        }

        static void Frame()
        {
            frame++;
            foreach (var mb in Behaviours(false))
                if (!mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            Broadcast("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            GUI.BeginPass();
            Broadcast("OnGUI");
            foreach (var d in pendingDestroys.ToArray())
                if (d.at <= time + 1e-6) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool startedOnly)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb && mb.enabled && (!startedOnly || mb.started)) yield return mb;
            }
        }

        static void Broadcast(string method)
        {
            foreach (var mb in Behaviours(true)) Call(mb, method);
        }

        /// <summary>Methods of that name, most derived declaration first, public or not.</summary>
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return methodCache[(type, name)] = list.ToArray();
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Calls the method of that name taking no argument, if the behaviour has one.</summary>
        internal static object Call(MonoBehaviour mb, string method)
        {
            var m = Methods(mb.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(m, mb, null);
        }

        internal static void SendMessage(GameObject go, string method, bool hasValue, object value, SendMessageOptions options, bool upwards)
        {
            int receivers = 0;
            for (var t = go.transform; t != null; t = upwards ? t.parent : null)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb) continue;
                    var ms = Methods(mb.GetType(), method);
                    var m = hasValue ? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Fits(x.GetParameters()[0].ParameterType, value)) : null;
                    m = m ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                    if (m == null) continue;
                    receivers++;
                    Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static bool Fits(Type type, object value) => value == null ? !type.IsValueType : type.IsInstanceOfType(value);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.startFrame = frame;
            try
            {
                if (c.routine.MoveNext())
                {
                    c.wait = c.routine.Current;
                    if (c.wait is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested);
                }
                else c.done = true;
            }
            catch (Exception e) { Debug.LogException(e); c.done = true; }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                // In this stub a coroutine ends only when its owner is destroyed or becomes an
                // asset, so it keeps running while its object is inactive. Unity also stops all
                // coroutines on a GameObject when that object is deactivated.
                if (!c.done && (!c.owner || c.owner.gameObject.isAsset)) c.done = true;
                if (c.done) { coroutines.Remove(c); continue; }
                bool ready = c.wait is WaitForSeconds w ? time >= w.until - 1e-6
                    : c.wait is Coroutine other ? other.done
                    : c.startFrame < frame;
                if (ready) Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!inv.owner || inv.owner.gameObject.isAsset) { invokes.Remove(inv); continue; }
                if (time < inv.due - 1e-6 || !inv.owner.gameObject.activeInHierarchy) continue;
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.due += Math.Max(inv.rate, FrameTime);
                if (Methods(inv.owner.GetType(), inv.method).Length == 0)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, inv.method);
            }
        }

        internal static void AwakeComponent(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Main");
                Call(mb, "Awake");
            }
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) AwakeComponent(c);
            foreach (Transform child in go.transform) AwakeHierarchy(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroys.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            // This stub clones only a GameObject or a component. Any other Object fails this cast
            // with an InvalidCastException, whereas Unity's Instantiate also copies other Objects,
            // such as materials or ScriptableObjects.
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            AwakeHierarchy(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (var c in source.components)
                if (!(c is Transform) && c) map[c] = go.AddComponentInternal(c.GetType());
            foreach (var child in source.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what Unity serializes (public fields, the stand-in's own state); references into
        /// the copied hierarchy point at the copies.</summary>
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            var stub = typeof(Object).Assembly;
            for (var t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && t.Assembly != stub && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy[i] != null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
                return copy;
            }
            // Only Object references and Object arrays are remapped. Any other array, List or
            // serializable class object passes through as the same instance, so the clone and its
            // source share it. Unity gives the clone its own serialized copy.
            return value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime = Engine.FrameTime;
        public static float time => (float)Engine.time;
        public static float fixedTime => (float)Engine.time;
    }

    public static class Debug
    {
        /// <summary>Every line logged, errors prefixed with "Error: ".</summary>
        public static readonly List<string> log = new List<string>();
        public static bool echo = true;
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Error: " + e);
        static void Write(string line)
        {
            log.Add(line);
            if (echo) Console.WriteLine(line);
        }
    }

    /// <summary>A scripted input device: the host sets each named button or axis.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>Host: sets a button (0 or 1) or axis value; a change from 0 or to 0 is a press or release.</summary>
        public static void Set(string name, float value)
        {
            float old = GetAxisRaw(name);
            if (old == 0 && value != 0) down.Add(name);
            if (old != 0 && value == 0) up.Add(name);
            values[name] = value;
        }

        /// <summary>
        /// In this stub GetAxis returns the set value at once, and an unknown name reads as 0 or
        /// false. Unity's GetAxis eases keyboard and joystick axes by their sensitivity and
        /// gravity, and Unity throws an ArgumentException for an axis or button that is not set up.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static float GetAxisRaw(string name) => values.TryGetValue(name, out var v) ? v : 0;
        public static bool GetButton(string name) => GetAxisRaw(name) != 0;
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static void ResetInputAxes() { values.Clear(); down.Clear(); up.Clear(); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host: registers an asset under a name; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void Register(string name, Object asset)
        {
            if (asset is GameObject go) MakeAsset(go);
            assets[name] = asset;
        }

        static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform) MakeAsset(child.gameObject);
        }

        public static Object Load(string name) => assets.TryGetValue(name, out var a) ? a : null;
    }

    public static class Application
    {
        /// <summary>The last level asked for with LoadLevel.</summary>
        public static string loadedLevelName;
        /// <summary>
        /// In this stub LoadLevel only records the name and logs it, leaving the scene as it is.
        /// Unity loads the level and destroys the current scene's objects that are not marked to be
        /// kept.
        /// </summary>
        public static void LoadLevel(string name) { loadedLevelName = name; Debug.Log("LoadLevel " + name); }
        public static float GetStreamProgressForLevel(string name) => 1;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        public static bool lockCursor;
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
