// Replaces NGUI 2.x tweens: UITweener, TweenPosition, SpringPanel (they move over frames, in Update).
using UnityEngine;

/// <summary>
/// Plays each tween once with linear timing. NGUI's UITweener also offers looping, ping-pong,
/// easing and a start delay.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public delegate void OnFinished(UITweener tween);

    public float duration = 1f;
    public OnFinished onFinished;
    float mFactor = 0f;

    // Advances by deltaTime / duration each frame; at the end samples 1, calls onFinished and disables itself.
    void Update()
    {
        mFactor += (duration > 0f ? 1f / duration : 1000f) * Time.deltaTime;
        if (mFactor < 1f)
        {
            OnUpdate(mFactor, false);
            return;
        }
        mFactor = 1f;
        OnUpdate(1f, true);
        if (onFinished != null)
        {
            onFinished(this);
        }
        enabled = false;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    float mThreshold = 0f;

    // Springs localPosition to target each frame (NGUIMath.SpringLerp), snapping once within 0.5% of the start distance.
    void Update()
    {
        Vector3 pos = transform.localPosition;
        if (mThreshold == 0f)
        {
            mThreshold = (target - pos).magnitude * 0.005f;
        }
        Vector3 after = NGUIMath.SpringLerp(pos, target, strength, Time.deltaTime);
        if (mThreshold >= (after - target).magnitude)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
    }

    // Starts (or retargets) the spring; the object does not move before the next frame.
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        if (!sp.enabled)
        {
            sp.mThreshold = 0f;
            sp.enabled = true;
        }
        return sp;
    }
}
