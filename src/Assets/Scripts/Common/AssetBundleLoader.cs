using UnityEngine;

// prefabs and atlases from Resources
public static class AssetBundleLoader
{
    public delegate void DelegateAdded(GameObject go);
    public delegate void DelegateAtlas(UIAtlas atlas, UISprite sprite);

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

    // synchronous: the sprite gets the atlas (a blank placeholder: art has no file), then the callback runs
    public static void LoadAtlas(string path, UISprite sprite, DelegateAtlas callback)
    {
        UIAtlas atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
        if (sprite != null)
            sprite.atlas = atlas;
        if (callback != null)
            callback(atlas, sprite);
    }

    // no bundles here: the placeholders stay with Resources
    public static void UnloadAssetBundle(string name, bool bAll)
    {
    }
}
