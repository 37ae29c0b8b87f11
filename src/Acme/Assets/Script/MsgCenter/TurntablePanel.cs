public class TurntablePanel : MasterWnd
{
}
