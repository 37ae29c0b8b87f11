/*
 * Stores boxed value-type records in a map of maps, keyed first by a type number and then by an
 * id. Every access goes through GetDict, which creates an empty inner map the first time a type is
 * touched, even on a read such as hasData.
 */
using System.Collections.Generic;

public class ClientData
{
    Dictionary<long, Dictionary<long, System.ValueType>> m_Data = new Dictionary<long, Dictionary<long, System.ValueType>>();

    public static bool GetStatus(int bit, int status)
    {
        // Tests one bit: GetStatus(3, 12) shifts 12 (binary 1100) right by 3 to get 1, so the
        // result is true.
        return ((status >> bit) & 1) != 0;
    }

    public Dictionary<long, System.ValueType> GetDict(long type)
    {
        Dictionary<long, System.ValueType> dict;
        if (!m_Data.TryGetValue(type, out dict))
        {
            dict = new Dictionary<long, System.ValueType>();
            m_Data.Add(type, dict);
        }
        return dict;
    }

    public System.ValueType this[long type, long id]
    {
        get
        {
            System.ValueType value;
            GetDict(type).TryGetValue(id, out value);
            // A missing id returns null.
            return value;
        }
        set { GetDict(type)[id] = value; }
    }

    public bool hasData(long type, long id)
    {
        return GetDict(type).ContainsKey(id);
    }

    public T GetData<T>(long type, long id)
    {
        System.ValueType value = this[type, id];
        // A missing record and a record of another type both give default(T), so a zero result
        // cannot tell the two apart.
        return value is T ? (T)(object)value : default(T);
    }

    // a one-record type: its record, whatever its id
    public T GetData<T>(long type)
    {
        foreach (System.ValueType value in GetDict(type).Values)
            if (value is T)
                return (T)(object)value;
        return default(T);
    }

    public T GetData<T>()
    {
        foreach (Dictionary<long, System.ValueType> dict in m_Data.Values)
            foreach (System.ValueType value in dict.Values)
                if (value is T)
                    return (T)(object)value;
        return default(T);
    }

    public void SetData(long type, System.ValueType value)
    {
        // Single-record types are stored at id 0.
        this[type, 0] = value;
    }
}
