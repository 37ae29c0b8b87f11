// Replaces NGUI 2.x controls: UIInput, UIPopupList, UIButton, UIImageButton, UIButtonMessage, UIPanel, UIScrollBar.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only stores text and swaps in the label's default text; unlike NGUI's UIInput, no keyboard
/// typing, caret or validation happens here.
/// </summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    string mText = "";
    string mDefaultText = "";
    bool mDoInit = true;

    void Init()
    {
        if (mDoInit)
        {
            mDoInit = false;
            if (label == null)
            {
                label = GetComponentInChildren<UILabel>();
            }
            if (label != null)
            {
                mDefaultText = label.text;
            }
        }
    }

    // The typed text; the label shows it, or the default text when it is empty.
    public string text
    {
        get { Init(); return mText; }
        set
        {
            Init();
            mText = value ?? "";
            if (label != null)
            {
                label.text = mText.Length == 0 && !selected ? mDefaultText : mText;
            }
        }
    }

    public bool selected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (!value && UICamera.selectedObject == gameObject)
            {
                UICamera.selectedObject = null;
            }
            else if (value)
            {
                UICamera.selectedObject = gameObject;
            }
        }
    }

    void Start()
    {
        Init();
    }

    void OnSelect(bool isSelected)
    {
        text = mText;
    }
}

public class UIPopupList : MonoBehaviour
{
    public delegate void OnSelectionChange(string item);

    public List<string> items = new List<string>();
    public UILabel textLabel;
    public OnSelectionChange onSelectionChange;
    string mSelectedItem;
    GameObject mChild;

    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                if (textLabel != null)
                {
                    textLabel.text = value;
                }
                if (onSelectionChange != null)
                {
                    onSelectionChange(mSelectedItem);
                }
                if (textLabel == null)
                {
                    mSelectedItem = null;
                }
            }
        }
    }

    void Start()
    {
        if (textLabel != null && string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
        {
            selection = items[0];
        }
    }

    // Opens the list: a child "Drop-down List" holding one touchable label per item, named as the item.
    void OnClick()
    {
        if (mChild == null && items.Count > 0)
        {
            mChild = NGUITools.AddChild(gameObject);
            mChild.name = "Drop-down List";
            foreach (string s in items)
            {
                GameObject go = NGUITools.AddChild(mChild);
                go.name = s;
                go.AddComponent<UILabel>().text = s;
                go.AddComponent<Item>().popup = this;
                NGUITools.AddWidgetCollider(go);
            }
        }
        else
        {
            Close();
        }
    }

    void OnSelect(bool isSelected)
    {
        if (!isSelected)
        {
            Close();
        }
    }

    void Close()
    {
        if (mChild != null)
        {
            Destroy(mChild);
            mChild = null;
        }
    }

    public class Item : MonoBehaviour
    {
        public UIPopupList popup;

        void OnPress(bool isPressed)
        {
            if (isPressed && popup != null)
            {
                popup.selection = GetComponent<UILabel>().text;
                popup.Close();
            }
        }
    }
}

/// <summary>
/// Empty in this stub; NGUI's UIButton tints its target widget on hover and press.
/// </summary>
public class UIButton : MonoBehaviour
{
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    /// <summary>
    /// Never applied in this stub, unlike NGUI, which shows it on hover.
    /// </summary>
    public string hoverSprite;
    public string pressedSprite;

    void Awake()
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }
    }

    void OnEnable()
    {
        UpdateImage();
    }

    // An empty name (a skin not set yet) leaves the sprite as it is.
    void SetSprite(string name)
    {
        if (target != null && !string.IsNullOrEmpty(name))
        {
            target.spriteName = name;
            target.MakePixelPerfect();
        }
    }

    public void UpdateImage()
    {
        SetSprite(normalSprite);
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            SetSprite(pressedSprite);
        }
        else
        {
            UpdateImage();
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    // The game uses only OnClick.
    public enum Trigger
    {
        OnClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    // Sends functionName with this button's gameObject to target (this object when none), receiver not required.
    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// Empty in this stub; NGUI's UIPanel gathers and draws its child widgets.
/// </summary>
public class UIPanel : MonoBehaviour
{
}

/// <summary>
/// Empty in this stub; NGUI's UIScrollBar has a value and a draggable thumb.
/// </summary>
public class UIScrollBar : MonoBehaviour
{
}
