// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Find, GetComponent, AddComponent, Instantiate, Destroy and SendMessage as the game's
// scripts use them. Not Unity's code: written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        static int nextId;
        [NonSerialized] readonly int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyObject(Object obj) => Engine.Destroy(obj, 0);
        public static void DestroyObject(Object obj, float t) => Engine.Destroy(obj, t);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, position, rotation);
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelf = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] readonly Transform trans;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            trans = new Transform();
            trans.go = this;
            components.Add(trans);
            Engine.objects.Add(this);
        }

        public Transform transform => trans;
        public GameObject gameObject => this;
        public Rigidbody rigidbody => GetComponent(typeof(Rigidbody)) as Rigidbody;
        public Collider collider => GetComponent(typeof(Collider)) as Collider;
        public Renderer renderer => GetComponent(typeof(Renderer)) as Renderer;
        public Animation animation => GetComponent(typeof(Animation)) as Animation;
        public ParticleEmitter particleEmitter => GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;

        public bool active { get => activeSelf; set => SetActive(value); }
        public bool activeInHierarchy => activeSelf && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Setting false only clears the flag here and runs nothing. Unity calls OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.AwakeHierarchy(this);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c && c.GetType().Name == type);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        /// <summary>
        /// Components on inactive children are included here. Unity's GetComponentsInChildren
        /// without includeInactive skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component =>
            components.OfType<T>().Where(c => c).Concat(trans.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal(type);
            if (!isAsset && activeInHierarchy) Engine.AwakeComponent(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, false, null, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, true, value, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, true, value, options, false);
        public void SendMessageUpwards(string methodName, object value) => Engine.SendMessage(this, methodName, true, value, SendMessageOptions.RequireReceiver, true);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, true, value, options, true);

        /// <summary>Finds an active object by name, or by a path such as "A/B" or "/Root/Child".</summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (fromRoot && go.transform.parent != null) continue;
                var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public Rigidbody rigidbody => go.rigidbody;
        public Collider collider => go.collider;
        public Renderer renderer => go.renderer;
        public Animation animation => go.animation;
        public ParticleEmitter particleEmitter => go.particleEmitter;

        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T GetComponent<T>() where T : Component => go.GetComponent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field, so setting it runs no code at once. In Unity, changing it
        /// calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly double until;
        /// <summary>
        /// The end time is fixed when the object is constructed. In Unity the wait starts when it
        /// is yielded, so one instance can be reused for several waits.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Engine.time + seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int startFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = pos;
                rotation = rot;
                var ps = value == null ? Vector3.one : value.lossyScale;
                ls = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform t) => this == t || (parentT != null && parentT.IsChildOf(t));

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void LookAt(Vector3 point)
        {
            var dir = point - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir);
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void Rotate(Vector3 euler) => lr = lr * Quaternion.Euler(euler);

        public void DetachChildren()
        {
            foreach (var c in children.ToArray()) c.parent = null;
        }
    }
}
