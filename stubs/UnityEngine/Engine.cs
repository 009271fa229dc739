/*
 * Stand-in for the engine's player loop, as the start program drives it: the objects of the
 * scene, Awake on waking, Start before the first Update, Update each frame, coroutines,
 * InvokeRepeating, Instantiate's deep copy, scenes loaded at the end of a frame, and the typed
 * input handed to the next frame. Not part of the engine's own API: the start program's hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider> colliders = new List<Collider>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Invocation> invocations = new List<Invocation>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<Action> uiEvents = new List<Action>();
        internal static string pendingScene;
        internal static bool makingAssets;
        private static int deferring;

        /// <summary>Set by Application.Quit: the start program ends.</summary>
        public static bool quit { get; internal set; }

        /// <summary>The name of the scene last loaded.</summary>
        public static string scene { get; private set; }

        /// <summary>Forgets every object, scene and timer: a new start.</summary>
        public static void reset()
        {
            objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); invocations.Clear();
            scenes.Clear(); uiEvents.Clear();
            pendingScene = scene = null; quit = false; deferring = 0; makingAssets = false;
            Time.reset(); Input.reset(); RenderSettings.reset();
        }

        public static void addScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a prefab: its objects stay out of the scene and never wake; Instantiate copies them.</summary>
        public static GameObject prefab(Func<GameObject> build)
        {
            makingAssets = true;
            try { return build(); }
            finally { makingAssets = false; }
        }

        /// <summary>The live objects of the scene, prefabs left out.</summary>
        public static IEnumerable<GameObject> sceneObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed && !objects[i].asset) yield return objects[i];
        }

        /// <summary>Typed input: runs in the next frame after the Start calls, as the UI would.</summary>
        public static void uiEvent(Action action) { uiEvents.Add(action); }

        public static void pressKey(KeyCode key) { Input.pending.Add(key); }

        public static void pointMouse(float x, float z) { Input.mousePosition = new Vector3(x, z, 0); }

        public static void scrollWheel(float amount) { Input.pendingScroll += amount; }

        public static void frame()
        {
            Time.beginFrame();
            Input.beginFrame();
            List<MonoBehaviour> now = behaviours.ToList();
            foreach (MonoBehaviour b in now)
                if (!b.started && runnable(b))
                {
                    b.started = true;
                    message(b, "Start");
                }
            foreach (Action action in uiEvents.ToList()) run(action);
            uiEvents.Clear();
            foreach (MonoBehaviour b in now)
                if (b.started && runnable(b)) message(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.stop();
                else if (c.ready) c.step();
            }
            foreach (Invocation i in invocations.ToList())
                while (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy && Time.time >= i.next)
                {
                    i.next += Math.Max(i.rate, 0.0001f);
                    run(() => i.method.Invoke(i.owner, null));
                }
            coroutines.RemoveAll(c => c.done);
            invocations.RemoveAll(i => i.owner.destroyed);
            if (pendingScene != null) loadScene();
            if (objects.Any(o => o.destroyed))
            {
                objects.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                colliders.RemoveAll(c => c.destroyed);
            }
        }

        private static bool runnable(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && !b.gameObject.asset && b.gameObject.activeInHierarchy;
        }

        private static void loadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            scene = name;
            RenderSettings.reset();
            // Unlike Unity, which logs an error for an unknown scene name and keeps the current
            // scene, this stub sets the scene name and destroys the root objects before it looks
            // the name up. An unknown name therefore leaves an empty scene named after it.
            foreach (GameObject go in sceneObjects().ToList())
                if (go.transform.parent is null && !go.kept) go.destroyTree();
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("ArgumentException: Scene '" + name + "' couldn't be loaded");
                return;
            }
            int first = objects.Count;
            deferring++;
            try { build(); }
            finally { deferring--; }
            foreach (GameObject go in objects.Skip(first).ToList()) wake(go);
        }

        internal static void attached(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (c is Collider collider) colliders.Add(collider);
        }

        /// <summary>Awake for every component of this object and its active children that has not woken.</summary>
        internal static void wake(GameObject go)
        {
            if (deferring > 0 || go.asset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) awaken(c);
            foreach (Transform child in go.transform.children.ToList()) wake(child.gameObject);
        }

        internal static void awaken(Component c)
        {
            if (deferring > 0 || c.awoken || c.gameObject.asset) return;
            c.awoken = true;
            if (c is MonoBehaviour b) message(b, "Awake");
        }

        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The script's method of that name without parameters, on its class or a base class, private ones too.</summary>
        private static MethodInfo findMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>Calls the script's method of that name, where it has one.</summary>
        private static void message(MonoBehaviour b, string name)
        {
            MethodInfo method = findMethod(b.GetType(), name);
            // The method's return value is thrown away. A Start declared as IEnumerator only
            // builds its iterator here, and none of its body runs; Unity runs such a Start as a
            // coroutine.
            if (method != null) run(() => method.Invoke(b, null));
        }

        /// <summary>Runs script code; an exception is printed as the engine logs it, and the frame goes on.</summary>
        internal static void run(Action action)
        {
            try { action(); }
            catch (Exception e) { report(e); }
        }

        internal static void report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.step();
            return c;
        }

        internal static void stopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner) c.stop();
        }

        private class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float next, rate;
        }

        internal static void invokeRepeating(MonoBehaviour owner, string name, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = findMethod(owner.GetType(), name), next = Time.time + time, rate = rate });
        }

        private static Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Instantiate of a GameObject: copies it, its children and their components with every field;
        /// references into the copied hierarchy, alone or in arrays and lists, point at the copies.
        /// </summary>
        internal static GameObject cloneHierarchy(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            deferring++;
            try
            {
                root = copyTree(original, null, copies);
                foreach (Object copy in copies.Values.ToList())
                    if (copy is Component c)
                    {
                        if (!(c is Transform)) pointAtCopies(c, copies);
                        c.afterCopy();
                    }
            }
            finally { deferring--; }
            root.name = original.name + "(Clone)";
            wake(root);
            return root;
        }

        private static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject go = new GameObject(original.name) { layer = original.layer, activeSelfFlag = original.activeSelfFlag };
            copies[original] = go;
            copies[original.transform] = go.transform;
            go.transform.setParentRaw(parent);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component copy = (Component) c.shallowCopy();
                copy.awoken = copy.started = false;
                go.attach(copy);
                copies[c] = copy;
            }
            foreach (Transform child in original.transform.children) copyTree(child.gameObject, go.transform, copies);
            return go;
        }

        /// <summary>
        /// Unity's Instantiate copies through serialization: public and SerializeField fields keep
        /// their values and have references retargeted, including those inside nested serializable
        /// classes. This stub retargets fields of every access level, but only where the field
        /// itself, an array or a List&lt;T&gt; holds engine objects; references nested deeper keep
        /// pointing at the original hierarchy.
        /// </summary>
        private static void pointAtCopies(Component c, Dictionary<Object, Object> copies)
        {
            if (!fieldsByType.TryGetValue(c.GetType(), out FieldInfo[] fields))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields = found.ToArray();
                fieldsByType[c.GetType()] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(c);
                if (value is Object o && copies.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
                else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                {
                    Array copied = (Array) array.Clone();
                    for (int i = 0; i < copied.Length; i++)
                        if (copied.GetValue(i) is Object e && copies.TryGetValue(e, out Object ec)) copied.SetValue(ec, i);
                    f.SetValue(c, copied);
                }
                else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)
                         && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
                {
                    IList copied = (IList) Activator.CreateInstance(value.GetType());
                    foreach (object e in list) copied.Add(e is Object eo && copies.TryGetValue(eo, out Object ec) ? ec : e);
                    f.SetValue(c, copied);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine: nested IEnumerators run to their end first; a yielded Coroutine is waited for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        private Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal bool done, stopped;
        private float resumeAt;
        private Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal bool ready
        {
            get { return (waitingFor == null || (waitingFor.done && !waitingFor.stopped)) && Time.time >= resumeAt; }
        }

        internal void stop() { done = stopped = true; }

        internal void step()
        {
            waitingFor = null;
            while (routines.Count > 0 && !done)
            {
                IEnumerator top = routines.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.report(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    routines.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator inner) routines.Push(inner);
                else if (current is Coroutine other)
                {
                    if (other.done && !other.stopped) continue;
                    waitingFor = other;
                    return;
                }
                else
                {
                    if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
                    return;
                }
            }
            done = true;
        }
    }
}
