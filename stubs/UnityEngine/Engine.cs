// Stand-in for the Unity 5 player loop: scene objects, prefabs, lifecycle messages, coroutines, invokes,
// destroys, Instantiate's cloning and scene loading. The host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static List<Action> later = new List<Action>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int suspended;
        internal static string pendingScene;

        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static string CurrentScene;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            prefabs[name] = go;
            return go;
        }

        public static void Later(Action action)
        {
            later.Add(action);
        }

        public static void Reset()
        {
            UnloadScene();
            prefabs.Clear();
            later.Clear();
            destroys.Clear();
            Errors.Clear();
            pendingScene = null;
            QuitRequested = false;
            PlayerPrefs.Load();
            Input.Reset();
            Time.Reset();
        }

        // ---------------------------------------------------------------- scenes

        public static void LoadScene(string name)
        {
            pendingScene = null;
            UnloadScene();
            CurrentScene = name;
            Console.WriteLine("Scene loaded: " + name);
            int first = objects.Count;
            suspended++;
            try
            {
                // An unregistered name throws KeyNotFoundException here, after the old scene has
                // already been unloaded, unlike Unity, which logs an error and loads nothing.
                scenes[name]();
            }
            finally
            {
                suspended--;
            }
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (isScene(go) && go.activeInHierarchy)
                    wakeComponents(go);
            }
        }

        private static void UnloadScene()
        {
            foreach (GameObject go in objects.Where(g => isScene(g) && g.transform.parentTransform is null).ToList())
                destroyNow(go);
            coroutines.Clear();
            invocations.Clear();
            destroys.RemoveAll(d => !d.Key);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(isScene).ToList();
        }

        public static List<T> All<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
            {
                if (isScene(go) && go.activeInHierarchy)
                    found.AddRange(go.GetComponents<T>());
            }
            return found;
        }

        private static bool isScene(GameObject go)
        {
            return !go.destroyed && !go.transform.root.go.isPrefab;
        }

        private static bool live(GameObject go)
        {
            return suspended == 0 && isScene(go);
        }

        // ---------------------------------------------------------------- frames

        public static void Frame()
        {
            Time.Advance();
            List<Action> actions = later;
            later = new List<Action>();
            foreach (Action action in actions)
                guard(action);
            Input.NextFrame();
            runStarts();
            foreach (MonoBehaviour b in running())
                call(b, "Update");
            runInvocations();
            runCoroutines();
            // Physics steps here after Update, invokes and coroutines, unlike Unity, where
            // FixedUpdate and the physics step come before Update in each frame.
            Physics.Step();
            foreach (MonoBehaviour b in running())
                call(b, "LateUpdate");
            // OnGUI runs once per frame here, unlike Unity, which calls it several times per
            // frame, once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in running())
                call(b, "OnGUI");
            GUI.pressed = null;
            runDestroys();
            if (pendingScene != null)
                LoadScene(pendingScene);
        }

        private static List<MonoBehaviour> running()
        {
            return behaviours.Where(b => !b.destroyed && b.started && b.enabledFlag && b.go.activeInHierarchy && isScene(b.go)).ToList();
        }

        private static void runStarts()
        {
            for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++)
            {
                List<MonoBehaviour> starting = pendingStart.ToList();
                pendingStart.Clear();
                foreach (MonoBehaviour b in starting)
                {
                    if (b.destroyed || b.started)
                        continue;
                    if (!b.enabledFlag || !b.go.activeInHierarchy)
                        continue;
                    b.started = true;
                    object result = call(b, "Start");
                    if (result is IEnumerator routine)
                        StartCoroutine(b, routine, null);
                }
            }
        }

        private static void runInvocations()
        {
            foreach (Invocation inv in invocations.ToList())
            {
                if (!invocations.Contains(inv) || inv.Time > Time.time + 1e-4f)
                    continue;
                invocations.Remove(inv);
                if (inv.Owner)
                    call(inv.Owner, inv.Method);
            }
        }

        private static void runDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToList())
            {
                if (d.Value <= Time.time + 1e-4f)
                {
                    destroys.Remove(d);
                    destroyNow(d.Key);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // ---------------------------------------------------------------- lifecycle

        internal static void Created(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
                behaviours.Add(b);
            if (live(c.go) && c.go.activeInHierarchy)
                wake(c);
        }

        private static void wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour)
                    call((MonoBehaviour)b, "Awake");
            }
            if (b.enabledFlag && !b.enableSent && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableSent = true;
                if (b is MonoBehaviour m)
                {
                    call(m, "OnEnable");
                    if (!m.started)
                        pendingStart.Add(m);
                }
            }
        }

        private static void wakeComponents(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (go.activeInHierarchy)
                    wake(c);
            }
        }

        private static void activate(GameObject go)
        {
            wakeComponents(go);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.go.activeFlag && go.activeInHierarchy)
                    activate(child.go);
            }
        }

        private static void deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                disable(c);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.go.activeFlag)
                    deactivate(child.go);
            }
        }

        private static void disable(Component c)
        {
            if (c is Behaviour b && b.enableSent)
            {
                b.enableSent = false;
                if (b is MonoBehaviour m)
                {
                    coroutines.RemoveAll(co => ReferenceEquals(co.owner, m) && (co.done = true));
                    call(m, "OnDisable");
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!live(go))
                return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
                activate(go);
            else if (wasActive && !now)
                deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!live(b.go) || !b.go.activeInHierarchy || !b.awoken)
                return;
            if (b.enabledFlag)
                wake(b);
            else if (b.enableSent)
            {
                b.enableSent = false;
                if (b is MonoBehaviour m)
                    call(m, "OnDisable");
            }
        }

        private static void destroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (live(go) && go.activeInHierarchy)
                    deactivate(go);
                foreach (Transform child in go.transform.children.ToList())
                    destroyNow(child.go);
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour m && m.awoken)
                        call(m, "OnDestroy");
                    forget(c);
                }
                Transform parent = go.transform.parentTransform;
                if (!(parent is null))
                    parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // A Transform is silently left in place here, unlike Unity, which logs an error
                // that a Transform component cannot be destroyed.
                if (c is Transform)
                    return;
                if (live(c.go) && c.go.activeInHierarchy)
                    disable(c);
                if (c is MonoBehaviour m && m.awoken)
                    call(m, "OnDestroy");
                forget(c);
                c.go.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        private static void forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                pendingStart.Remove(m);
                coroutines.RemoveAll(co => ReferenceEquals(co.owner, m) && (co.done = true));
                invocations.RemoveAll(i => ReferenceEquals(i.Owner, m));
            }
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null)
                    break;
            }
            methods[key] = found;
            return found;
        }

        private static object call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method == null)
                return null;
            int count = method.GetParameters().Length;
            if (count != 0 && count != args.Length)
                return null;
            try
            {
                return method.Invoke(b, count == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                report(e.InnerException);
                return null;
            }
        }

        private static void guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                report(e);
            }
        }

        private static void report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
                e = t.InnerException;
            Errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.destroyed && isScene(b.go) && b.go.activeInHierarchy)
                    call(b, method, args);
            }
        }

        public static void Send(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                call(b, method, args);
        }

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = name };
            // On an inactive GameObject this returns an already finished coroutine and records no
            // error, unlike Unity, which logs an error that the coroutine couldn't be started.
            if (!owner.go.activeInHierarchy)
            {
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            coroutines.RemoveAll(co => ReferenceEquals(co.owner, owner) && (name == null || co.methodName == name) && (co.done = true));
        }

        private static void runCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done)
                    continue;
                if (!co.owner || !co.owner.go.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (co.resumeFrame > Time.frameCount || co.resumeTime > Time.time + 1e-4f)
                    continue;
                if (co.waitFor != null && !co.waitFor.done)
                    continue;
                step(co);
            }
        }

        private static void step(Coroutine co)
        {
            co.waitFor = null;
            co.resumeTime = 0;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    report(e);
                    more = false;
                    co.stack.Clear();
                }
                if (co.done)
                    return;
                if (!more)
                {
                    if (co.stack.Count > 0)
                        co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        coroutines.Remove(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Any yielded value other than a nested enumerator, WaitForSeconds or Coroutine
                // waits exactly one frame, so WaitForEndOfFrame resumes in the next frame here,
                // unlike Unity, which resumes it at the end of the current frame.
                co.resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait)
                    co.resumeTime = Time.time + wait.seconds;
                else if (current is Coroutine other)
                    co.waitFor = other;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => ReferenceEquals(i.Owner, owner) && i.Method == method);
        }

        // ---------------------------------------------------------------- Instantiate

        public static Object Clone(Object original, Vector3? position, Quaternion? rotation, bool wake)
        {
            GameObject source = original is Component comp ? comp.go : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            suspended++;
            try
            {
                clone = cloneTree(source, null, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                {
                    if (pair.Key is Component from && !(pair.Key is Transform && pair.Key.GetType() == typeof(Transform)))
                        copyFields(from, pair.Value, from.GetType(), map);
                }
            }
            finally
            {
                suspended--;
            }
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = position ?? source.transform.position;
            clone.transform.localRotation = rotation ?? source.transform.rotation;
            if (wake && clone.activeSelf)
                Wake(clone);
            return (Object)map[original];
        }

        public static void Wake(GameObject go)
        {
            if (live(go) && go.activeInHierarchy)
                activate(go);
        }

        private static GameObject cloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeFlag = source.activeFlag;
            go.transform.localPositionValue = source.transform.localPositionValue;
            go.transform.localRotationValue = source.transform.localRotationValue;
            go.transform.localScaleValue = source.transform.localScaleValue;
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                cloneTree(child.go, go.transform, map);
            return go;
        }

        private static bool serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static void copyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (serialized(f))
                        f.SetValue(to, copyValue(f.GetValue(from), f.GetValue(to), map));
                }
            }
        }

        private static object copyValue(object value, object fresh, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(copyValue(array.GetValue(i), null, map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(copyValue(item, null, map));
                return copy;
            }
            if (value.GetType().IsSerializable && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                copyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return fresh;
        }
    }
}
