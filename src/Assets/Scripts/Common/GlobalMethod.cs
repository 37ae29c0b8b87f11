/*
 * Shared UI helpers used by the window classes. RegistObjectMessage wires a touch on one object to
 * a method call on another; MasterWnd, MessageBox and UIFloatMenu all rely on it. The frame-effect
 * helpers create and remove looping sprite-animation children. CreateEffectAnimation finds an
 * existing effect by name, so DeleteEffectAnimation detaches children at once to keep that lookup
 * accurate. The rest format numbers, relative times, colour markup and sprite sizes.
 */
using System;
using UnityEngine;

public static class GlobalMethod
{
    // a touch on button sends func(button) to target
    public static void RegistObjectMessage(GameObject button, GameObject target, string func, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool bOnly = false)
    {
        // An existing UIButtonMessage with the same trigger and function is reused, so registering
        // twice retargets it instead of adding a second one that would fire twice.
        UIButtonMessage msg = null;
        foreach (UIButtonMessage m in button.GetComponents<UIButtonMessage>())
            if (m.trigger == trigger && m.functionName == func)
                msg = m;
        if (msg == null)
            msg = button.AddComponent<UIButtonMessage>();
        msg.target = target;
        msg.functionName = func;
        msg.trigger = trigger;
    }

    public static void SetImageButtonSkin(UIImageButton button, string normal, string hover, string pressed)
    {
        button.normalSprite = normal;
        button.hoverSprite = hover;
        button.pressedSprite = pressed;
        // When no target is set, the first UISprite under the button becomes the one whose sprite
        // is swapped.
        if (button.target == null)
            button.target = button.GetComponentInChildren<UISprite>();
        button.UpdateImage();
    }

    public static string FormatValue(int value)
    {
        // Integer division drops the rest: 123456 gives 12 with the ten-thousand suffix, while
        // 99999 is shown in full.
        if (value >= 100000)
            return UILabelEx.Format("{0}万", value / 10000);
        return value.ToString();
    }

    // time: seconds since 1970 (UTC)
    public static string TimeFromNow(int time)
    {
        // A time in the future gives a negative span that matches no threshold, so it falls
        // through to the last text.
        TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time);
        if (span.TotalDays >= 1)
            return UILabelEx.Format("{0}天前", (int)span.TotalDays);
        if (span.TotalHours >= 1)
            return UILabelEx.Format("{0}小时前", (int)span.TotalHours);
        if (span.TotalMinutes >= 1)
            return UILabelEx.Format("{0}分钟前", (int)span.TotalMinutes);
        return UILabelEx.Get("刚刚");
    }

    public static string GetFirstChar(string text)
    {
        // When the first char is a surrogate, two chars are taken so a surrogate pair is not cut;
        // null or empty text gives an empty string.
        return string.IsNullOrEmpty(text) ? string.Empty : text.Substring(0, char.IsSurrogate(text[0]) ? 2 : 1);
    }

    public static string SetStringColor(string text, string hex)
    {
        // The text is wrapped in NGUI colour markup, where "[-]" ends the colour: "abc" with
        // "ff0000" becomes "[ff0000]abc[-]".
        return "[" + hex + "]" + text + "[-]";
    }

    public static void AdjustIconSize(UISprite sp, int width, int height)
    {
        sp.transform.localScale = new Vector3(width, height, 1);
    }

    // 0 for a side keeps the sprite's aspect
    public static void ScaleSprite(UISprite sp, int width, int height)
    {
        // MakePixelPerfect first resets the scale to the sprite's native size, and the missing
        // side is derived from that ratio.
        sp.MakePixelPerfect();
        Vector3 scale = sp.transform.localScale;
        float w = width > 0 ? width : (height > 0 && scale.y != 0 ? scale.x * height / scale.y : scale.x);
        // For a 40x20 native sprite, width 80 with height 0 gives height 20*80/40 = 40; with both
        // sides 0 the native size stays.
        float h = height > 0 ? height : (width > 0 && scale.x != 0 ? scale.y * width / scale.x : scale.y);
        sp.transform.localScale = new Vector3(w, h, 1);
    }

    public static void CreateEffectAnimation(GameObject parent, string path, string prefix, bool bFlip, float fScale, string name)
    {
        CreateEffectAnimation(parent, path, prefix, Vector3.zero, 0, bFlip, fScale, name);
    }

    // a looping frame effect child; one of that name at most
    public static void CreateEffectAnimation(GameObject parent, string path, string prefix, Vector3 offset, int rot, bool bFlip, float fScale, string name)
    {
        // The check is by child name, so asking again for an existing effect does nothing.
        if (parent.transform.Find(name) != null)
            return;
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = offset;
        // A negative x scale mirrors the effect horizontally without changing its size.
        go.transform.localScale = new Vector3(bFlip ? -fScale : fScale, fScale, 1);
        UISprite sp = go.AddComponent<UISprite>();
        AssetBundleLoader.LoadAtlas(path, sp, null);
        UISpriteAnimationEx anim = go.AddComponent<UISpriteAnimationEx>();
        anim.mFPS = 10;
        anim.m_bIsLoop = true;
        anim.namePrefix = prefix;
    }

    public static void DeleteEffectAnimation(GameObject parent)
    {
        // taken out at once: a new effect may be made in the same frame
        for (int i = parent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            if (child.GetComponent<UISpriteAnimationEx>() != null)
            {
                // Unity's Destroy only acts at the end of the frame, so without detaching, the
                // name check in CreateEffectAnimation would still find the child and skip creating
                // the new effect.
                child.transform.parent = null;
                UnityEngine.Object.Destroy(child);
            }
        }
    }
}
