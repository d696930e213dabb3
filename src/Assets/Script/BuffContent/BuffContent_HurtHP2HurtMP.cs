/*
 * Moves part of each HP hit onto the role's MP. It deals the MP hurt directly and returns how much
 * the HP hit shrinks. When MP runs out, the buff removes itself and the uncovered part goes back
 * onto HP.
 */
using UnityEngine;


/// <summary>
/// 将所受的部分HP伤害转为MP的伤害
/// </summary>
public class BuffContent_HurtHP2HurtMP : BuffContent_Base {
    private float m_TransPer = 1f, m_TransRate = 1f;
    public BuffContent_HurtHP2HurtMP(BuffBase buff, float per, float rate) {
        InitBuffContent(buff);

        // Clamps per into 0..1, so no more than the whole hit is moved.
        if (per > 1)
        {
            per = 1;
        }

        if (per < 0)
        {
            per = 0;
        }

        m_TransPer = per;
        m_TransRate = rate;
    }

    public override float CountHurtHP(float hurt) {
        if (hurt > 0) {
            // Example: hurt 100, per 0.5, rate 2 and MP 60 give toMP 50, curHurt 50 and hpNeed
            // 100. MP then falls to -40, the buff is removed, 40/2 = 20 returns to HP, curHurt
            // becomes 70, and -30 is returned.
            float toMP = hurt * m_TransPer;
            float curHurt = hurt - toMP;//当前伤害 = 总伤害 - 转化为魔的伤害
            float hpNeed = toMP * m_TransRate;//转化为魔所需的伤害值
            // MP is read before OnHurtMP, so the shortfall is measured against the MP the role had
            // before this hit.
            float curMP = m_Buff.m_RoleAttribute.MPCur - hpNeed;
            m_Buff.m_RoleAttribute.OnHurtMP(hpNeed, m_Buff.m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Null, false, false);
            
            if (curMP < 0) {
                m_Buff.InvokeControlDelBuff();//移除buff
                curMP = -curMP / m_TransRate;
                curHurt += curMP;//剩余的HP伤害加入当前的HP
            }

            return curHurt - hurt;
        }
        return 0;
    } 
}
