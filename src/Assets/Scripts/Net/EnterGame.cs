/*
 * Connect opens the game socket, marks the user as logged in, resets player, pet and activity
 * data, and builds the event objects. The network and master handler objects survive scene loads.
 */
using UnityEngine;

// the in-game part's start: the game connection and the objects GameExit removes
public class EnterGame
{
    public static bool mIsFirstEntry;

    public static void Connect(string strIP, int iPort)
    {
        HandleGameNetMessage.Socket.Connect(strIP, iPort);
        // These steps run even when the connect fails, since GameSocket.Connect catches its errors
        // and only sets NSFailed.
        mIsFirstEntry = true;
        CityMain.SetLogined(true);
        PlayerData.MyData = new PlayerData();
        PetData.myData = new PetData();
        ActivitiesData.Clear();

        GameObject net = new GameObject("NetControl");
        net.AddComponent<HandleGameNetMessage>();
        Object.DontDestroyOnLoad(net);

        GameObject master = new GameObject("MasterEvent");
        master.AddComponent<PetMessage>();
        master.AddComponent<TowerNetMsg>();
        master.AddComponent<DuplicateMessage>();
        master.AddComponent<MasterMessage>();
        Object.DontDestroyOnLoad(master);

        // ChatEvent is not kept across loads, so it goes with the next scene change.
        GameObject chat = new GameObject("ChatEvent");
        chat.AddComponent<ChatMessage>();
    }
}
