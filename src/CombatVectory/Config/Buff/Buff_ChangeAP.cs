/*
 * Defines a buff that, only in stand-alone mode, rebuilds its content as one BuffContent_AP
 * carrying m_AP. That value comes from the first info value, or else stays at its current value,
 * which starts at 10. Outside stand-alone mode InitBuffContent does nothing, not even the base
 * call.
 */
using UnityEngine;

/// <summary>
/// 攻击力(技能攻击力转换攻击)
/// </summary>
public class Buff_ChangeAP : BuffBase
{
    public float m_AP = 10f; //增加的attr.atk + attr.atkbase * attr.atkbasePer 中 的atkbase
    
    public Buff_ChangeAP()
    {

    }

    void Awake()
    {
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 5;
        }
    }

    public override void InitBuffContent(params object[] infos)
    {
        if (ConfigSingle.stand_alone)
        {
            // init
            m_BuffContentList.Clear();


            if (null != infos && infos.Length > 0)
            {
                m_AP = (float)infos[0];
            }

            if (ConfigSingle.stand_alone)
            {
                BuffContent_Base buff = new BuffContent_AP(this, m_AP);
                m_BuffContentList.Add(buff);
            }

            base.InitBuffContent(infos);
        }
    }
}
