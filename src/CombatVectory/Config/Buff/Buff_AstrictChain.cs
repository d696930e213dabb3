/*
 * Sets up a no-move buff: on each InitBuffContent call it stores an optional first info value in
 * m_ReagentBuff and appends a BuffContent_NoMove.
 */
using UnityEngine;

/// <summary>
/// 目标玩家禁止移动Buff
/// </summary>
public class Buff_AstrictChain : BuffBase {
    

    public Buff_AstrictChain(){
        
    }
	
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_AstrictChain;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_NoMove;
    }

    public override void InitBuffContent(params object[] infos)
    {
        base.InitBuffContent(infos);

        // The value is cast straight to float, so it must arrive boxed as a float.
        if (null != infos && infos.Length > 0)
        {
            // 接收传递过来的hurt.Reagent值
            m_ReagentBuff = (float)(infos[0]);
        }
        
        BuffContent_Base buff = new BuffContent_NoMove(this);
        m_BuffContentList.Add(buff);
    }
}
