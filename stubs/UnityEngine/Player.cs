// Stand-in for the Unity engine: the plain player that runs the scripts as Unity would for the
// calls the game makes — Awake and OnEnable when a component comes alive on an active object in the
// scene, Start once before its first Update, Update each frame, OnDisable and OnDestroy; deferred
// and delayed Destroy; Instantiate as a deep copy. A script's exception is logged and the frame
// goes on. The host (example/, tests) builds the scene and calls RunFrame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, double>> pending = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>The scene's root objects.</summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>One frame: pending Starts, then every Update, then the destroys that are due.</summary>
        public static void RunFrame()
        {
            // Each frame sends only Start and Update. Unity would also call FixedUpdate and
            // LateUpdate, and would advance coroutines, none of which happens here.
            List<Component> live = new List<Component>();
            foreach (GameObject root in roots.ToArray())
                Collect(root, live);
            foreach (Component c in live)
            {
                if (!c.started && IsAlive(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            foreach (Component c in live)
            {
                if (c.started && IsAlive(c))
                    Call(c, "Update");
            }
            double now = clock.Elapsed.TotalSeconds;
            foreach (KeyValuePair<Object, double> item in pending.ToArray())
            {
                if (item.Value <= now)
                {
                    pending.Remove(item);
                    DestroyNow(item.Key);
                }
            }
        }

        /// <summary>Destroys the whole scene at once, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            pending.Clear();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj)
                pending.Add(new KeyValuePair<Object, double>(obj, clock.Elapsed.TotalSeconds + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Teardown(go);
                Detach(go);
                return;
            }
            Component component = obj as Component;
            if (component == null)
            {
                obj.destroyed = true; // an asset: a texture or sprite
                return;
            }
            if (component is Transform)
                throw new InvalidOperationException("Destroying the transform component is not allowed.");
            TeardownComponent(component);
            component.owner.components.Remove(component);
        }

        private static void Teardown(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                Teardown(child.gameObject);
            foreach (Component c in go.components.ToArray())
                TeardownComponent(c);
            go.destroyed = true;
        }

        private static void TeardownComponent(Component c)
        {
            if (c.enabledNow)
            {
                c.enabledNow = false;
                Call(c, "OnDisable");
            }
            if (c.awoken)
                Call(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static void Attach(GameObject go, Transform parent)
        {
            Detach(go);
            go.transform.parentTransform = parent;
            if (parent != null)
                parent.children.Add(go.transform);
            else
                roots.Add(go);
            Refresh(go);
        }

        private static void Detach(GameObject go)
        {
            Transform parent = go.transform.parentTransform;
            if (parent != null)
                parent.children.Remove(go.transform);
            else
                roots.Remove(go);
            go.transform.parentTransform = null;
        }

        /// <summary>Brings the components of go and its children in line with their active state.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour))
                    continue;
                if (IsLive(go) && !c.enabledNow)
                {
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Call(c, "Awake");
                    }
                    if (IsLive(go) && !c.enabledNow && !c.destroyed)
                    {
                        c.enabledNow = true;
                        Call(c, "OnEnable");
                    }
                }
                else if (!IsLive(go) && c.enabledNow)
                {
                    c.enabledNow = false;
                    Call(c, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        private static bool IsLive(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return false;
            Transform root = go.transform;
            while (root.parentTransform != null)
                root = root.parentTransform;
            return roots.Contains(root.gameObject);
        }

        private static bool IsAlive(Component c)
        {
            return !c.destroyed && c.enabledNow;
        }

        private static void Collect(GameObject go, List<Component> live)
        {
            if (!go.activeSelf)
                return;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour)
                    live.Add(c);
            }
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, live);
        }

        /// <summary>A deep copy of source under parent; references inside the copied hierarchy point at the copies.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component))
                    continue;
                // Only public fields are copied. A list or array field is handed to the copy as
                // the same instance. Unity also copies [SerializeField] private fields and gives
                // the copy its own lists and arrays.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    Object mapped;
                    if (value is Object reference && map.TryGetValue(reference, out mapped))
                        value = mapped;
                    field.SetValue(pair.Value, value);
                }
            }
            Attach(copy, parent);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component twin = (Component)Activator.CreateInstance(c.GetType(), true);
                twin.owner = copy;
                copy.components.Add(twin);
                map[c] = twin;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void Call(Component c, string message)
        {
            Type type = c.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                // A message method such as Start written as an IEnumerator is only invoked, so
                // none of its body runs. Unity would run it as a coroutine.
                method.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(type.Name + "." + message + ": " + e.InnerException);
            }
        }
    }
}
