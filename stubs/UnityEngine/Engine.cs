// Stand-in for Unity's engine (UnityEngine): the frame loop and the scene. Not a Unity type: the host and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Times are sums of float frame lengths; a due time this close counts as reached.
        private const double Epsilon = 1e-5;

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class Invocation
        {
            internal MonoBehaviour Target;
            internal string Method;
            internal double Due;
        }

        private static readonly List<GameObject> _Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _PendingStart = new List<MonoBehaviour>();
        private static readonly List<Invocation> _Invokes = new List<Invocation>();
        private static readonly List<Coroutine> _Coroutines = new List<Coroutine>();
        private static readonly List<Object> _PendingDestroy = new List<Object>();
        private static readonly List<Component> _Made = new List<Component>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int _Suspend;
        private static readonly List<(Type, string)> _SceneRoots = new List<(Type, string)>();
        private static bool _LoadScene;

        // Raised once per frame after LateUpdate; plug-ins (tweens, animations) advance here.
        public static event Action LateTick;

        // One frame of the given length in real seconds.
        public static void Tick(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            // Unity caps Time.deltaTime at Time.maximumDeltaTime; this stub does not, so one long
            // Tick passes whole into deltaTime and into scaled time.
            Time.deltaTime = seconds * Time.timeScale;
            Time._unscaledTime += seconds;
            Time._time += Time.deltaTime;

            RunStarts();
            foreach (MonoBehaviour b in _Behaviours.ToArray())
            {
                if (b._started && b._onEnabled)
                {
                    Send(b, "Update");
                }
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in _Behaviours.ToArray())
            {
                if (b._started && b._onEnabled)
                {
                    Send(b, "LateUpdate");
                }
            }
            RunCoroutines(true);
            if (LateTick != null)
            {
                foreach (Action handler in LateTick.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            while (_PendingDestroy.Count > 0)
            {
                Object[] batch = _PendingDestroy.ToArray();
                _PendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            if (_LoadScene)
            {
                _LoadScene = false;
                List<(Type, string)> roots = new List<(Type, string)>(_SceneRoots);
                ClearScene();
                foreach ((Type, string) root in roots)
                {
                    AddToScene(root.Item1, root.Item2);
                }
            }
        }

        // What a loaded scene does for one root object: the object with T, T's null serialized
        // references filled with blank objects, then Awake/OnEnable on all of them.
        public static T AddToScene<T>(string gameObjectName) where T : Component
        {
            return (T)AddToScene(typeof(T), gameObjectName);
        }

        private static Component AddToScene(Type type, string gameObjectName)
        {
            _Suspend++;
            GameObject root = new GameObject(gameObjectName);
            Component component = root.AddComponent(type);
            Fill(component);
            _SceneRoots.Add((type, gameObjectName));
            Resume();
            return component;
        }

        // SceneManager.LoadScene: at the end of this frame the scene is made again from its roots.
        internal static void LoadScene()
        {
            _LoadScene = true;
        }

        // Destroys every scene object at once and starts time again.
        public static void Reset()
        {
            ClearScene();
            Time._time = Time._unscaledTime = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        private static void ClearScene()
        {
            foreach (GameObject o in _Objects.ToArray())
            {
                if (o.transform.parent == null)
                {
                    DestroyNow(o);
                }
            }
            _Objects.Clear();
            _Behaviours.Clear();
            _PendingStart.Clear();
            _Invokes.Clear();
            _Coroutines.Clear();
            _PendingDestroy.Clear();
            _Made.Clear();
            _SceneRoots.Clear();
            _LoadScene = false;
            _Suspend = 0;
        }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in _Behaviours.ToArray())
            {
                if (b._onEnabled)
                {
                    Send(b, message, args);
                }
            }
        }

        // ---- objects and messages

        internal static bool Suspended { get { return _Suspend > 0; } }

        internal static List<GameObject> Objects { get { return _Objects; } }

        internal static void AddObject(GameObject o) { _Objects.Add(o); }

        internal static GameObject FindObject(Predicate<GameObject> match)
        {
            return _Objects.Find(o => o.activeInHierarchy && match(o));
        }

        // While the engine builds objects (scene fill, clone), messages wait until all are made.
        internal static void Attach(GameObject o, Component component)
        {
            component._gameObject = o;
            o._components.Add(component);
            if (component is MonoBehaviour)
            {
                _Behaviours.Add((MonoBehaviour)component);
            }
            if (Suspended)
            {
                _Made.Add(component);
            }
            else
            {
                component.Refresh();
            }
        }

        private static void Resume()
        {
            if (--_Suspend == 0)
            {
                Component[] made = _Made.ToArray();
                _Made.Clear();
                foreach (Component c in made)
                {
                    c.Refresh();
                }
            }
        }

        internal static void Refresh(GameObject o)
        {
            if (Suspended || o._destroyed)
            {
                return;
            }
            foreach (Component c in o._components.ToArray())
            {
                c.Refresh();
            }
            foreach (Transform child in o.transform)
            {
                Refresh(child.gameObject);
            }
        }

        internal static void AwakeBehaviour(MonoBehaviour b)
        {
            _PendingStart.Add(b);
            Send(b, "Awake");
        }

        // A message is a method of the script's class or its bases, any access level.
        private static MethodInfo FindMethod(Type type, string name, int arguments)
        {
            MethodInfo found;
            if (!_Methods.TryGetValue((type, name, arguments), out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Members))
                    {
                        if (m.Name == name && m.GetParameters().Length == arguments)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                _Methods[(type, name, arguments)] = found;
            }
            return found;
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method != null)
            {
                Call(target, method, args);
            }
        }

        // As in Unity, an exception in a game callback is logged and the loop goes on; a message
        // written as a coroutine (IEnumerator Start) runs as one.
        private static void Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                IEnumerator routine = method.Invoke(target, args) as IEnumerator;
                if (routine != null)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void RunStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour b in _PendingStart.ToArray())
                {
                    if (b._onEnabled && !b._destroyed)
                    {
                        _PendingStart.Remove(b);
                        b._started = true;
                        started = true;
                        Send(b, "Start");
                    }
                }
            }
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            _Invokes.Add(new Invocation { Target = target, Method = method, Due = Time._time + time });
        }

        private static void RunInvokes()
        {
            foreach (Invocation call in _Invokes.ToArray())
            {
                if (Time._time + Epsilon >= call.Due)
                {
                    _Invokes.Remove(call);
                    if (call.Target._destroyed)
                    {
                        continue;
                    }
                    MethodInfo method = FindMethod(call.Target.GetType(), call.Method, 0);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + call.Target.GetType().Name + "." + call.Method + " couldn't be called.");
                    }
                    else
                    {
                        Call(call.Target, method, new object[0]);
                    }
                }
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            _Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in _Coroutines)
            {
                if (c._owner == (object)owner)
                {
                    c._done = true;
                }
            }
        }

        // Runs the coroutine to its next wait; a nested IEnumerator runs inside it.
        private static void Step(Coroutine c)
        {
            while (!c._done)
            {
                IEnumerator top = c._steps.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c._done = true;
                    return;
                }
                if (c._done)
                {
                    return;
                }
                if (!more)
                {
                    c._steps.Pop();
                    c._done = c._steps.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    c._steps.Push((IEnumerator)current);
                    continue;
                }
                c._waitFor = current;
                c._frame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    c._until = Time._time + ((WaitForSeconds)current)._seconds;
                }
                else if (current is WaitForSecondsRealtime)
                {
                    c._until = Time._unscaledTime + ((WaitForSecondsRealtime)current)._seconds;
                }
                return;
            }
        }

        private static bool IsDue(Coroutine c, bool endOfFrame)
        {
            if (c._waitFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || c._frame >= Time.frameCount)
            {
                return false;
            }
            if (c._waitFor is WaitForSeconds)
            {
                return Time._time + Epsilon >= c._until;
            }
            if (c._waitFor is WaitForSecondsRealtime)
            {
                return Time._unscaledTime + Epsilon >= c._until;
            }
            // Any other value, an AsyncOperation included, resumes on the next frame here, as
            // AsyncOperation in this stub carries no progress; Unity waits until the operation has
            // finished.
            Coroutine inner = c._waitFor as Coroutine;
            return inner == null || inner._done;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _Coroutines.ToArray())
            {
                if (!c._done && IsDue(c, endOfFrame))
                {
                    Step(c);
                }
            }
            _Coroutines.RemoveAll(c => c._done);
        }

        // ---- Destroy

        internal static void MarkDestroyed(Object o)
        {
            if (o != null && !_PendingDestroy.Contains(o))
            {
                _PendingDestroy.Add(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            // A Transform is skipped here without a message; Unity also refuses to destroy a
            // Transform, but it logs an error.
            if (o._destroyed || o is Transform)
            {
                return;
            }
            GameObject target = o as GameObject;
            if (target == null)
            {
                Component component = o as Component;
                if (component != null)
                {
                    Finish(component);
                    component._gameObject._components.Remove(component);
                }
                o._destroyed = true;
                return;
            }
            foreach (Transform child in target.transform)
            {
                DestroyNow(child.gameObject);
            }
            Component[] components = target._components.ToArray();
            foreach (Component c in components)
            {
                Finish(c);
            }
            foreach (Component c in components)
            {
                c._destroyed = true;
            }
            Transform parent = target.transform.parent;
            if (parent != null)
            {
                parent._children.Remove(target.transform);
            }
            _Objects.Remove(target);
            target._destroyed = true;
        }

        private static void Finish(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
            {
                return;
            }
            StopCoroutines(b);
            if (b._onEnabled)
            {
                b._onEnabled = false;
                Send(b, "OnDisable");
            }
            if (b._awoken)
            {
                Send(b, "OnDestroy");
            }
            _Behaviours.Remove(b);
            _PendingStart.Remove(b);
        }

        // ---- scene fill and Instantiate

        // Unity keeps public and [SerializeField] fields in scenes and prefabs.
        private static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        // Each null serialized Component/GameObject field gets a blank object, as the scene file
        // would have, each null Sprite/Texture2D field blank art, and each null list or array an
        // empty one, as Unity's serializer gives it. A script type of the game or a plug-in that is
        // already in the scene gets that instance, unless the owner holds it in another field; the
        // engine's own components (Text, Image, ...) are always new. Blank views (a class named
        // BaseView among the bases) start hidden.
        private static void Fill(Component owner)
        {
            for (Type t = owner.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    Type type = f.FieldType;
                    if (Serialized(f) && f.GetValue(owner) == null && (type == typeof(Texture2D) || type == typeof(Sprite)))
                    {
                        // Missing art is a blank placeholder named after the field.
                        f.SetValue(owner, type == typeof(Sprite) ? (Object)new Sprite { name = f.Name } : new Texture2D(1, 1) { name = f.Name });
                        continue;
                    }
                    if (Serialized(f) && f.GetValue(owner) == null && (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
                    {
                        f.SetValue(owner, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
                        continue;
                    }
                    if (!Serialized(f) || f.GetValue(owner) != null || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                    {
                        continue;
                    }
                    Component value = null;
                    if (typeof(MonoBehaviour).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("UnityEngine"))
                    {
                        value = _Behaviours.Find(b => type.IsInstanceOfType(b) && !Holds(owner, b));
                    }
                    if (value == null && !type.IsAbstract)
                    {
                        GameObject child = new GameObject(f.Name);
                        child.transform.SetParent(owner.transform, false);
                        if (type == typeof(GameObject))
                        {
                            f.SetValue(owner, child);
                            continue;
                        }
                        value = child.AddComponent(type);
                        for (Type b = type; b != null; b = b.BaseType)
                        {
                            if (b.Name == "BaseView")
                            {
                                child._activeSelf = false;
                            }
                        }
                        Fill(value);
                    }
                    f.SetValue(owner, value);
                }
            }
        }

        // Whether a serialized field of the owner holds the object already.
        private static bool Holds(Component owner, Object value)
        {
            for (Type t = owner.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if (Serialized(f) && ReferenceEquals(f.GetValue(owner), value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Clones the object's GameObject with its children and components (serialized fields
        // copied, references into the cloned hierarchy pointed at the clones), as a root object.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            _Suspend++;
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(Members))
                        {
                            if (Serialized(f))
                            {
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                            }
                        }
                    }
                }
            }
            Resume();
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy._activeSelf = source._activeSelf;
            copy.tag = source.tag;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to._parent = parent;
            if (parent != null)
            {
                parent._children.Add(to);
            }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.sizeDelta = from.sizeDelta;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source._components)
            {
                if (!(c is Transform))
                {
                    Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (c is Behaviour)
                    {
                        ((Behaviour)clone)._enabled = ((Behaviour)c)._enabled;
                    }
                    Attach(copy, clone);
                    map[c] = clone;
                }
            }
            foreach (Transform child in from)
            {
                CopyTree(child.gameObject, to, map);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if ((object)o != null)
            {
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            IList list = value as IList;
            if (list == null)
            {
                // A value that is neither an Object nor a list or array comes back as is, so an
                // instance of a plain serializable class is shared by the original and its clone,
                // where Unity's Instantiate gives the clone its own copy.
                return value;
            }
            Array array = value as Array;
            IList copy = array != null ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (array != null)
                {
                    copy[i] = Remap(list[i], map);
                }
                else
                {
                    copy.Add(Remap(list[i], map));
                }
            }
            return copy;
        }
    }
}
