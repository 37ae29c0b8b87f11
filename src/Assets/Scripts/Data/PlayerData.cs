/// <summary>
/// Two shared player data instances; EnterGame replaces MyData on each connect.
/// </summary>
public class PlayerData : ClientData
{
    public static PlayerData MyData = new PlayerData();
    public static PlayerData GlobalData = new PlayerData();
}
