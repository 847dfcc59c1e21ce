// Stand-in for the Unity engine, which is not in this repository: objects, components and their life
// cycle, with only the members the game's scripts call. The engine's own part (frames, messages,
// coroutines, the scene) is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Unity's truth test: false for null and for a destroyed object, which also equals null.
        public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object obj ? this == obj : other == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, where Unity's ToString adds the object's type in parentheses after
        /// it.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0) { Host.ScheduleDestroy(obj, t); }

        public static Object FindObjectOfType(Type type) { return Host.FindObjectOfType(type); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, t => { t.position = position; t.rotation = rotation; });
        }

        // Copies a GameObject (the only kind the game instantiates) with its components (a shallow
        // copy of their fields) and its children, then wakes the copy as a new scene object.
        static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            // Passing a component makes source null and the copy fails here, whereas Unity clones
            // the component's GameObject and returns the matching component of the clone.
            GameObject source = original as GameObject;
            GameObject copy = CopyHierarchy(source, parent);
            copy.name = source.name + "(Clone)";
            if (place != null) place(copy.transform);
            copy.SetActive(source.activeSelf);
            return copy as T;
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                // Reference fields are copied as they are, so a clone's field that pointed into
                // the original hierarchy still points there. Unity's Instantiate redirects such
                // references to the matching objects of the copy.
                Component clone = (Component)component.MemberwiseClone();
                if (clone is Behaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, copy.transform).SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool isActive = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return isActive; } }
        public bool activeInHierarchy { get { return isActive && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Host.SetEmptySerializedFields(component, 0);
            Attach(component);
            if (component is Behaviour behaviour && activeInHierarchy) behaviour.Activate();
            return component;
        }

        // UI components carry a RectTransform, which takes the plain Transform's place.
        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is UIBehaviour && !(transform is RectTransform))
            {
                RectTransform rectTransform = new RectTransform { gameObject = this };
                rectTransform.TakePlaceOf(transform);
                components[components.IndexOf(transform)] = rectTransform;
                transform = rectTransform;
            }
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public void SetActive(bool value)
        {
            if (isActive == value) return;
            bool wasActive = activeInHierarchy;
            isActive = value;
            if (wasActive != activeInHierarchy) ActiveInHierarchyChanged();
        }

        // Awake and OnEnable on activation, OnDisable and stopped coroutines on deactivation, down
        // through the children that are active themselves.
        internal void ActiveInHierarchyChanged()
        {
            bool active = activeInHierarchy;
            foreach (Component component in components.ToArray())
            {
                if (component is Behaviour behaviour)
                {
                    if (active) behaviour.Activate();
                    else behaviour.Deactivate();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.ActiveInHierarchyChanged();
            }
        }

        // Calls methodName, private ones too, on each component that has it: with the value, or with
        // no argument where the method takes none. The host delivers trigger and collision events so.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                Host.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentInChildren without
        /// includeInactive, which skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        // Setting the parent keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                bool wasActive = gameObject.activeInHierarchy;
                if (parentTransform) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value) value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                if (wasActive != gameObject.activeInHierarchy) gameObject.ActiveInHierarchyChanged();
            }
        }

        public Vector3 position
        {
            get { return parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition; }
            set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
            set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction);
        }

        internal void TakePlaceOf(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            parentTransform = old.parentTransform;
            if (parentTransform) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform child in children) child.parentTransform = this;
        }
    }

    public class RectTransform : Transform
    {
        // No layout here: the anchored position is the local position in the parent's plane.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy && !destroyed; } }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Call(this, "Awake", null);
            }
            if (isEnabled) Host.Call(this, "OnEnable", null);
        }

        internal void Deactivate()
        {
            if (isEnabled) Host.Call(this, "OnDisable", null);
            Host.StopCoroutines(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Writes to standard output, whereas Unity's print sends the message to the engine's log
        /// as Debug.Log does.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Host.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
