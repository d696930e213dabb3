/*
 * Sets only its skill ID on wake. Hit, damage and movement handling are the base skill class's.
 */
using UnityEngine;

public class RS_PoisonShoot : RS_SkillBase
{
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_PoisonShoot;
    }


    #endregion


    public override void PrintMe()
    {
        print("this is RS_PoisonShoot");
    }
}
