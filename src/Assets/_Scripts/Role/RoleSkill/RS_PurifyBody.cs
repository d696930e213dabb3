/*
 * Turns skill damage into its opposite by passing the negated amount to the target's HP handler.
 */
using UnityEngine;

public class RS_PurifyBody : RS_SkillBase
{
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
    }


    #endregion


    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role,
                                     StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        // Negating reverses the sign, so a hurt value of 30 reaches OnHurtHP as -30.
        target.OnHurtHP(-hurtm, role, nature, isTriggerDead, isCrist);
    }

    public override void PrintMe()
    {
        print("this is RS_PurifyBody");
    }
}
