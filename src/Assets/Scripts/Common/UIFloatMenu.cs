/*
 * Builds a context menu under a parent in two calls: the static Create makes the object and its
 * background and records the static instance; the instance Create then adds one button per key,
 * spaced downward, and shows the menu. Each button is wired to OnItem through RegistObjectMessage.
 * EnableItem switches a button's collider and greys its label; a pick is reported through
 * onSelectionChange. Close destroys the instance.
 */
using System.Collections.Generic;
using UnityEngine;

// the context menu: items show UILabelEx.Get(key); picking an enabled one closes the menu and reports its text
public class UIFloatMenu : MonoBehaviour
{
    const int ITEM_HEIGHT = 50;

    /// <summary>
    /// Each static Create replaces this reference, so only the newest menu is reachable through
    /// Instance and Close.
    /// </summary>
    static UIFloatMenu m_Instance;

    public GameObject target;
    public System.Action<string> onSelectionChange;

    UIAtlas m_Atlas;
    string m_strButton;
    Dictionary<string, UILabel> m_Items = new Dictionary<string, UILabel>();

    public static UIFloatMenu Instance
    {
        get { return m_Instance != null ? m_Instance : null; }
    }

    public bool IsOpen
    {
        get { return gameObject.activeSelf; }
    }

    public static void Create(GameObject parent, UIAtlas atlas, string bgSprite, string buttonSprite)
    {
        GameObject go = new GameObject("UIFloatMenu");
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        m_Instance = go.AddComponent<UIFloatMenu>();
        m_Instance.m_Atlas = atlas;
        m_Instance.m_strButton = buttonSprite;
        GameObject bg = new GameObject("Background");
        bg.transform.parent = go.transform;
        UISprite sp = bg.AddComponent<UISprite>();
        sp.atlas = atlas;
        sp.spriteName = bgSprite;
    }

    public void Create(UIFont font, int fontSize, string[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = new GameObject("Item" + i);
            item.transform.parent = transform;
            // Items are 50 units apart going down, so item 2 sits at y = -100, and z = -1 puts
            // them in front of the background.
            item.transform.localPosition = new Vector3(0, -i * ITEM_HEIGHT, -1);
            UISprite sp = item.AddComponent<UISprite>();
            sp.atlas = m_Atlas;
            sp.spriteName = m_strButton;
            NGUITools.AddWidgetCollider(item);
            GameObject text = new GameObject("Label");
            text.transform.parent = item.transform;
            UILabel lb = text.AddComponent<UILabel>();
            lb.font = font;
            lb.text = UILabelEx.Get(items[i]);
            GlobalMethod.RegistObjectMessage(item, gameObject, "OnItem");
            // The map is keyed by the raw key while the label shows the translated text; a
            // duplicate key points to the later item only.
            m_Items[items[i]] = lb;
        }
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // keys not in the menu are ignored
    public void EnableItem(string key, bool bEnable)
    {
        UILabel lb;
        if (!m_Items.TryGetValue(key, out lb))
            return;
        // The collider sits on the item object, which is the label's parent, as added by
        // AddWidgetCollider.
        lb.transform.parent.GetComponent<Collider>().enabled = bEnable;
        lb.color = bEnable ? Color.white : Color.grey;
    }

    void OnItem(GameObject item)
    {
        // A disabled item is ignored here as well, so the menu stays open.
        if (!item.GetComponent<Collider>().enabled)
            return;
        // The reported value is the label's displayed text after UILabelEx.Get, not the key it was
        // created from.
        string text = item.GetComponentInChildren<UILabel>().text;
        Hide();
        if (onSelectionChange != null)
            onSelectionChange(text);
    }

    public static void Close()
    {
        if (Instance != null)
            Destroy(Instance.gameObject);
        m_Instance = null;
    }
}
