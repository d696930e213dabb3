/*
 * Before each use, points the first fire-piece transform at the character mesh's spine bone.
 */
using UnityEngine;

public class RS_FB_ShellShield : RS_SkillBase
{
    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FB_ShellShield;
    }
    #endregion


    public override bool OnUseSkillStart()
    {
        // Assigned before base.OnUseSkillStart runs; it becomes null if no bone has that name.
        m_FirePieceTransform[0] = GetTransformByBoneName("Bip01 Spine");
        return base.OnUseSkillStart();
    }

    /// <summary>
    /// 根据骨骼名称获得Transform。 [角色顶层！]
    /// </summary>
    /// <param name="bonename">骨骼名称</param>
    /// <returns>骨骼Transform</returns>
    public Transform GetTransformByBoneName(string bonename)
    {
        // Returns the first active transform whose name matches exactly, the mesh root included.
        // Returns null when there is no match or no mesh.
        GameObject obj = GetComponent<GameObjectQuote>().CharacterMesh;
        if (obj != null)
        {
            Transform[] tr = obj.GetComponentsInChildren<Transform>();
            foreach (Transform t in tr)
            {
                if (t.name == bonename)
                {
                    return t;
                }
            }
        }
        return null;
    }
}
