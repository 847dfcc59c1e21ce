// Stand-in for the Unity engine's own part, which is not in this repository: the scene's objects,
// the frame loop (Start, Update, coroutines, Invoke, delayed Destroy), the life-cycle calls by name,
// and the serializer's empty values. The example and the tests play the host through Frame and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        class Scheduled
        {
            public Object target;
            public string methodName;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Scheduled> invokes = new List<Scheduled>();
        static readonly List<Scheduled> destroys = new List<Scheduled>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frameCount;

        /// <summary>
        /// Runs one frame of the given length: time advances (scaled by Time.timeScale), Start runs
        /// once before a behaviour's first Update, Update runs on active and enabled behaviours, then
        /// due coroutines, Invoke calls and delayed Destroys.
        /// </summary>
        public static void Frame(float seconds = 0.02f)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
            foreach (Behaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "Update", null);
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                {
                    Step(coroutine);
                }
            }
            foreach (Scheduled invoke in Due(invokes))
            {
                if (invoke.target) Call(invoke.target, invoke.methodName, null);
            }
            foreach (Scheduled destroy in Due(destroys))
            {
                DestroyNow(destroy.target);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Empties the scene (each object disabled and destroyed), and resets time, input, PlayerPrefs,
        /// Application's records and the random seed.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                if (!obj.transform.parent) DestroyNow(obj);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Application.loadedLevel = 0;
            Application.openedURL = null;
            Random.InitState(0);
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> behaviours = new List<Behaviour>();
            foreach (GameObject obj in objects.ToArray())
            {
                foreach (Component component in obj.components)
                {
                    if (component is Behaviour behaviour) behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        static List<Scheduled> Due(List<Scheduled> scheduled)
        {
            List<Scheduled> due = scheduled.FindAll(s => Time.time >= s.time);
            scheduled.RemoveAll(due.Contains);
            return due;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject obj in objects)
            {
                if (!obj.activeInHierarchy) continue;
                Component found = obj.components.Find(type.IsInstanceOfType);
                if (found) return found;
            }
            return null;
        }

        /// <summary>
        /// Calls a method by name, private ones too, as the engine calls Awake, Update or a message:
        /// with the value where the method takes one argument, else with none. No such method: nothing.
        /// </summary>
        internal static void Call(Object target, string methodName, object value)
        {
            MethodInfo method = Find(target.GetType(), methodName, 1);
            object[] arguments = { value };
            if (method == null || value == null || !method.GetParameters()[0].ParameterType.IsInstanceOfType(value))
            {
                method = Find(target.GetType(), methodName, 0);
                arguments = null;
            }
            // A missing method is skipped silently here, while Unity's SendMessage, with its
            // default option, logs an error for a message that has no receiver.
            if (method == null) return;
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static MethodInfo Find(Type type, string methodName, int parameterCount)
        {
            string key = type.FullName + "." + methodName + "/" + parameterCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == parameterCount) found = method;
                }
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds that much game time.
        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            // Any other yielded value, such as a nested IEnumerator or a started Coroutine, also
            // waits just one frame here, while Unity resumes only after that inner routine has
            // finished.
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner));
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new Scheduled { target = owner, methodName = methodName, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, owner) && i.methodName == methodName);
        }

        internal static void ScheduleDestroy(Object target, float time)
        {
            destroys.Add(new Scheduled { target = target, time = Time.time + time });
        }

        static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject obj)
            {
                if (obj.activeInHierarchy) obj.SetActive(false);
                if (obj.transform.parent) obj.transform.parent.children.Remove(obj.transform);
                MarkDestroyed(obj);
            }
            else if (target is Component component)
            {
                if (component is Behaviour behaviour)
                {
                    if (behaviour.gameObject.activeInHierarchy) behaviour.Deactivate();
                    else StopCoroutines(behaviour);
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else target.destroyed = true;
        }

        static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Component component in obj.components) component.destroyed = true;
            foreach (Transform child in obj.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// As Unity's serializer does: serialized fields (public or [SerializeField]) of string, array,
        /// List and [Serializable] class types that hold nothing get their empty values.
        /// </summary>
        internal static void SetEmptySerializedFields(object target, int depth)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked [NonSerialized] is still filled here, though Unity's
                    // serializer skips it.
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (!serialized || field.IsInitOnly || field.GetValue(target) != null) continue;
                    object empty = EmptyValue(field.FieldType, depth);
                    if (empty != null) field.SetValue(target, empty);
                }
            }
        }

        static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            bool serializableClass = type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
            if (!serializableClass || depth >= 7 || type.GetConstructor(Type.EmptyTypes) == null) return null;
            object value = Activator.CreateInstance(type);
            SetEmptySerializedFields(value, depth + 1);
            return value;
        }
    }
}
