// Replaces NGUI 2.x widgets: UIWidget, UILabel, UISprite, UISlicedSprite, UIAtlas, UIFont.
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

    // Art is blank, without a pixel size: the scale stays.
    public void MakePixelPerfect()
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

// Atlases are blank placeholders (art has no file): every name gives a blank sprite, without size or padding.
public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name = "";
        public float paddingLeft = 0f;
        public float paddingRight = 0f;
        public float paddingTop = 0f;
        public float paddingBottom = 0f;
    }

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        Sprite blank = new Sprite();
        blank.name = name;
        return blank;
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

    // The atlas entry of spriteName.
    public UIAtlas.Sprite sprite
    {
        get
        {
            if (mSprite == null && mAtlas != null)
            {
                mSprite = mAtlas.GetSprite(mSpriteName);
            }
            return mSprite;
        }
    }
}

public class UISlicedSprite : UISprite
{
}
