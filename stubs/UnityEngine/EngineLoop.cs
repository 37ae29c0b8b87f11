// Stands in for the Unity 4 engine's player loop: frames, engine messages, SendMessage, Destroy, coroutines, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static class EngineLoop
{
    internal static readonly List<GameObject> s_objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
    internal static readonly List<Object> s_destroy = new List<Object>();
    internal static readonly List<Coroutine> s_routines = new List<Coroutine>();
    internal static string s_level;
    static readonly Dictionary<string, int> s_levels = new Dictionary<string, int>();
    static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
    const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // One frame: pending Starts, Update, coroutines, LateUpdate, then pending destroys and level loads.
    public static void Step()
    {
        Time.frameCount++;
        Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        Flush();
        // Unity also sends FixedUpdate, OnGUI and other per-frame messages; none of them is ever
        // called here, only Start, Update, coroutine steps and LateUpdate.
        MonoBehaviour[] all = s_behaviours.ToArray();
        foreach (MonoBehaviour mb in all)
        {
            if (Runs(mb) && !mb.m_started) { mb.m_started = true; Call(mb, "Start", null); }
        }
        foreach (MonoBehaviour mb in all) if (Runs(mb) && mb.m_started) Call(mb, "Update", null);
        foreach (Coroutine c in s_routines.ToArray()) c.Run(false);
        foreach (MonoBehaviour mb in all) if (Runs(mb) && mb.m_started) Call(mb, "LateUpdate", null);
        Flush();
    }

    // Destroys every object (OnDestroy runs) and forgets all pending work.
    public static void Reset()
    {
        for (int i = 0; i < 3 && s_objects.Count > 0; i++)
        {
            foreach (GameObject g in s_objects.ToArray()) if ((object)g.transform.m_parent == null) DestroyNow(g);
        }
        s_objects.Clear();
        s_behaviours.Clear();
        s_routines.Clear();
        s_destroy.Clear();
        s_level = null;
        s_levels.Clear();
        Application.loadedLevelName = "";
        Resources.s_cache.Clear();
        PlayerPrefs.Reload();
        Time.deltaTime = 0f;
        Time.frameCount = 0;
    }

    // The scene's root objects, for the host's view of the screen.
    public static GameObject[] Roots() => s_objects.FindAll(g => (object)g.transform.m_parent == null).ToArray();

    static bool Runs(MonoBehaviour mb) => !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_go.Live;

    static void Flush()
    {
        while (s_destroy.Count > 0 || s_level != null)
        {
            while (s_destroy.Count > 0)
            {
                Object[] d = s_destroy.ToArray();
                s_destroy.Clear();
                foreach (Object o in d) DestroyNow(o);
            }
            if (s_level == null) continue;
            string name = s_level;
            s_level = null;
            // The level number passed to OnLevelWasLoaded is assigned by order of first load,
            // starting at 1, whereas Unity passes the scene's index in the build settings; no new
            // scene objects are created here, only the unkept roots are destroyed.
            if (!s_levels.TryGetValue(name, out int level)) s_levels[name] = level = s_levels.Count + 1;
            Application.loadedLevelName = name;
            foreach (GameObject g in s_objects.ToArray()) if ((object)g.transform.m_parent == null && !g.m_keep) DestroyNow(g);
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.m_awoken && mb.m_go.Live) Call(mb, "OnLevelWasLoaded", level);
            }
        }
    }

    internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
    {
        List<GameObject> r = new List<GameObject>();
        if (includeInactive || root.activeInHierarchy) Collect(root, includeInactive, r);
        return r;
    }

    static void Collect(GameObject g, bool includeInactive, List<GameObject> r)
    {
        r.Add(g);
        foreach (Transform c in g.transform.m_children) if (includeInactive || c.m_go.m_active) Collect(c.m_go, includeInactive, r);
    }

    internal static void Wake(MonoBehaviour mb)
    {
        mb.m_awoken = true;
        Call(mb, "Awake", null);
        if (mb.m_enabled && !mb.m_destroyed && mb.m_go.Live) Call(mb, "OnEnable", null);
    }

    // The object's active-in-hierarchy state just changed: Awake/OnEnable or OnDisable down its active subtree.
    internal static void Activation(GameObject go, bool nowActive)
    {
        List<GameObject> gos = new List<GameObject>();
        Collect(go, false, gos);
        foreach (GameObject g in gos)
        {
            foreach (Component c in g.m_comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                if (nowActive)
                {
                    if (!mb.m_awoken) Wake(mb);
                    else if (mb.m_enabled) Call(mb, "OnEnable", null);
                }
                else
                {
                    if (mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable", null);
                    mb.StopAllCoroutines();
                }
            }
        }
    }

    // OnDisable and OnDestroy (for components that were awake), then the object and its children are gone.
    internal static void DestroyNow(Object o)
    {
        if ((object)o == null || o.m_destroyed) return;
        if (!(o is GameObject go))
        {
            if (!(o is Component c)) { o.m_destroyed = true; return; }
            if (c is Transform) { Debug.LogError("Can't destroy the Transform of '" + c.name + "'. Destroy the game object instead."); return; }
            if (c is MonoBehaviour mb && mb.m_awoken)
            {
                if (mb.m_enabled && c.m_go.Live) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
            }
            c.m_destroyed = true;
            c.m_go.m_comps.Remove(c);
            Forget();
            return;
        }
        List<GameObject> all = new List<GameObject>();
        Collect(go, true, all);
        if (go.Live) Activation(go, false);
        foreach (GameObject g in all)
        {
            foreach (Component c in g.m_comps.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy", null);
            }
        }
        go.transform.m_parent?.m_children.Remove(go.transform);
        foreach (GameObject g in all)
        {
            g.m_destroyed = true;
            foreach (Component c in g.m_comps) c.m_destroyed = true;
        }
        s_objects.RemoveAll(g => g.m_destroyed);
        Forget();
    }

    static void Forget()
    {
        s_behaviours.RemoveAll(mb => mb.m_destroyed);
        foreach (Coroutine c in s_routines.ToArray()) if (c.m_owner.m_destroyed) c.Stop();
    }

    internal static bool Send(GameObject go, string name, object arg)
    {
        if (!go.Live) return false;
        bool any = false;
        foreach (Component c in go.m_comps.ToArray())
        {
            if (c is MonoBehaviour mb && !mb.m_destroyed && Call(mb, name, arg)) any = true;
        }
        return any;
    }

    // Calls the most-derived method of that name (any visibility; a base's same-named method is hidden).
    // A parameterless method is called without the value. An IEnumerator result runs as a coroutine.
    // Exceptions are logged, as Unity does.
    internal static bool Call(MonoBehaviour mb, string name, object arg)
    {
        MethodInfo m = Lookup(mb.GetType(), name, arg);
        if (m == null) return false;
        ParameterInfo[] ps = m.GetParameters();
        object[] args = null;
        if (ps.Length == 1)
        {
            Type pt = ps[0].ParameterType;
            args = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
        }
        try
        {
            if (m.Invoke(mb, args) is IEnumerator e) mb.StartCoroutine(e);
        }
        catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        catch (ArgumentException ex) { Debug.LogException(ex); }
        return true;
    }

    static MethodInfo Lookup(Type type, string name, object arg)
    {
        if (!s_methods.TryGetValue((type, name), out MethodInfo[] ms))
        {
            ms = new MethodInfo[0];
            for (Type t = type; t != null && t.Assembly != typeof(EngineLoop).Assembly && ms.Length == 0; t = t.BaseType)
            {
                ms = Array.FindAll(t.GetMethods(Declared), m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
            }
            s_methods[(type, name)] = ms;
        }
        MethodInfo zero = null, one = null;
        foreach (MethodInfo m in ms)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) zero = zero ?? m;
            else if (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)) one = one ?? m;
        }
        return arg != null ? one ?? zero : zero ?? one;
    }
}

// Deep copy for Instantiate: serialized fields (public or [SerializeField]) copied, references inside the clone remapped.
static class Cloner
{
    const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static GameObject Tree(GameObject s, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject g = new GameObject(s.m_name, true) { m_active = s.m_active };
        map[s] = g;
        map[s.transform] = g.transform;
        g.transform.m_pos = s.transform.m_pos;
        g.transform.m_scale = s.transform.m_scale;
        if ((object)parent != null) { g.transform.m_parent = parent; parent.m_children.Add(g.transform); }
        foreach (Component c in s.m_comps)
        {
            if (c is Transform || c.m_destroyed) continue;
            Component n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.m_go = g;
            g.m_comps.Add(n);
            map[c] = n;
        }
        foreach (Transform ch in s.transform.m_children) Tree(ch.m_go, g.transform, map);
        return g;
    }

    internal static void Fields(Component from, Component to, Dictionary<Object, Object> map)
    {
        to.CopyFrom(from);
        for (Type t = from.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) Copy(t, from, to, map, 0);
    }

    // NGUI's own state counts as serialized (real NGUI marks it [SerializeField]).
    static void Copy(Type t, object from, object to, Dictionary<Object, Object> map, int depth)
    {
        bool ngui = t.Assembly.GetName().Name == "NGUI";
        foreach (FieldInfo f in t.GetFields(Declared))
        {
            if ((Serialized(f) || (ngui && !f.IsInitOnly)) && Serializable(f.FieldType)) f.SetValue(to, Value(f.GetValue(from), map, depth));
        }
    }

    internal static bool Serialized(FieldInfo f) =>
        !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

    static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
        // Jagged arrays and lists of arrays or lists pass this check, though Unity's serializer
        // does not support such nested containers, so Unity would not copy them.
        if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
        return t.Assembly == typeof(Object).Assembly || (t.Assembly != typeof(object).Assembly && t.IsSerializable);
    }

    static object Value(object v, Dictionary<Object, Object> map, int depth)
    {
        // A null value stays null in the clone; Unity's serializer does not preserve null for
        // fields of serializable custom classes and gives the clone a new default instance
        // instead.
        if (v == null) return null;
        if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
        Type t = v.GetType();
        if (t.IsValueType || v is string) return v;
        if (v is Array a)
        {
            Array r = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Value(a.GetValue(i), map, depth), i);
            return r;
        }
        if (v is IList list)
        {
            IList r = (IList)Activator.CreateInstance(t);
            foreach (object e in list) r.Add(Value(e, map, depth));
            return r;
        }
        if (depth > 7) return null;
        object n = RuntimeHelpers.GetUninitializedObject(t);
        for (Type b = t; b != null && b != typeof(object); b = b.BaseType) Copy(b, v, n, map, depth + 1);
        return n;
    }
}

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }

// Any yielded value, WaitForEndOfFrame included, waits one frame.
public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour m_owner;
    readonly IEnumerator m_routine;
    bool m_done;
    int m_frame;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        m_owner = owner;
        m_routine = routine;
    }

    internal void Run(bool first)
    {
        if (m_done || (!first && m_frame >= Time.frameCount)) return;
        m_frame = Time.frameCount;
        bool more;
        try { more = m_routine.MoveNext(); }
        catch (Exception ex) { Debug.LogException(ex); more = false; }
        if (!more) Stop();
    }

    internal void Stop()
    {
        m_done = true;
        EngineLoop.s_routines.Remove(this);
    }
}

// Each EngineLoop.Step lasts 1/targetFrameRate seconds of game time (1/30 when unset).
public static class Time
{
    /// <summary>
    /// Unity's Time also has time, timeScale and real-time clocks; here there is no timeScale, so
    /// deltaTime is never scaled.
    /// </summary>
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
}
