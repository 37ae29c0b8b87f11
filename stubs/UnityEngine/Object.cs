// Stands in for the Unity 4 engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    internal string m_name;
    internal bool m_destroyed;

    public string name
    {
        get => this is Component c ? ((object)c.m_go == null ? null : c.m_go.m_name) : m_name;
        set { if (this is Component c) { if ((object)c.m_go != null) c.m_go.m_name = value; } else m_name = value; }
    }

    public override string ToString() => name + " (" + GetType().FullName + ")";

    static bool Dead(Object o) => (object)o == null || o.m_destroyed;
    public static implicit operator bool(Object o) => !Dead(o);
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    // At the end of the current frame (or at the start of the next Step when called between frames).
    public static void Destroy(Object obj) { if ((object)obj != null) EngineLoop.s_destroy.Add(obj); }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.m_go;
        if ((object)go != null) go.m_keep = true;
    }

    /// <summary>
    /// Unity also offers Instantiate with a position and rotation and can clone assets that are
    /// neither GameObjects nor Components; here only this overload exists, and any other kind of
    /// Object fails the cast to Component.
    /// </summary>
    public static Object Instantiate(Object original)
    {
        if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? ((Component)original).m_go;
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject clone = Cloner.Tree(src, null, map);
        clone.m_name = src.m_name + "(Clone)";
        foreach (KeyValuePair<Object, Object> kv in map)
        {
            if (kv.Key is Component c) Cloner.Fields(c, (Component)kv.Value, map);
        }
        foreach (GameObject g in EngineLoop.Subtree(clone, true))
        {
            g.m_template = false;
            EngineLoop.s_objects.Add(g);
            foreach (Component c in g.m_comps) if (c is MonoBehaviour mb) EngineLoop.s_behaviours.Add(mb);
        }
        if (clone.Live) EngineLoop.Activation(clone, true);
        return original is GameObject ? clone : map[original];
    }
}

/// <summary>
/// Unity's GameObject also has a layer, a tag and CompareTag; this stub has none of them.
/// </summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> m_comps = new List<Component>();
    internal bool m_active = true, m_keep, m_template;
    readonly Transform m_tr;

    public GameObject(string name) : this(name, false) { }

    // A template (a loaded prefab) is outside the scene: no messages, not found, cloned by Instantiate.
    internal GameObject(string name, bool template)
    {
        m_name = name;
        m_template = template;
        m_tr = new Transform { m_go = this };
        m_comps.Add(m_tr);
        if (!template) EngineLoop.s_objects.Add(this);
    }

    public Transform transform => m_tr;
    public GameObject gameObject => this;
    public bool activeSelf => m_active;
    public bool activeInHierarchy => m_active && ((object)m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);
    internal bool Live => !m_template && !m_destroyed && activeInHierarchy;
    public Collider collider => GetComponent<Collider>();

    public void SetActive(bool value)
    {
        if (m_active == value) return;
        bool was = Live;
        m_active = value;
        if (Live != was) EngineLoop.Activation(this, !was);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Awake (and OnEnable) at once when the object is active; Start before its first Update.
    public Component AddComponent(Type type)
    {
        if (type == null || type.IsAbstract || type == typeof(Transform) || !typeof(Component).IsAssignableFrom(type))
        {
            Debug.LogError("AddComponent: cannot add " + type + " to " + m_name);
            return null;
        }
        Component c = (Component)Activator.CreateInstance(type, true);
        c.m_go = this;
        m_comps.Add(c);
        if (c is MonoBehaviour mb && !m_template)
        {
            EngineLoop.s_behaviours.Add(mb);
            if (Live) EngineLoop.Wake(mb);
        }
        return c;
    }

    public Component GetComponent(Type type)
    {
        foreach (Component c in m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
        return null;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public T[] GetComponents<T>()
    {
        List<T> r = new List<T>();
        foreach (Component c in m_comps) if (!c.m_destroyed && c is T t) r.Add(t);
        return r.ToArray();
    }

    // Depth first from this object, active objects only.
    public T GetComponentInChildren<T>()
    {
        foreach (GameObject g in EngineLoop.Subtree(this, false))
        {
            Component c = g.GetComponent(typeof(T));
            if ((object)c != null) return (T)(object)c;
        }
        return default(T);
    }

    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        List<T> r = new List<T>();
        foreach (GameObject g in EngineLoop.Subtree(this, includeInactive)) r.AddRange(g.GetComponents<T>());
        return r.ToArray();
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

    // Inactive objects receive nothing, as in Unity.
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        if (!EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver! (" + m_name + ")");
    }

    // "Name" or "Root/Child/..." (a leading '/' asks for a root); active objects only.
    public static GameObject Find(string name)
    {
        bool rootOnly = name.StartsWith("/");
        string path = name.TrimStart('/');
        int slash = path.IndexOf('/');
        string first = slash < 0 ? path : path.Substring(0, slash);
        foreach (GameObject g in EngineLoop.s_objects.ToArray())
        {
            if (g.m_destroyed || g.m_name != first || (rootOnly && (object)g.m_tr.m_parent != null)) continue;
            Transform t = slash < 0 ? g.m_tr : g.m_tr.Find(path.Substring(slash + 1));
            if ((object)t != null && t.m_go.activeInHierarchy) return t.m_go;
        }
        return null;
    }
}

public class Component : Object
{
    internal GameObject m_go;

    public GameObject gameObject => m_go;
    public Transform transform => m_go?.transform;
    public Collider collider => m_go.collider;
    public T GetComponent<T>() => m_go.GetComponent<T>();
    public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName) => m_go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => m_go.SendMessage(methodName, value);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => m_go.SendMessage(methodName, value, options);
    internal virtual void CopyFrom(Component src) { }
}

public class Behaviour : Component
{
    internal bool m_enabled = true;

    public bool enabled
    {
        get => m_enabled;
        set
        {
            if (m_enabled == value) return;
            m_enabled = value;
            if (this is MonoBehaviour mb && mb.m_awoken && m_go.Live) EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable", null);
        }
    }

    internal override void CopyFrom(Component src) => m_enabled = ((Behaviour)src).m_enabled;
}

public class MonoBehaviour : Behaviour
{
    internal bool m_awoken, m_started;

    // Runs to the first yield now, then a step each frame; deactivating the object stops it.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!m_go.Live)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + m_go.m_name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine(this, routine);
        EngineLoop.s_routines.Add(c);
        c.Run(true);
        return c;
    }

    /// <summary>
    /// Unity also has StopCoroutine and a by-name StartCoroutine; this stub offers only
    /// StartCoroutine with an IEnumerator and this method.
    /// </summary>
    public void StopAllCoroutines()
    {
        foreach (Coroutine c in EngineLoop.s_routines.ToArray()) if (ReferenceEquals(c.m_owner, this)) c.Stop();
    }

    public static void print(object message) => Debug.Log(message);
}

// World space composes positions and scales only (no rotation).
public class Transform : Component
{
    internal Transform m_parent;
    internal readonly List<Transform> m_children = new List<Transform>();
    internal Vector3 m_pos, m_scale = Vector3.one;

    public Vector3 localPosition { get => m_pos; set => m_pos = value; }
    public Vector3 localScale { get => m_scale; set => m_scale = value; }
    internal Vector3 lossyScale => (object)m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale);

    /// <summary>
    /// Unity's Transform exposes position and lossyScale publicly, together with rotation; here
    /// both are internal, so outside code sees only local position and scale.
    /// </summary>
    internal Vector3 position
    {
        get => (object)m_parent == null ? m_pos : m_parent.position + Vector3.Scale(m_parent.lossyScale, m_pos);
        set => m_pos = (object)m_parent == null ? value : Div(value - m_parent.position, m_parent.lossyScale);
    }

    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

    // Setting the parent keeps the world position and scale, as in Unity.
    public Transform parent { get => m_parent; set => SetParent(value, true); }

    internal void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, m_parent)) return;
        for (Transform a = p; (object)a != null; a = a.m_parent)
        {
            if (ReferenceEquals(a, this)) { Debug.LogError("SetParent: " + name + " cannot be its own ancestor"); return; }
        }
        Vector3 wp = position, ws = lossyScale;
        bool was = m_go.Live;
        m_parent?.m_children.Remove(this);
        m_parent = p;
        p?.m_children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            m_scale = Div(ws, (object)p == null ? Vector3.one : p.lossyScale);
        }
        if (m_go.Live != was) EngineLoop.Activation(m_go, !was);
    }

    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];

    // "A/B" paths through children, inactive ones included.
    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            t = t.m_children.Find(c => c.m_go.m_name == part);
            if ((object)t == null) return null;
        }
        return t;
    }

    public Transform FindChild(string name) => Find(name);
}
