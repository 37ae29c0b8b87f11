using System.Collections.Generic;
using UnityEngine;

// prefabs and atlases from Resources
public static class AssetBundleLoader
{
    public delegate void DelegateAdded(GameObject go);
    public delegate void DelegateAtlas(UIAtlas atlas, UISprite sprite);

    static Dictionary<string, UIAtlas> m_Atlases = new Dictionary<string, UIAtlas>();

    // instantiates the prefab under parent (a root object when null), sends it Ready(param), then onFinish(go)
    public static void AddChild(GameObject parent, string path, object param, DelegateAdded onFinish)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
            return;
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        go.SendMessage("Ready", param, SendMessageOptions.DontRequireReceiver);
        if (onFinish != null)
            onFinish(go);
    }

    // synchronous: the sprite gets the atlas, then the callback runs
    public static void LoadAtlas(string path, UISprite sprite, DelegateAtlas callback)
    {
        UIAtlas atlas;
        if (!m_Atlases.TryGetValue(path, out atlas) || atlas == null)
        {
            atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
            if (atlas == null)
            {
                GameObject go = new GameObject(path);
                Object.DontDestroyOnLoad(go);
                atlas = go.AddComponent<UIAtlas>();
            }
            m_Atlases[path] = atlas;
        }
        if (sprite != null)
            sprite.atlas = atlas;
        if (callback != null)
            callback(atlas, sprite);
    }

    public static void UnloadAssetBundle(string name, bool bAll)
    {
        m_Atlases.Remove(name);
    }
}
