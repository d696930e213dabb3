/*
 * On enable, creates a target marker once under the TargetPos child, but only if a prefab is
 * assigned. It then broadcasts OnEnableSkill before the base enable runs. On disable, it destroys
 * the marker before the base disable runs.
 */
using UnityEngine;

public class RS_ShootingStar : RS_SkillBase
{
    public GameObject m_TargetEffect;
    protected GameObject sphereEffect;

    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {

    }



    #endregion


    public override void EnableSkill()
    {
        TargetPos tp = (TargetPos)this.GetComponentInChildren<TargetPos>();
        Transform target = tp.transform;

        // When no prefab is assigned, nothing is created and the marker stays null.
        if (sphereEffect == null && m_TargetEffect)
        {
            sphereEffect = Instantiate(m_TargetEffect) as GameObject;
            sphereEffect.transform.localPosition = target.position;
            sphereEffect.transform.parent = target;            
        }

        BroadcastMessage("OnEnableSkill", SendMessageOptions.DontRequireReceiver);
        base.EnableSkill();
    }

    public override void DisableSkill()
    {
        // A destroyed Unity object compares equal to null, so a later enable creates a fresh
        // marker.
        if (sphereEffect)
            Spawner_c.Destroy(sphereEffect);

        base.DisableSkill();
    }


    public override void PrintMe()
    {
        print("this is RS_ShootingStar");
    }
}
