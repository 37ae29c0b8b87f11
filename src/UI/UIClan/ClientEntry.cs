using System;
using UnityEngine;

/// <summary>
/// Generic list entry that reads its struct from a ClientData store by type and ID, both set once
/// through Init. Press and toggle state live in per-instance properties: a press marks its own
/// object as dragging, Toggle marks itself pressed, and release clears only its own mark. Entries
/// sort by ID.
/// </summary>
public class ClientEntry<T> : Unit, IComparable where T : struct
{
    private ClientData m_client;
    private long m_type;
    private long m_id;

    public virtual GameObject GetDragging { get; protected set; }
    public virtual Unit GetPressed { get; protected set; }

    protected void Init(ClientData client, long type, long id)
    {
        m_client = client;
        m_type = type;
        m_id = id;
    }

    public T getData()
    {
        // Reads the store on every call, so it reflects the latest value; Init must have run
        // first.
        return m_client.GetData<T>(m_type, m_id);
    }

    protected void Toggle(bool on)
    {
        if (on)
            GetPressed = this;
        else if (GetPressed == this)
            GetPressed = null;
    }

    protected virtual void OnSelect(bool selected)
    {
    }

    void OnPress(bool pressed)
    {
        if (pressed)
            GetDragging = gameObject;
        else if (GetDragging == gameObject)
            GetDragging = null;
    }

    public virtual int CompareTo(object obj)
    {
        // Compares IDs only, so IDs 3 and 7 give a negative result; obj must be a ClientEntry<T>.
        return m_id.CompareTo(((ClientEntry<T>)obj).m_id);
    }
}
