/*
 * Registry of battle item effects loaded from static data, keyed by item ID. Init parses one data
 * row, picks the effect subclass from the type code, and stores it; GetBattleItemEffect looks it
 * up later.
 */
using System.Collections.Generic;
using System.Collections;
using System.Globalization;


public class BattleItemEffectHelper{

    private IDictionary<int,BattleItemEffect> battleEffectItems = new Dictionary<int,BattleItemEffect>();

    public BattleItemEffectHelper(){}

    //单例化
    private static readonly BattleItemEffectHelper inst = new BattleItemEffectHelper();
 #region 加载静态数据
    /// <summary>
    /// Integers are parsed with the current culture, while floats use the invariant culture so
    /// "1.5" reads the same whatever the device locale. Init sets fields right away, so it relies
    /// on type being one of the codes CreateBattleItemEffect handles.
    /// </summary>
    public static void Init(string id, string type, string cooldown, string disposable, string effectTime, string effects) {
        BattleItemEffect item = CreateBattleItemEffect(int.Parse(type));
            item.itemID = int.Parse(id);
            item.effectType = int.Parse(type);
            item.cooldown = float.Parse(cooldown, CultureInfo.InvariantCulture);
            item.disposable = bool.Parse(disposable);
            item.effectTime = float.Parse(effectTime, CultureInfo.InvariantCulture);
            item.effects = effects;

        SetBattleItemEffect(item.itemID, item);
    }
    public static BattleItemEffect CreateBattleItemEffect(int type) {
        // Maps each effect type code to its own subclass; any code not listed returns null.
        switch ((BattleItemEffect.EffectType)type) {
            case BattleItemEffect.EffectType.BIE_ET_TRAPCD1: 
                return new BattleItemEffect_TrapCooldown();
            case BattleItemEffect.EffectType.BIE_ET_HPMP: 
                return new BattleItemEffect_HPMP();
            case BattleItemEffect.EffectType.BIE_ET_MP: 
                return new BattleItemEffect_MP();
            case BattleItemEffect.EffectType.BIE_ET_HP: 
                return new BattleItemEffect_HP();
            case BattleItemEffect.EffectType.BIE_ET_PROTECT: 
                return new BattleItemEffect_Protected();
            case BattleItemEffect.EffectType.BIE_ET_ADDDAMAGE: 
                return new BattleItemEffect_AddDamage();
            case BattleItemEffect.EffectType.BIE_ET_ADDDEFENCE: 
                return new BattleItemEffect_AddDefence();
            case BattleItemEffect.EffectType.BIE_ET_ADDBUFF : 
                return new BattleItemEffect_AddBuff();
            case BattleItemEffect.EffectType.BIE_ET_USESKILL:
                return new BattleItemEffect_UseSkill();
        }
        return null;
    }
    public static void SetBattleItemEffect(int propId, BattleItemEffect item)
    {
        // The first registration for an ID wins and later duplicates are ignored without error.
        if (inst.battleEffectItems.ContainsKey(propId))
            return;
        inst.battleEffectItems.Add(propId, item);
    }
    #endregion

    public static BattleItemEffect GetBattleItemEffect(int propId) {
        if (inst.battleEffectItems.ContainsKey(propId))
            return inst.battleEffectItems[propId];
        return null;
    }
}
