// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and coroutines). It keeps the state that the scripts set and read and sends
// them Unity's messages; EngineHost runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, position, rotation);
        }

        static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Copy();
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            // The copy is always activated here; in Unity, a clone of an inactive object stays
            // inactive.
            copy.SetActive(true);
            if (original is GameObject)
            {
                return copy as T;
            }
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineHost.pendingDestroys.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component).gameObject;
            gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in EngineHost.objects)
            {
                if (gameObject.activeSelf && !gameObject.destroyed)
                {
                    T found = gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        internal Object CloneMembers()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineHost.objects.Add(this);
        }

        GameObject(GameObject original)
        {
            name = original.name + "(Clone)";
            tag = original.tag;
            layer = original.layer;
            active = false;
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (active && component is MonoBehaviour behaviour)
            {
                behaviour.Activate();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            active = value;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (value)
                {
                    behaviour.Activate();
                }
                else if (behaviour.enabled)
                {
                    behaviour.Send("OnDisable");
                }
            }
            if (!value)
            {
                EngineHost.coroutines.RemoveAll(c => c.owner.gameObject == this);
            }
        }

        public static GameObject Find(string name)
        {
            return EngineHost.objects.Find(o => o.active && !o.destroyed && o.name == name);
        }

        // An inactive object gets no message.
        public void SendMessage(string methodName, object value)
        {
            if (!active)
            {
                return;
            }
            // No error is logged when no script has the method, though Unity's default
            // RequireReceiver option logs one.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Send(methodName, value);
            }
        }

        internal List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        // Copies this object and its components with their field values; references to this object or
        // its components point to the copy's.
        internal GameObject Copy()
        {
            GameObject copy = new GameObject(this);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[this] = copy;
            foreach (Component component in components)
            {
                // This is a shallow copy of every field, private and non-serialized ones too, and
                // reference fields other than those remapped below stay shared with the original,
                // such as lists. Unity's Instantiate copies only serialized fields, by value.
                Component clone = (Component)component.CloneMembers();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            copy.transform = (Transform)map[transform];
            foreach (Component clone in copy.components)
            {
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(clone);
                        if (value != null && map.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                        else if (value is Object[] array && Array.Exists(array, e => e != null && map.ContainsKey(e)))
                        {
                            Object[] remapped = (Object[])array.Clone();
                            for (int i = 0; i < remapped.Length; i++)
                            {
                                if (remapped[i] != null && map.TryGetValue(remapped[i], out object element))
                                {
                                    remapped[i] = (Object)element;
                                }
                            }
                            field.SetValue(clone, remapped);
                        }
                    }
                }
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// There is no parent or child hierarchy here, so position, rotation and scale are the only
    /// ones kept; Unity's Transform also has local values relative to a parent.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position = Vector3.zero;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeSelf && !destroyed)
                {
                    behaviour.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeSelf || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        // By name: the script's own method starts, and only a coroutine started by name stops by name.
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine coroutine = StartCoroutine((IEnumerator)method.Invoke(this, null));
            if (coroutine != null)
            {
                coroutine.methodName = methodName;
            }
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.coroutines.RemoveAll(c => c.owner == this);
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && !destroyed)
            {
                Send("OnEnable");
            }
        }

        // Calls the message by name, public or private, as Unity does; an exception is logged.
        internal void Send(string message, object value = null)
        {
            Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine)
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal object waitingFor;
        internal int frame;
        internal double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs the routine up to its next yield and notes what it waits for.
        internal void Advance()
        {
            bool running;
            try
            {
                running = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                running = false;
            }
            if (!running)
            {
                EngineHost.coroutines.Remove(this);
                return;
            }
            waitingFor = routine.Current;
            frame = Time.frameCount;
            if (waitingFor is WaitForSeconds wait)
            {
                resumeAt = EngineHost.time + wait.seconds;
            }
            else if (waitingFor is WaitForSecondsRealtime realtimeWait)
            {
                resumeAt = EngineHost.unscaledTime + realtimeWait.waitTime;
            }
        }

        internal bool Due(bool endOfFrame)
        {
            if (waitingFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || frame >= Time.frameCount)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return EngineHost.time + 1e-6 >= resumeAt;
            }
            if (waitingFor is WaitForSecondsRealtime)
            {
                return EngineHost.unscaledTime + 1e-6 >= resumeAt;
            }
            // Any other yielded value, including a started Coroutine or an AsyncOperation, resumes
            // on the next frame. Unity instead waits until that coroutine ends or that operation
            // completes.
            return true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }
}
