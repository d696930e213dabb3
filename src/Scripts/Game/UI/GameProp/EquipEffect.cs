/*
 * Builds equipment stat text in two ways from the same numbers. PropDesc lists every nonzero stat
 * as '+value' followed by a localized name from GameTip. MergeDescAttribute fills '%x'
 * placeholders inside a given description with the matching stat values. Both go through
 * attributeDesc and Desc, which append to the shared StringBuilder when no text is given and
 * replace placeholders when text is given. Defence, critical damage, crit rate and magic defence
 * are shown multiplied by 100 with a '%' sign.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GameProtocol;

public abstract class EquipEffect : GamePropBase
{
    public int armorSuite { get; set; }
    public float CRI { get; set; }//暴击率
    public float CriticalDg { get; set; }//暴击伤害
    public float hp { get; set; }  //hp*每级
    public float mp { get; set; } //mp*每级
    public float SkillDg { get; set; }//技能伤害
    public float Attack { get; set; } //攻击力
    public float Drwm { get; set; }   //防御力
    public float MagicDr { get; set; }//魔防
    /// <summary>
    /// Used only as the set of recognized placeholders, each key mapping to itself. Keys with no
    /// case in attributeDesc, such as %h or %t, are recognized but left in the text unchanged.
    /// </summary>
    private Dictionary<string, string> attribute;
    private StringBuilder sb;
    protected EquipEffect()
    {

        attribute = new Dictionary<string, string>();
        attribute.Add("%e", "%e");
        attribute.Add("%f", "%f");
        attribute.Add("%g", "%g");
        attribute.Add("%h", "%h");
        attribute.Add("%i", "%i");
        attribute.Add("%j", "%j");
        attribute.Add("%k", "%k");
        attribute.Add("%l", "%l");
        attribute.Add("%m", "%m");
        attribute.Add("%n", "%n");
        attribute.Add("%o", "%o");
        attribute.Add("%p", "%p");
        attribute.Add("%q", "%q");
        attribute.Add("%r", "%r");
        attribute.Add("%t", "%t");

        sb = new StringBuilder();
    }

    public string PropDesc()
    {
        // The builder is shared, so it is emptied first. At the end the last ', ' is cut and the
        // list is wrapped in ' (...)': hp 50 and CRI 0.25 give ' (+50<HP tip>, +25%<CRI tip>)'.
        sb.Remove(0, sb.Length);
        if (hp != 0)
        {
            attributeDesc("%e", null);
        }

        if (Attack != 0)
        {
            attributeDesc("%f", null);
        }

        if (Drwm != 0)
        {
            attributeDesc("%g", null);
        }
        if (CriticalDg != 0)
        {
            attributeDesc("%j", null);
        }
        if (CRI != 0)
        {
            attributeDesc("%k", null);
        }

        if (mp != 0)
        {
            attributeDesc("%l", null);
        }
        if (SkillDg != 0)
        {
            attributeDesc("%m", null);
        }
        if (MagicDr != 0)
        {
            attributeDesc("%n", null);
        }
        //属性合并

        return sb.Length > 0 ? " (" + sb.ToString(0, sb.Length - 2) + ")" : String.Empty;
    }

    public string MergeDescAttribute(string desc)
    {
        if (String.IsNullOrEmpty(desc))
        {
            return String.Empty;
        }
        sb.Remove(0, sb.Length);
        char[] ch = desc.ToCharArray();
        for (int i = 0; i < ch.Length; i++)
        {
            char c = ch[i];
            if (c == '%')
            {
                // Each '%' is paired with the next character. On a match, every occurrence in desc
                // is replaced at once and the pair's second character is skipped. The scan runs
                // over the original characters, not the updated text.
                string equipAttribute = c.ToString() + ch[i + 1].ToString();

                if (attribute.ContainsKey(equipAttribute))
                {

                    desc = attributeDesc(equipAttribute, desc);
                    i++;

                }
            }
        }

        return desc;
    }

    private string attributeDesc(string att, string descText)
    {
        switch (att)
        {
            case "%e":
                Desc(ref descText, att, hp.ToString(),"HP");
                break;
            case "%f":
                Desc(ref descText, att, Attack.ToString(),"Attack");
                break;                                  
            case "%g":                                  
                Desc(ref descText, att, Drwm*100+"%","Drwm");
                break;
            case "%j":
                Desc(ref descText, att, CriticalDg*100+"%","CriticalDg");
                break;                               
            case "%k":                               
                Desc(ref descText, att, CRI*100+"%","CRI");
                break;                               
            case "%l":                               
                Desc(ref descText, att, mp.ToString(),"MP");
                break;                               
            case "%m":                               
                Desc(ref descText, att, SkillDg.ToString(),"SkillDg");
                break;                               
            case "%n":                               
                Desc(ref descText, att, MagicDr*100+"%","MagicDr");
                break;
        }
        return descText;
    }

    private void Desc(ref string descText, string attribute, string value,string addedDesc)
    {
        if (descText!=null)
        {
            descText=descText.Replace(attribute, value);
        }
        else
        {
            // Without text, the entry is appended with a trailing ', ', which PropDesc trims off.
            sb.Append("+").Append(value+GameTip.GetTip(addedDesc)).Append(", ");
        }
    }
}
