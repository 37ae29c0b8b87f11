/// <summary>
/// A MasterWnd subclass that declares no members of its own.
/// </summary>
public class TurntablePanel : MasterWnd
{
}
