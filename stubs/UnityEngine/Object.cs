// Stand-in of the Unity engine: objects, the GameObject tree, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _Destroyed;
        [NonSerialized] private string _Name = "";

        public virtual string name { get { return _Name; } set { _Name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._Destroyed;
            bool bNull = (object)b == null || b._Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return exists != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && _Destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position, rotation, null);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _Components = new List<Component>();
        [NonSerialized] internal bool _ActiveSelf = true;
        [NonSerialized] internal bool _InScene;
        [NonSerialized] private Transform _Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, including objects that are not UI. Unity
            // gives those objects a plain Transform.
            _Transform = new RectTransform();
            _Transform._GameObject = this;
            _Components.Add(_Transform);
            _InScene = !Engine.PrefabMode;
            if (_InScene) Engine.Objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _Transform; t != null; t = t._Parent)
                    if (!t._GameObject._ActiveSelf) return false;
                return true;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (_ActiveSelf == value) return;
            _ActiveSelf = value;
            if (value) Engine.AwakeTree(this);
            else Engine.StopCoroutinesOfInactive();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return _Transform;
            Component c = (Component)Activator.CreateInstance(type);
            c._GameObject = this;
            _Components.Add(c);
            if (_InScene) Engine.Components.Add(c);
            if (_InScene && !Engine.Building && activeInHierarchy && c is Behaviour b) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _Components)
                if (c is T t && !c._Destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._Components)
                if (c is T t && !c._Destroyed) found.Add(t);
            foreach (Transform child in go._Transform._Children.ToArray())
                Collect(child._GameObject, includeInactive, found);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects)
            {
                if (go._Destroyed || go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go._Transform;
                int i = path.Length - 2;
                while (i >= 0 && t._Parent != null && t._Parent.name == path[i]) { t = t._Parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t._Parent == null)) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(g => !g._Destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _GameObject;

        public GameObject gameObject { get { return _GameObject; } }
        public Transform transform { get { return _GameObject.transform; } }
        public override string name { get { return _GameObject.name; } set { _GameObject.name = value; } }
        public string tag { get { return _GameObject.tag; } set { _GameObject.tag = value; } }

        public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _Awoken;
        [NonSerialized] internal bool _Started;
        /// <summary>
        /// This is a plain field here, so changing it calls no OnEnable or OnDisable, unlike
        /// Unity's enabled property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // On an inactive object this returns null without any message. Unity also returns null
            // but logs an error.
            if (!gameObject.activeInHierarchy) return null;
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _Parent;
        [NonSerialized] internal List<Transform> _Children = new List<Transform>();
        internal Vector3 _LocalPosition;
        internal Quaternion _LocalRotation = Quaternion.identity;
        internal Vector3 _LocalScale = Vector3.one;

        public Vector3 localPosition { get { return _LocalPosition; } set { _LocalPosition = value; } }
        public Quaternion localRotation { get { return _LocalRotation; } set { _LocalRotation = value; } }
        public Vector3 localScale { get { return _LocalScale; } set { _LocalScale = value; } }

        public Vector3 lossyScale
        {
            get { return _Parent == null ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale); }
        }

        public Vector3 position
        {
            get { return _Parent == null ? _LocalPosition : _Parent.position + _Parent.rotation * Vector3.Scale(_Parent.lossyScale, _LocalPosition); }
            set
            {
                if (_Parent == null) { _LocalPosition = value; return; }
                Vector3 local = Quaternion.Inverse(_Parent.rotation) * (value - _Parent.position);
                Vector3 s = _Parent.lossyScale;
                _LocalPosition = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }

        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Quaternion rotation
        {
            get { return _Parent == null ? _LocalRotation : _Parent.rotation * _LocalRotation; }
            set { _LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return _Parent; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            SetParentQuiet(p, worldPositionStays);
            if (p != null && gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
        }

        internal void SetParentQuiet(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (_Parent != null) _Parent._Children.Remove(this);
            _Parent = p;
            if (p != null) p._Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place in this stub. In Unity, SetSiblingIndex
            // reorders root objects within the scene.
            if (_Parent == null) return;
            _Parent._Children.Remove(this);
            _Parent._Children.Insert(Math.Max(0, Math.Min(index, _Parent._Children.Count)), this);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t._Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public IEnumerator GetEnumerator() { return _Children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// This reads and writes localPosition directly, ignoring the anchors and pivot that Unity
        /// takes into account. Setting it also zeroes localPosition.z through the Vector2
        /// conversion, whereas Unity keeps z.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _Seconds;
        public WaitForSeconds(float seconds) { _Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _Owner;
        internal readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
        internal object _Waiting;
        internal float _WaitUntil;
        internal bool _Done;
        internal int _Frame;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
