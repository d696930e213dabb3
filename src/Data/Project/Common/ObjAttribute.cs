/*
 * Component for objects that skills can hit: its virtual hooks give the default reactions, and
 * subclasses override them. Both penetration hooks subtract m_RPenetrationP with no clamping, so
 * 50 against the default 20 gives 30 and 10 gives -10. OnSkillHit passes the damage straight to
 * the target's OnHurtHP. ShowAlpha changes only the alpha of the assigned material, and only when
 * alpha checking is enabled.
 */
using UnityEngine;

/// <summary>
/// 绑在受攻击物体上的对象
/// </summary>
public class ObjAttribute : MonoBehaviour
{
	public bool m_EnableHitCombol = false;
	public bool _EnableAlphaCheck = false;
	public Material material;

    public ObjAttributeType m_ObjAttributeType;
    public float m_RPenetrationP = 20f;

    public ObjMaterialType m_ObjMaterialType = ObjMaterialType.OMT_Normal;

	//可能包含被攻击、找到攻击目标
	//技能命中计算(skillParam是攻击特效中置于技能属性的Desc中的)
    public virtual float AccountSkillHit(RS_SkillBase skill, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        return pp - m_RPenetrationP;
    }

    public virtual void OnAccontSkillHit(RS_SkillBase skill, float pp, float ppo, float rp, float skillParam)
    {

    }

	public void ShowAlpha(float alpha)
	{
		if(_EnableAlphaCheck && material)
		{
			// Color is a struct, so the whole value is rebuilt and assigned back with the old RGB
			// kept.
			material.color = new Color(material.color.r, material.color.g, material.color.b, alpha);
		}
	}
	
	//被攻击响应
    public virtual void OnSkillHit(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        //角色属性减血
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }

    public virtual float OnAccountPenetration(float penetration)
    {
        return penetration - m_RPenetrationP;
    }

    public virtual void OnBeTarget(RaycastHit hit)
    {
    }

    public virtual void OnCancelTarget()
    {
    }
}
