/// <summary>
/// Stores the Action given to its constructor in a public field.
/// </summary>
public class TowerMsgEx
{
    public System.Action fun;

    public TowerMsgEx(System.Action f)
    {
        fun = f;
    }
}
