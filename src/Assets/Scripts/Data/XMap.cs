using System.Collections.Generic;

public class XMap<TKey, TValue> : Dictionary<TKey, TValue>
{
}
