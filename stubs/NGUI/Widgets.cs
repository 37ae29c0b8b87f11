// Replaces NGUI 2.x widgets: UIWidget, UILabel, UISprite, UISlicedSprite, UIAtlas, UIFont.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    // Size in the widget's own scaled units (the transform's scale gives pixels), pivot at the centre.
    public virtual Vector2 relativeSize
    {
        get { return new Vector2(1f, 1f); }
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    UIFont mFont;
    string mText = "";

    public UIFont font
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // Printed size in font-size units: the widest line (half an em for ASCII, one em otherwise) by the line count.
    public override Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(mText))
            {
                return new Vector2(1f, 1f);
            }
            string[] lines = NGUITools.StripSymbols(mText).Split('\n');
            float w = 0f;
            foreach (string line in lines)
            {
                float lw = 0f;
                foreach (char c in line)
                {
                    lw += c < 128 ? 0.5f : 1f;
                }
                w = Mathf.Max(w, lw);
            }
            return new Vector2(Mathf.Max(w, 1f), lines.Length);
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name = "";
        public Rect outer = new Rect(0f, 0f, 0f, 0f);
        // Relative to the trimmed width/height, as in NGUI.
        public float paddingLeft = 0f;
        public float paddingRight = 0f;
        public float paddingTop = 0f;
        public float paddingBottom = 0f;
    }

    public List<Sprite> spriteList = new List<Sprite>();

    // A blank (placeholder) atlas holds every name as a blank sprite; a filled one gives null for an unknown name.
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (Sprite s in spriteList)
        {
            if (s.name == name)
            {
                return s;
            }
        }
        if (spriteList.Count == 0)
        {
            Sprite blank = new Sprite();
            blank.name = name;
            return blank;
        }
        return null;
    }
}

public class UISprite : UIWidget
{
    UIAtlas mAtlas;
    string mSpriteName = "";
    UIAtlas.Sprite mSprite;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas != value)
            {
                mAtlas = value;
                mSprite = null;
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            value = value ?? "";
            if (mSpriteName != value)
            {
                mSpriteName = value;
                mSprite = null;
            }
        }
    }

    // The atlas entry of spriteName; an unknown name falls back to the atlas's first sprite, as NGUI does.
    public UIAtlas.Sprite sprite
    {
        get
        {
            if (mSprite == null && mAtlas != null)
            {
                mSprite = mAtlas.GetSprite(mSpriteName);
                if (mSprite == null && mAtlas.spriteList.Count > 0)
                {
                    mSprite = mAtlas.spriteList[0];
                    mSpriteName = mSprite.name;
                }
            }
            return mSprite;
        }
    }

    // Scale to the sprite's pixel size (sign kept); a blank sprite has no size and keeps the scale.
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = sprite;
        if (sp == null || sp.outer.width <= 0f || sp.outer.height <= 0f)
        {
            return;
        }
        Vector3 scale = transform.localScale;
        scale.x = Mathf.RoundToInt(sp.outer.width) * (scale.x < 0f ? -1f : 1f);
        scale.y = Mathf.RoundToInt(sp.outer.height) * (scale.y < 0f ? -1f : 1f);
        scale.z = 1f;
        transform.localScale = scale;
    }
}

public class UISlicedSprite : UISprite
{
}
