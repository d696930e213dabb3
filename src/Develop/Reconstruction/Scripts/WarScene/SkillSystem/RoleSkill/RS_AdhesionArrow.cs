/*
 * Role skill that adds no behavior of its own; Awake and PrintMe are empty, so everything comes
 * from RS_SkillBase.
 */
using UnityEngine;
//粘鞋射击

public class RS_AdhesionArrow : RS_SkillBase
{

    private void Awake()
    {
    }

    public override void PrintMe()
    {
    }
}
