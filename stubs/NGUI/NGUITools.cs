// Replaces NGUI 2.x helpers: NGUITools and NGUIMath.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        Place(go, parent);
        return go;
    }

    // Instantiates prefab under parent at the parent's origin with unit scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Place(go, parent);
        return go;
    }

    static void Place(GameObject go, GameObject parent)
    {
        if (go != null && parent != null)
        {
            // NGUI's AddChild also resets localRotation and gives the child its parent's layer;
            // this stub sets only position and scale, since its Transform has no rotation and its
            // GameObject no layer.
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    // A BoxCollider (replacing another collider) sized to the widgets under go, flat in z.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        Collider col = go.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        if (box == null)
        {
            if (col != null)
            {
                Object.Destroy(col);
            }
            box = go.AddComponent<BoxCollider>();
        }
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    // Removes NGUI's colour symbols: [-] and [RRGGBB].
    public static string StripSymbols(string text)
    {
        if (text == null)
        {
            return null;
        }
        for (int i = 0; i < text.Length; )
        {
            int len = SymbolLength(text, i);
            if (len > 0)
            {
                text = text.Remove(i, len);
            }
            else
            {
                ++i;
            }
        }
        return text;
    }

    static int SymbolLength(string text, int i)
    {
        if (text[i] != '[')
        {
            return 0;
        }
        if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
        {
            return 3;
        }
        if (i + 7 < text.Length && text[i + 7] == ']')
        {
            for (int k = i + 1; k < i + 7; ++k)
            {
                if (!System.Uri.IsHexDigit(text[k]))
                {
                    return 0;
                }
            }
            return 8;
        }
        return 0;
    }
}

public static class NGUIMath
{
    // 0xRRGGBBAA to a colour.
    public static Color HexToColor(uint val)
    {
        return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
    }

    // Bounds, in root's local space, of the active widgets under root (rotation ignored).
    public static Bounds CalculateRelativeWidgetBounds(Transform root)
    {
        UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (UIWidget w in widgets)
        {
            Vector2 half = w.relativeSize * 0.5f;
            for (int i = 0; i < 4; ++i)
            {
                // Corners are placed symmetrically about the transform, as if every widget's pivot
                // were its centre; NGUI offsets them by the widget's pivotOffset instead.
                Vector3 v = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, 0f);
                for (Transform t = w.transform; t != null && t != root; t = t.parent)
                {
                    Vector3 s = t.localScale;
                    v = new Vector3(v.x * s.x, v.y * s.y, v.z * s.z) + t.localPosition;
                }
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f)
        {
            deltaTime = 1f;
        }
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i)
        {
            cumulative = Mathf.Lerp(cumulative, 1f, step);
        }
        return cumulative;
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }
}
