// Stands in for the platform (account) server: every login, guest login and binding succeeds; no account database.
using System;
using System.Security.Cryptography;
using System.Text;

public class PlatformStandIn : StandInServer
{
    public PlatformStandIn()
    {
        Answer = OnPacket;
    }

    // the user id comes from the account name
    public static uint UserID(string strAccount)
    {
        return BitConverter.ToUInt32(MD5.HashData(Encoding.UTF8.GetBytes(strAccount)), 0) & 0x7FFFFFFF;
    }

    void OnPacket(Packet p)
    {
        CMD_P_Validate answer = new CMD_P_Validate();
        if (p.SubID == (uint)CMD_GAME.SUB_P_BIND_ACCOUNT)
        {
            CMD_P_BindAccount bind = Converter.Bytes2Struct<CMD_P_BindAccount>(p.Data);
            answer.iUserID = UserID(bind.cAccount);
            answer.cValidateKey = bind.cPassword;
            p.Reply((uint)CMD_GAME.MAIN_P_LOGON, (uint)CMD_GAME.SUB_P_BIND_SUC, Converter.Struct2Bytes(answer));
            return;
        }
        CMD_P_AccountLogin login = Converter.Bytes2Struct<CMD_P_AccountLogin>(p.Data);
        answer.iUserID = UserID(login.cAccount);
        answer.cValidateKey = login.cPassword;
        p.Reply((uint)CMD_GAME.MAIN_P_LOGON, (uint)CMD_GAME.SUB_P_LOGIN_SUC, Converter.Struct2Bytes(answer));
    }
}
