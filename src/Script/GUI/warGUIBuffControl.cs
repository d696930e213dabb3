/*
 * Routes camp buffs to one of two buff rows: Red goes to buffItems[0] and Blue to buffItems[1],
 * while a deletion goes to every row. Instance is set in Start, so it is null until this object's
 * Start has run.
 */
using UnityEngine;
using static StaticData;

/// <summary>
/// buff图标管理类
/// </summary>
public class warGUIBuffControl : MonoBehaviour {

    private static warGUIBuffControl inst;
    public static warGUIBuffControl Instance
    {
        get{return inst;}
    }

    public warGUIBuffItem[] buffItems;
    void Start()
    {
        inst = this;
    }

    /// <summary>
    /// 设置阵营Buf
    /// </summary>
    /// <param name="camp"></param>
    public void SetCampBuff(PlayerCamp.playerCamp camp, BuffBase bb)
    {
        if (camp == PlayerCamp.playerCamp.PC_Red)
        {
            buffItems[0].AddCampBuff(bb);
        }
        if (camp == PlayerCamp.playerCamp.PC_Blue)
        {
            buffItems[1].AddCampBuff(bb);
        }
    }

    public void DeleteCampBuff(int buffId)
    {
        // Each row hides only the icons whose buffId matches, so rows without that buff are
        // unaffected.
        foreach (warGUIBuffItem buffItem in buffItems)
        {
            buffItem.DeleteCampBuff(buffId);
        }
    }
}
