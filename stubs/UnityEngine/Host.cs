// Stand-in for the Unity player loop (not Unity API): the one scene, prefab templates, Instantiate,
// the lifecycle calls, coroutines, deferred Destroy and host-stepped frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;
        internal static int frame;
        internal static float time;

        /// <summary>Builds a scene: no Awake or OnEnable runs until build returns, as when Unity loads a scene.</summary>
        public static void Load(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToList())
            {
                go.components.ForEach(Sync);
            }
        }

        /// <summary>A prefab template: outside the scene, never found, woken or updated; Instantiate copies it.</summary>
        public static GameObject Template(string name)
        {
            return new GameObject(name) { template = true };
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Destroys the whole scene and starts the clock again.</summary>
        public static void Reset()
        {
            pendingDestroy.AddRange(objects.Where(go => go.transform.parent == null));
            EndOfFrame();
            objects.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            frame = 0;
            time = 0;
            Time.deltaTime = 0;
        }

        /// <summary>One frame: Start, Update, coroutines, then the frame's Destroy calls.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            List<Component> live = Live().SelectMany(go => go.components).ToList();
            foreach (Component c in live.Where(c => c.enabledCalled && !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (Component c in live.Where(c => c.enabledCalled && c.started && !c.destroyed))
            {
                Call(c, "Update");
            }
            List<Action> calls = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action call in calls)
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (co.Ready)
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            EndOfFrame();
        }

        /// <summary>A plug-in's answer, delivered in the next frame.</summary>
        internal static void NextFrame(Action call)
        {
            nextFrame.Add(call);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => go.InScene && go.activeInHierarchy).ToList();
        }

        internal static void SyncTree(GameObject go)
        {
            go.components.ToList().ForEach(Sync);
            foreach (Transform child in go.transform.children.ToList())
            {
                SyncTree(child.gameObject);
            }
        }

        /// <summary>Calls Awake, OnEnable or OnDisable as the component's state has changed.</summary>
        internal static void Sync(Component c)
        {
            bool live = !loading && !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy;
            if (live && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            bool enabled = live && (!(c is Behaviour b) || b.enabled);
            if (enabled != c.enabledCalled)
            {
                c.enabledCalled = enabled;
                Call(c, enabled ? "OnEnable" : "OnDisable");
            }
        }

        private static void Call(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                // The return value is dropped, so an IEnumerator Start or other message never runs
                // its body here, unlike Unity, which runs an IEnumerator Start as a coroutine.
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done)
            {
                coroutines.Add(co);
            }
            return co;
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.frame = frame;
            if (co.wait is WaitForSeconds w)
            {
                co.until = time + w.seconds;
            }
            else if (co.wait is WaitForSecondsRealtime r)
            {
                co.until = Time.realtimeSinceStartup + r.seconds;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                    go.transform.parent?.children.Remove(go.transform);
                }
                else if (obj is Component c && !c.destroyed)
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            objects.RemoveAll(go => go.destroyed);
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            go.components.ToList().ForEach(DestroyComponent);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Copies an object with its children and components. Serialized fields (public or
        /// [SerializeField]) are copied; references inside the copy point at the copy's own parts.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(parent);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { active = source.active };
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.eulerAngles = from.eulerAngles;
            to.anchoredPosition = from.anchoredPosition;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (serialized && Serializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static bool Serializable(Type t)
        {
            // Every value type counts as serialized here, and so do lists or arrays of lists or
            // arrays, through the recursive checks below; Unity serializes only primitives, enums,
            // its own structs and [Serializable] structs, and does not serialize nested lists or
            // arrays.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System.");
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null serialized field stays null in the copy; after Unity's Instantiate, a
                // null array, list or [Serializable] class field comes back as an empty array,
                // list or new instance, because Unity's serializer keeps no null for them.
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                case ValueType _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }
                    return listCopy;
                default:
                    object copy = Activator.CreateInstance(value.GetType(), true);
                    CopyFields(value, copy, map);
                    return copy;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;

        /// <summary>Whether what the coroutine yielded is over: a frame, the seconds, the request or the inner coroutine.</summary>
        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case WaitForSeconds _:
                        return Host.time >= until;
                    case WaitForSecondsRealtime _:
                        return Time.realtimeSinceStartup >= until;
                    case Coroutine inner:
                        return inner.done;
                    default:
                        // Anything else, WaitForEndOfFrame included, waits for any later frame.
                        return Host.frame > frame;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    /// <summary>
    /// A coroutine that yields this resumes in the next frame's coroutine step, as Ready treats it
    /// like any other yielded value; Unity resumes it at the end of the same frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
