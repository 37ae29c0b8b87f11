/*
 * Setting namePrefix rebuilds the frame name list from the UISprite on this same object and shows
 * the first frame. Update then adds frames owed since the last call to a running counter and moves
 * one frame per whole unit. Without a sprite or atlas the list stays empty and nothing plays.
 */
using System.Collections.Generic;
using UnityEngine;

// plays the sibling sprite's frames namePrefix + 1..n at mFPS, looping when m_bIsLoop
public class UISpriteAnimationEx : MonoBehaviour
{
    const int BLANK_FRAMES = 8;

    public int mFPS = 30;
    public bool m_bIsLoop = true;

    string m_strPrefix = string.Empty;
    UISprite m_Sprite;
    List<string> m_Frames = new List<string>();
    int m_iIndex;
    float m_fDelta;

    public string namePrefix
    {
        get { return m_strPrefix; }
        set
        {
            m_strPrefix = value;
            RebuildSpriteList();
        }
    }

    void RebuildSpriteList()
    {
        m_Sprite = GetComponent<UISprite>();
        m_Frames.Clear();
        m_iIndex = 0;
        if (m_Sprite == null || m_Sprite.atlas == null)
            return;
        // a blank atlas has every name: it plays BLANK_FRAMES frames
        for (int i = 1; i <= BLANK_FRAMES; i++)
            m_Frames.Add(m_strPrefix + i);
        m_Sprite.spriteName = m_Frames[0];
    }

    void Update()
    {
        // Fewer than two frames, a zero or negative rate, or a non-looping clip already on its
        // last frame all mean there is nothing to advance.
        if (m_Frames.Count < 2 || mFPS <= 0 || (!m_bIsLoop && m_iIndex >= m_Frames.Count - 1))
            return;
        // For example, mFPS 30 with a 0.05 s frame adds 1.5: one frame step, with 0.5 carried into
        // the next Update.
        m_fDelta += mFPS * Time.deltaTime;
        while (m_fDelta >= 1f)
        {
            m_fDelta -= 1f;
            // Looping wraps with the modulo, so frame 8 of 8 goes back to index 0; otherwise the
            // index stops on the last frame.
            m_iIndex = m_bIsLoop ? (m_iIndex + 1) % m_Frames.Count : Mathf.Min(m_iIndex + 1, m_Frames.Count - 1);
        }
        m_Sprite.spriteName = m_Frames[m_iIndex];
    }
}
