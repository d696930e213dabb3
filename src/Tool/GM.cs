/*
 * Checks whether chat text starts with the command prefix; if so, fps toggles the local frame-rate
 * display, and any other word goes to SystemAction.SendGMCommond with its first argument or "0".
 */
using UnityEngine;


public class GM
{
    static string gmCommondStart = "!Cmd@ ";
	public static bool IsGMCommond(string txt)
    {
        if (txt.StartsWith(gmCommondStart))
        {
            string[] sts = StringUtil.Split(txt.Substring(gmCommondStart.Length), ' ', true);
            if (sts[0] == "fps") {
                warGUIfps.isShowFps = sts.Length == 1 ? false : (int.Parse(sts[1]) == 0 ? false : true);
                PopupTipInfoMsg.SetMsg("当前fps状态为:" + warGUIfps.isShowFps, 10.0f);
            } else {
                JALMENO.RPC.SystemAction.SendGMCommond(sts[0], sts.Length > 1 ? sts[1] : "0");
            }
            return true;
        }
        return false;
    }
}
