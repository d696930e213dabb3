/*
 * Bulletin window that, on wake, reads the current user's system messages and lays them out in a
 * grid, one row per message with alternating backgrounds. Rows already in the grid are reused and
 * reactivated, and new rows come from the prefab. Rows left over are hidden before the scroll is
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALMENO.RPC;
using UnityEngine;

/// <summary>
/// 游戏公告窗口 
/// </summary>
public class GameBulletinWnd : AbsNode
{
    public GameObject prefab;
    public UIGrid grid;

    public override void OnAwake()
    {
        List<PopupMsg> bulletins = PopupTipInfoMsg.GetSystemMsg(UserDataHelper.GetPrivateUserData());
        InitBulletinInfos(bulletins);
    }

    public void InitBulletinInfos(List<PopupMsg> bulletins)
    {
        List<Transform> trans = grid.GetSortPositionTrans();
        int lastPosition = 0;
        int i = 0, index = 0;
        for (; i < bulletins.Count; i++) // 加载公告显示
        {
            try
            {
                PopupMsg bi = bulletins[i];
                // index counts only reused rows, so once they run out every later message
                // instantiates a new row.
                if (index + 1 > trans.Count)
                {
                    GameObject go = Instantiate(prefab) as GameObject;
                    go.transform.parent = grid.transform; // 绑定父节点
                    go.transform.localScale = Vector3.one; // 恢复合适的缩放大小
                    grid.RepositionCoordinate(go.transform, false);
                    //给Prefab填充内容
                    try
                    {
                        // startTime is read as seconds after 1970-01-01, which ToLocalTime treats
                        // as UTC before showing local time; for example, 86400 is 1970-01-02 00:00
                        // UTC.
                        go.GetComponent<GameBulletinInfo>().SetBulletinInfo(new DateTime(1970, 1, 1).AddSeconds(bi.startTime).ToLocalTime(), bi.title, i % 2 == 0);
                    }
                    catch { }
                }
                else
                {
                    GameBulletinInfo gb = trans[index].GetComponent<GameBulletinInfo>();
                    gb.SetBulletinInfo(new DateTime(1970, 1, 1).AddSeconds(bi.startTime).ToLocalTime(), bi.title, i % 2 == 0);
                    index++;
                    if (!gb.gameObject.activeSelf)
                    {
                        gb.gameObject.SetActive(true);
                    }
                }
                lastPosition++;
            }
            catch
            {
                // A failing message ends the loop, so it and every later message are left out and
                // their reused rows are hidden below.
                break;
            }
        }

        for (int i2 = lastPosition; i2 < trans.Count; i2++)
        {
            trans[i2].gameObject.SetActive(false);
        }
        grid.ResetScroll();
    }

    public override void OnEnableIt()
    {
    }

    public override void OnDisableIt()
    {
    }

    public override Enum GetTargetMark()
    {
        return null;
    }
}
