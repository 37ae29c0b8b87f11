public class MainUI
{
    public enum FUNC
    {
        SignIn = (int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_SIGN,
    }

    // open once the master has the grade the server's function-open list gives it
    public static bool GetFunc(FUNC func)
    {
        foreach (CMD_G_FunctionOpen open in PlayerData.MyData.GetDict((int)PLAYERDATAID.MASTER_FUNCTIONOPENMGR_CMD_S).Values)
        {
            if (open.iType == (int)func && open.iGrade <= TownMain.GetMasterInfo().iGrade)
                return true;
        }
        return false;
    }
}
