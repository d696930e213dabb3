/*
 * Base for effects attached to a BuffBase. Subclasses call InitBuffContent from their
 * constructors. They override DoBuffStart and DoBuffEnd to apply and undo role changes,
 * DoBuffContentEffect for repeated effects, or CountHurtHP and CountHurtMP to adjust incoming
 * damage. m_BuffIsEnd gates subclasses through the base calls: a start clears it, an end sets it,
 * and a second end is refused.
 */
using UnityEngine;

public class BuffContent_Base {
    private bool m_BuffIsEnd = false;//是己經結束
    private StaticData.BuffDriveKind m_BuffDriveKind;
    private StaticData.SkillHitAttribute m_BuffHitAttribute;
    protected BuffBase m_Buff;
    /// <summary>
    /// Counts applied starts so that subclasses can undo the same number in DoBuffEnd.
    /// </summary>
    protected int m_DoEffectCount;
    public float buffHurtAdd;
    public float buffHP_MP;


    public BuffContent_Base() {}

    #region height
    public bool BuffIsEnd {
        get {
            return m_BuffIsEnd;
        }
        set {
            m_BuffIsEnd = value;
        }
    }

    public StaticData.BuffDriveKind BuffDriveKind {
        get {
            return m_BuffDriveKind;
        }
        set {
            m_BuffDriveKind = value;
        }
    }

    public StaticData.SkillHitAttribute BuffHitAttribute
    {
        get
        {
            return m_BuffHitAttribute;
        }
        set
        {
            m_BuffHitAttribute = value;
        }
    }
    #endregion

    /// <summary>
    /// Copies the buff's hurt-add and HP/MP values at this moment. Later changes on the buff are
    /// not seen here.
    /// </summary>
    public void InitBuffContent(BuffBase buff) {
        m_Buff = buff;
        buffHurtAdd = buff.m_buffHurtAdd;            //增伤
        buffHP_MP = buff.m_buffHp_MpAdd;
    }

    /// <summary>
    /// Returns false once the buff has ended, so subclass effects stop.
    /// </summary>
    public virtual bool DoBuffContentEffect() {
        if (m_BuffIsEnd) {
            return false;
        }

        return true;
    }

    //return :1-表示可以计算这个buff的效果；0-表示不能计算这个buff的效果
    public virtual bool DoBuffStart() {
        m_BuffIsEnd = false;

        return true;
    }

    //return :1-表示可以计算这个buff的效果；0-表示不能计算这个buff的效果
    public virtual bool DoBuffEnd() {
        // Refusing an already ended buff keeps subclasses from undoing their changes twice.
        if (m_BuffIsEnd) {
            return false;
        }

        m_BuffIsEnd = true;
        return true;
    }

    //计算这个buff对生命值的效果值
    public virtual float CountHurtHP(float hurt) {
        return 0;
    }

    //计算这个buff对能量的效果值
    public virtual float CountHurtMP(float hurt) {
        return 0;

    }

    /// <summary>
    /// Makes the content usable again. Subclasses extend this to restore their own counters.
    /// </summary>
    public virtual void ResetCount() {
        m_BuffIsEnd = false;
    
    }
}
