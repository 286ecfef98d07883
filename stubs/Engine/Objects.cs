// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, with Unity's null semantics for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        /// <summary>
        /// Unlike Unity's Object, this one has no Destroy method to set the flag.
        /// </summary>
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Returns the bare name, unlike Unity, which appends the object's type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Copies a GameObject with its whole hierarchy (see Player.Clone).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: passing a component fails the cast with an
            // InvalidCastException, while Unity clones the component's GameObject and returns the
            // copied component.
            return (T)(Object)Player.Clone((GameObject)(Object)original);
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool wasActive;
        public string tag = "Untagged";

        public Transform transform { get; internal set; }

        /// <summary>A RectTransform among the types replaces the plain Transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Player.Register(this);
            foreach (var t in types.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        internal GameObject() { }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get { return selfActive && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Player.Refresh(this);
        }

        /// <summary>
        /// Compares the strings only, unlike Unity, which reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string other) { return tag == other; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && Player.loaded && activeInHierarchy) Player.Wake(mb);
            return c;
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>With an argument for messages that take one (the contact messages).</summary>
        internal void SendMessage(string methodName, object argument)
        {
            // A message that no script handles is silently dropped, unlike Unity, whose default
            // options report an error for a message with no receiver.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Player.Call(mb, methodName, argument);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string other) { return go.tag == other; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }

        /// <summary>Gives a fresh copy its own mutable state; src is the original.</summary>
        internal virtual void OnCloned(Component src) { }

        /// <summary>Engine-driven components (animators, particles) advance here once a frame.</summary>
        internal virtual void Tick(float deltaTime) { }

        internal virtual void OnActivation(bool active) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }

        internal virtual void EnabledChanged() { }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void EnabledChanged()
        {
            if (awoken && go.activeInHierarchy) Player.Call(this, enabled ? "OnEnable" : "OnDisable");
        }

        internal override void OnCloned(Component src) { awoken = started = false; }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Player.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method"); return null; }
            var ps = m.GetParameters();
            var args = ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            if (!go.activeInHierarchy) return Player.StartRoutine(this, null, methodName);
            return Player.StartRoutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartRoutine(this, routine, null); }

        public void StopCoroutine(string methodName) { Player.StopRoutines(this, methodName); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Player.CancelInvokes(this, methodName); }
    }

    /// <summary>Positions add up along the parents; rotation and scale stay local to each object.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // The parents' rotation and scale never act on the child's offset here, unlike Unity,
            // where they do.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays) position = world;
            Player.Refresh(gameObject);
        }

        public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles); }

        public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override void OnCloned(Component src) { children = new List<Transform>(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field with no link to position, unlike Unity, where setting it moves the
        /// RectTransform.
        /// </summary>
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
