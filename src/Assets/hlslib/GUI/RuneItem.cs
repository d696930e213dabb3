/*
 * Holds one rune's data as given to its constructor and tells whether the rune can be used with
 * given skills. The skillids string is parsed into an id array when it is set. While that array is
 * null, both checks treat the rune as usable with any skill.
 */
using System;


public class RuneItem
{
    private string _skillIds;
    /// <summary>
    /// Parsed form of _skillIds. It stays null until a non-null skillids string is assigned.
    /// </summary>
    private int[] skillIds;

    public RuneItem(int id, string name, string icon, string desc, int target, float rate, float effect, int buffid, int bufftime, float buffeffect, int state, string skillids)
    {
        runeId = id;
        runeName = name;
        this.icon = icon;
        this.desc = desc;
        this.target = target;
        this.rate = rate;
        this.effect = effect;
        this.buffid = buffid;
        this.buffTime = bufftime;
        this.buffEffect = buffeffect;
        this.state = state;
        this.skillids = skillids;
    }

    public int runeId { get; set; }//符文id
    public string runeName { get; set; }//符文名称
    public string icon { get; set; }//符文图标
    public string desc { get; set; }//符文描述
    public int target { get; set; }//符文作用目标-人物
    public float rate { get; set; }//技能几率效果触发几率
    public float effect { get; set; }//技能几率效果触发 - 效果
    public int buffid { get; set; }//buffid
    public int buffTime { get; set; }//buff时间
    public float buffEffect { get; set; }//buff效果
    public int state { get; set; }//状态 0-可用 1-不可用
    public string skillids
    {
        get { return _skillIds; }
        set
        {
            // A null value is ignored, so any earlier list is kept. Each comma-separated part must
            // parse as an integer: "101,102" gives {101,102}, while an empty string makes
            // int.Parse throw.
            if (value != null)
            {
                this._skillIds = value;
                this.skillIds = System.Array.ConvertAll<string, int>(_skillIds.Split(new char[] { ',' }), s => int.Parse(s));
            }
        }
    }

    public int[] GetCanSetSkills()
    {
        return skillIds;
    }

    /// <summary>
    /// Returns true as soon as any listed id equals the id of any given skill. The parameter hides
    /// the field, so the field is reached through this.
    /// </summary>
    public bool IsCanUseInSkills(SkillItem[] skillIds)
    {
        if (this.skillIds != null)
        {
            foreach (int skillId in this.skillIds)
            {
                foreach(SkillItem skill in skillIds)
                {
                    if (skillId == skill.id)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        return true;
    }

    /// <summary>
    /// Same rule for one skill id: true on a match or when no list was set.
    /// </summary>
    public bool IsCanUseInSkill(int skillId)
    {
        if (skillIds != null)
        {
            foreach (int skId in skillIds)
            {
                if (skId == skillId)
                {
                    return true;
                }
            }

            return false;
        }
        return true;
    }
}
