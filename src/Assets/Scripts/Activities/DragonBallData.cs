/// <summary>
/// Holds one shared instance whose flag tells whether the wishing step has finished.
/// </summary>
public class DragonBallData
{
    public static DragonBallData myData = new DragonBallData();
    public bool bWisingFinish = false;

    public bool WisingFinish()
    {
        return bWisingFinish;
    }
}
