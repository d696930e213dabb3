/*
 * Shows three skill icons and tip texts for one hero role number; Start shows role 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主界面中英雄技能的提示信息，这部分与主界面脚本不在一起
/// </summary>
public class TempskillInf : MonoBehaviour
{
    public UIFilledSprite icon0;
    public UIFilledSprite icon1;
    public UIFilledSprite icon2;
    
    public UILabel label0;
    public UILabel label1;
    public UILabel label2;
    
    public string[] skillInf;

    void Start ()
    {
        changInf(1);
    }

    public void changInf( int Num)
    {
        // Only roles present in the user's skill table are shown; any other role logs a warning.
        if (UserDataHelper.GetPrivateUserData().userSkill.ContainsKey((StaticData.RoleAct)Num))
        {
            List<SkillItem> aa = UserDataHelper.GetPrivateUserData().userSkill[(StaticData.RoleAct)Num];
            // Each role's list needs at least three skills, and the first three fill the icons in
            // order.
            SkillItem s1 = SkillItemHelper.GetGameSkill(int.Parse(aa[0].skillIdStr));
            SkillItem s2 = SkillItemHelper.GetGameSkill(int.Parse(aa[1].skillIdStr));
            SkillItem s3 = SkillItemHelper.GetGameSkill(int.Parse(aa[2].skillIdStr));
            icon0.spriteName = s1.icon;
            icon1.spriteName = s2.icon;
            icon2.spriteName = s3.icon;

            // skillInf holds three tips per role starting at role 1; for example, role 2 uses
            // entries 3, 4 and 5.
            label0.text = skillInf[Num* 3 -3];
            label1.text = skillInf[Num* 3 -2];
            label2.text = skillInf[Num* 3 -1];

        }
        else
        {
            Debug.LogWarning("There is no skill of the job ::::::" + (StaticData.RoleAct)Num);
        }
    }
}
