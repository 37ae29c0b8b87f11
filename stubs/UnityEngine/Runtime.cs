// Stands in for the Unity 4 engine's statics: Application, Screen, Debug, PlayerPrefs, Resources (text prefabs, text assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine;

public static class Application
{
    static string s_dataPath;
    public static int targetFrameRate = -1;
    public static bool runInBackground;
    public static string loadedLevelName { get; internal set; } = "";

    // A folder beside the game's assembly; the host and tests may point it elsewhere.
    public static string persistentDataPath
    {
        get
        {
            s_dataPath = s_dataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
            Directory.CreateDirectory(s_dataPath);
            return s_dataPath;
        }
        set { s_dataPath = value; PlayerPrefs.Reload(); }
    }

    // Takes effect at the end of the frame: roots not kept by DontDestroyOnLoad go, survivors get OnLevelWasLoaded.
    public static void LoadLevel(string name) { EngineLoop.s_level = name; }
}

public static class Screen
{
    public static int sleepTimeout = SleepTimeout.SystemSetting;
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
}

public static class Debug
{
    public static void Log(object message) => Write("Log", message);
    public static void LogWarning(object message) => Write("Warning", message);
    public static void LogError(object message) => Write("Error", message);
    public static void LogException(Exception exception) => Write("Exception", exception);

    // One line each on standard output.
    static void Write(string level, object message) =>
        Console.Out.WriteLine("[" + level + "] " + (message ?? "Null").ToString().Replace("\r", "").Replace("\n", "\\n"));
}

// Kept in PlayerPrefs.txt under persistentDataPath, read on first use; every change is written at once.
public static class PlayerPrefs
{
    static Dictionary<string, string> s_map;

    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

    static Dictionary<string, string> Map
    {
        get
        {
            if (s_map != null) return s_map;
            s_map = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) s_map[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            }
            return s_map;
        }
    }

    // Forget what was read: the next access re-reads the file (a "restart").
    public static void Reload() { s_map = null; }

    static string Get(string key, char type) => Map.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;

    static void Set(string key, string value)
    {
        Map[key] = value;
        Save();
    }

    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), out int v) ? v : defaultValue;
    public static void SetString(string key, string value) => Set(key, "s" + value);
    public static void SetInt(string key, int value) => Set(key, "i" + value);

    public static void Save()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in Map) sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
        File.WriteAllText(FilePath, sb.ToString());
    }
}

// A text file in Resources: its name without the extension, and its text.
public class TextAsset : Object
{
    public string text { get; internal set; }
}

// Resources/<path>.prefab beside the game (one line per object: indent, name or "quoted name", component types),
// a template outside the scene; other asset types give blank placeholders. Same path and type, same object.
// LoadAll gives the text assets (.txt) of a folder.
public static class Resources
{
    internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
    static Dictionary<string, Type> s_types;

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    public static T[] LoadAll<T>(string path) where T : Object
    {
        List<T> all = new List<T>();
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        // Only TextAsset is served here, and only from the folder's own .txt files, so any other T
        // gives an empty array. Unity instead returns the folder's assets of type T, and also
        // counts files such as .json or .xml as text assets.
        if (typeof(T) == typeof(TextAsset) && Directory.Exists(dir))
            foreach (string file in Directory.GetFiles(dir, "*.txt"))
                all.Add(new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) } as T);
        return all.ToArray();
    }

    public static Object Load(string path, Type type)
    {
        type = type ?? typeof(Object);
        string key = type.FullName + "|" + path;
        if (s_cache.TryGetValue(key, out Object o) && !o.m_destroyed) return o;
        o = Make(path, type);
        if ((object)o != null) s_cache[key] = o;
        return o;
    }

    static Object Make(string path, Type type)
    {
        bool component = typeof(Component).IsAssignableFrom(type);
        string file = Locate(path + ".prefab");
        if (file != null)
        {
            GameObject go = Build(file);
            return component ? go.GetComponent(type) : go;
        }
        // With no prefab found, Unity's Resources.Load returns null without logging. Here a
        // concrete component type gets a new GameObject named after the last path segment
        // ("UI/Bar" gives "Bar") that carries that component. Only other types log an error and
        // give null.
        if (!component || type.IsAbstract)
        {
            Debug.LogError("Resources.Load: no " + type.Name + " at Resources/" + path);
            return null;
        }
        return new GameObject(path.Substring(path.LastIndexOf('/') + 1), true).AddComponent(type);
    }

    // Case-insensitive like Unity's Resources.
    static string Locate(string rel)
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
        string exact = Path.Combine(dir, rel);
        if (File.Exists(exact)) return exact;
        string[] parts = rel.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            if (!Directory.Exists(dir)) return null;
            string found = null;
            IEnumerable<string> entries = i == parts.Length - 1 ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
            foreach (string e in entries) if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { found = e; break; }
            if (found == null) return null;
            dir = found;
        }
        return dir;
    }

    static GameObject Build(string file)
    {
        GameObject root = null;
        List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
        char[] ws = { ' ', '\t' };
        foreach (string raw in File.ReadAllLines(file))
        {
            string line = raw.TrimEnd();
            string rest = line.TrimStart(ws);
            if (rest.Length == 0) continue;
            int indent = line.Length - rest.Length;
            string name;
            if (rest[0] == '"')
            {
                int q = rest.IndexOf('"', 1);
                name = rest.Substring(1, q - 1);
                rest = rest.Substring(q + 1);
            }
            else
            {
                int sp = rest.IndexOfAny(ws);
                name = sp < 0 ? rest : rest.Substring(0, sp);
                rest = sp < 0 ? "" : rest.Substring(sp);
            }
            GameObject go = new GameObject(name, true);
            while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
            if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
            else if ((object)root == null) root = go;
            else Debug.LogError("Prefab " + file + ": more than one root (" + name + ")");
            stack.Add(new KeyValuePair<int, GameObject>(indent, go));
            foreach (string tn in rest.Split(ws, StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = FindType(tn);
                if (t == null) Debug.LogError("Prefab " + file + ": unknown component type " + tn);
                else if (t != typeof(Transform)) go.AddComponent(t);
            }
        }
        if ((object)root != null) Wire(root);
        return root;
    }

    static Type FindType(string name)
    {
        if (s_types != null && s_types.TryGetValue(name, out Type t)) return t;
        s_types = new Dictionary<string, Type>();
        HashSet<string> seen = new HashSet<string>();
        Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
        while (todo.Count > 0)
        {
            Assembly a = todo.Dequeue();
            if (!seen.Add(a.FullName)) continue;
            bool engine = a == typeof(Object).Assembly;
            if (!engine && Array.Find(a.GetReferencedAssemblies(), r => r.Name == "UnityEngine") == null) continue;
            foreach (AssemblyName r in a.GetReferencedAssemblies())
            {
                if (seen.Contains(r.FullName)) continue;
                try { todo.Enqueue(Assembly.Load(r)); } catch (Exception) { }
            }
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
            foreach (Type x in types)
            {
                if (x != null && !x.IsAbstract && !x.IsGenericTypeDefinition && typeof(Component).IsAssignableFrom(x)) s_types.TryAdd(x.Name, x);
            }
        }
        return s_types.GetValueOrDefault(name);
    }

    // Null public/[SerializeField] GameObject or Component fields (and arrays) of game MonoBehaviours point at the
    // nearest descendant named as the field (arrays: field0, field1, ...); a blank child is made where none is listed.
    static void Wire(GameObject root)
    {
        Queue<KeyValuePair<GameObject, int>> todo = new Queue<KeyValuePair<GameObject, int>>();
        foreach (GameObject g in EngineLoop.Subtree(root, true)) todo.Enqueue(new KeyValuePair<GameObject, int>(g, 0));
        while (todo.Count > 0)
        {
            KeyValuePair<GameObject, int> item = todo.Dequeue();
            foreach (Component c in item.Key.m_comps.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t.Assembly.GetName().Name != "NGUI"; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (Cloner.Serialized(f)) WireField(c, f, item.Value, todo);
                    }
                }
            }
        }
    }

    static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

    static void WireField(Component c, FieldInfo f, int depth, Queue<KeyValuePair<GameObject, int>> todo)
    {
        Type ft = f.FieldType;
        if (ft.IsArray && ft.GetArrayRank() == 1 && IsRef(ft.GetElementType()))
        {
            Array a = (Array)f.GetValue(c);
            if (a == null)
            {
                int n = 0;
                while ((object)Near(c.transform, f.Name + n) != null) n++;
                a = Array.CreateInstance(ft.GetElementType(), n);
                f.SetValue(c, a);
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a.GetValue(i) == null) a.SetValue(Ref(c.m_go, f.Name + i, ft.GetElementType(), depth, todo), i);
            }
        }
        else if (IsRef(ft) && f.GetValue(c) == null) f.SetValue(c, Ref(c.m_go, f.Name, ft, depth, todo));
    }

    static object Ref(GameObject owner, string name, Type type, int depth, Queue<KeyValuePair<GameObject, int>> todo)
    {
        Transform d = Near(owner.transform, name);
        if ((object)d == null)
        {
            // Unity leaves an unassigned prefab reference null. Here a blank child is made and
            // given the component, unless the owner sits at wiring depth 4 or the type is
            // abstract, so made children never nest past four levels.
            if (depth >= 4 || (type.IsAbstract && type != typeof(GameObject))) return null;
            GameObject g = new GameObject(name, true);
            g.transform.SetParent(owner.transform, false);
            d = g.transform;
        }
        if (type == typeof(GameObject)) return d.m_go;
        Component comp = d.m_go.GetComponent(type);
        if ((object)comp == null && !type.IsAbstract)
        {
            comp = d.m_go.AddComponent(type);
            todo.Enqueue(new KeyValuePair<GameObject, int>(d.m_go, depth + 1));
        }
        return comp;
    }

    // Nearest descendant of that name (breadth first).
    static Transform Near(Transform t, string name)
    {
        Queue<Transform> q = new Queue<Transform>(t.m_children);
        while (q.Count > 0)
        {
            Transform x = q.Dequeue();
            if (x.m_go.m_name == name) return x;
            foreach (Transform c in x.m_children) q.Enqueue(c);
        }
        return null;
    }
}
