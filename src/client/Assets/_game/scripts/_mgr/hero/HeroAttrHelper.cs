/*
 * Keeps a static registry of hero attribute records built from configuration rows. InitHeroAttr
 * turns each row into a HeroAttrDefault, stores it in one master list that is kept sorted, and
 * also files it under its type in a dictionary of per-type lists. The Get methods read from these
 * two structures by id, by type or as a whole. Nothing is ever removed once added.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class HeroAttrHelper
{
    public HeroAttrHelper()
    {
    }
  

    private static readonly HeroAttrHelper inst = new HeroAttrHelper();
  
    private static List<HeroAttrDefault> heroAttrs = new List<HeroAttrDefault>();
    /// <summary>
    /// Per-type lists are keyed by the integer value of attr.type and keep insertion order; only
    /// the master list is re-sorted.
    /// </summary>
    private static Dictionary<int, List<HeroAttrDefault>> heroTypes = new Dictionary<int, List<HeroAttrDefault>>();
 

    public static void InitHeroAttr(int id, string name, string prefabName, string type, string desc, float aspd, float hpfactor, float hpUpFactor, float mpfactor, float mpUpFactor, float mpresumefactor, float attackfactor, float attackUpFactor, float drwnfactor, float drwnUpFactor, float skillDgfactor, float skillDgUpFactor, float magicDrfactor, float magicDrUpFactor, float crifactor, float criUpFactor, float criticalfactor, float criticalUpFactor, string equips, string skills, int defaultSkill, float rsBase, int comboGemEnerge, string iconName, string resPath, string star, int openLv)
    {
        HeroAttrDefault attr = new HeroAttrDefault(id, name, prefabName, type, desc, aspd, hpfactor, hpUpFactor, mpfactor, mpUpFactor, mpresumefactor, attackfactor, attackUpFactor, drwnfactor, drwnUpFactor, skillDgfactor, skillDgUpFactor, magicDrfactor, magicDrUpFactor, crifactor, criUpFactor, criticalfactor, criticalUpFactor, equips, skills, defaultSkill, rsBase, comboGemEnerge, iconName, resPath, star, openLv);
        // Contains uses HeroAttrDefault's own equality, so that decides what counts as a
        // duplicate. A duplicate is logged and neither list is touched.
        if (heroAttrs.Contains(attr))
        {
            Debug.LogError("there is allready have the id. :" + id);
            return;
        }

        heroAttrs.Add(attr);
        // Sorting after every add keeps the list in HeroAttrDefault's default order whatever order
        // the rows arrive in, at the cost of a full sort per row.
        heroAttrs.Sort();

        List<HeroAttrDefault> heroTypeList = null;
        if (!heroTypes.TryGetValue((int) attr.type, out heroTypeList))
        {
            heroTypeList = new List<HeroAttrDefault>();
            heroTypes.Add((int)attr.type, heroTypeList);
        }

        heroTypeList.Add(attr);
    }

 


    /// <summary>
    ///  通过id号获得对应的玩家属性
    /// </summary>
    /// <param name="id">map里的编号</param>
    /// <returns></returns>
    public static HeroAttrDefault GetHeroAttr(int id)
    {
        // Linear search; returns null when no record has the id.
        return heroAttrs.Find(r => r.id == id);
    }


    /// <summary>
    ///  通过id号获得对应的玩家属性
    /// </summary>
    /// <param name="id">map里的编号</param>
    /// <returns></returns>
    public static HeroAttrDefault GetHeroAttr(StaticData.RoleAct hero)
    {
        return heroAttrs.Find(r => r.id == (int)hero);
    }

    public static HeroAttrDefault[] GetAllHeroAttr()
    {
        // ToArray builds a new array, so changing the array's slots does not change the registry's
        // list.
        return heroAttrs.ToArray();
    }

    public static List<HeroAttrDefault> GetAllHeroList()
    {
        // Returns the live master list, so adding to it or sorting it from outside changes the
        // registry.
        return heroAttrs;
    }

    public static int GetHeroCnt()
    {
        return heroAttrs.Count;
    }

 

    public static List<HeroAttrDefault> GetAllHeroList(GameValueDefine.GEM_TYPE heroType)
    {
        // Returns the shared per-type list, or null when no hero of that type was registered.
        return heroTypes.ContainsKey((int)heroType) ? heroTypes[(int)heroType] : null;
    }
}
