/// <summary>
/// Unit holding one value of type T, which only Init can set.
/// </summary>
public class Obj<T> : Unit
{
    public T Data { get; private set; }

    public virtual void Init(T data)
    {
        Data = data;
    }
}
