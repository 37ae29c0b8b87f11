/*
 * Keeps the list of friend ids and sends add-friend requests.
 */
using System.Collections.Generic;
using System.Text;

public static class SocialData
{
    public static List<uint> m_Friends = new List<uint>();

    public static bool IsFriend(uint dwUserID)
    {
        return m_Friends.Contains(dwUserID);
    }

    public static void SendAddFriend(uint dwUserID, string strNickName)
    {
        // The 36-byte payload is the id in bytes 0 to 3, then the UTF-8 nickname from byte 4, cut
        // to 32 bytes and zero-padded.
        byte[] data = new byte[36];
        // Int2Bytes uses machine byte order.
        Converter.Int2Bytes((int)dwUserID).CopyTo(data, 0);
        byte[] name = Encoding.UTF8.GetBytes(strNickName ?? string.Empty);
        System.Array.Copy(name, 0, data, 4, System.Math.Min(name.Length, 32));
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ADD);
    }

    public static void Destroy()
    {
        m_Friends.Clear();
    }
}
