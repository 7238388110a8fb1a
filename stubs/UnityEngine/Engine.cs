// Stand-in for the Unity engine's player loop: prefab assets, scenes registered and loaded by name,
// waking, the frame (Start, FixedUpdate, physics step, Update, network messages, LateUpdate, OnGUI,
// deferred destroys, level load), Instantiate with Unity's copy of serialized fields, and messages
// to every script. The host (the example, or a test) drives it; Unity has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        internal static string pendingLevel;
        private static bool building = true;

        /// <summary>How many levels were built so far.</summary>
        public static int levelsLoaded { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Makes an object a prefab asset: outside every scene, never found, updated or woken.</summary>
        public static void MakeAsset(GameObject root)
        {
            root.asset = true;
            foreach (Transform child in root.transform)
                MakeAsset(child.gameObject);
        }

        /// <summary>Clears every object and every setting of the stand-in, as a new start of the program would.</summary>
        public static void Reset()
        {
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            pendingLevel = null;
            levelsLoaded = 0;
            building = true;
            Input.Reset();
            GUI.Reset();
            Application.Reset();
            QualitySettings.Reset();
            PlayerPrefs.Reset();
            Social.Reset();
            Network.Reset();
        }

        /// <summary>The scene's objects go, the scene registered under that name is built, statics stay.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            foreach (GameObject g in objects.Where(g => !g.asset))
                MarkDestroyed(g);
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            pendingDestroy.Clear();
            building = true;
            scenes[name]();
            Network.SceneBuilt();
            building = false;
            levelsLoaded++;
            foreach (Component c in components.ToList())
                if (!c.gameObject.asset && c.gameObject.activeInHierarchy)
                    AwakeOnce(c);
        }

        public static void Frame()
        {
            // Start runs at the head of the next frame for every woken script not yet started.
            // Each message goes once per frame, so FixedUpdate runs exactly once a frame, unlike
            // Unity, where it runs as many times as whole fixed steps fit in the elapsed time,
            // which can be none or several.
            Each("Start", b => b.awoken && !b.started, b => b.started = true);
            Each("FixedUpdate", b => b.started, null);
            Physics2D.Step();
            Each("Update", b => b.started, null);
            Network.Poll();
            Each("LateUpdate", b => b.started, null);
            GUI.BeginFrame();
            Each("OnGUI", b => b.started, null);
            GUI.EndFrame();
            Network.SendState();
            DestroyPending();
            if (pendingLevel != null)
                LoadLevel(pendingLevel);
        }

        private static void Each(string message, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> before)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || b.gameObject.asset || !b.enabled || !b.gameObject.activeInHierarchy || !when(b))
                    continue;
                before?.Invoke(b);
                Call(b, message);
            }
        }

        private static void DestroyPending()
        {
            List<Object> pending = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in pending)
            {
                if (o is GameObject g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                    MarkDestroyed(g);
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
                c.destroyed = true;
            foreach (Transform child in g.transform.children)
                MarkDestroyed(child.gameObject);
        }

        /// <summary>Awake for every component of an object and its children that has not had it, once they are active.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || g.asset || !g.activeInHierarchy)
                return;
            foreach (Component c in g.components.ToList())
                AwakeOnce(c);
            foreach (Transform child in g.transform.children.ToList())
                Wake(child.gameObject);
        }

        private static void AwakeOnce(Component c)
        {
            if (c.awoken || c.destroyed)
                return;
            c.awoken = true;
            if (c is MonoBehaviour)
                Call(c, "Awake");
        }

        /// <summary>A copy in the current scene: serialized fields copied deep, references inside the copy remapped.</summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Action<GameObject> beforeWake) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = source.transform.localPosition;
            }
            if (position.HasValue)
                copy.transform.position = position.Value;
            beforeWake?.Invoke(copy);
            Wake(copy);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = source.active;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        list.Add(f);
            return fields[type] = list.ToArray();
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>A message to every active script of the scene that has it, with its argument or, where the script takes none, without.</summary>
        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || b.gameObject.asset || !b.gameObject.activeInHierarchy)
                    continue;
                if (Method(b.GetType(), message, args.Length) != null)
                    Call(b, message, args);
                else if (args.Length > 0 && Method(b.GetType(), message, 0) != null)
                    Call(b, message);
            }
        }

        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            return m == null ? null : Invoke(target, m, args);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs what a script threw and goes on, and so does this.
                Console.Error.WriteLine("Exception in " + m.DeclaringType.Name + "." + m.Name + ": " + e.InnerException);
                return null;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.02 s, unlike Unity, where deltaTime is the measured length of the
        /// last frame. Here each frame counts as 0.02 s however long it took, and Host.Frame's 20
        /// ms wait is what keeps networked frames near that.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }
}
