/*
 * Runs one-time startup in Awake. It initialises helper tables and registers client RPCs. It
 * parses every config asset under Resources/Config/GUI through a loader keyed by asset name, then
 * builds the word filter from the ShieldingWord resource. Finally it destroys its own object.
 * LoadingBattleScene is a separate static entry that records the map and mode on Netbase and
 * switches to the Loading scene.
 */
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;


public class UILoading : MonoBehaviour
{
    public enum UI_TYPE { GUI, BATTLE };

    void Awake()
    {
        CallBackProtocolHelper.Init();
        TargetPos.Init();
        ContentListHelper.Init();
        LoadAllCustomRPC.LoadAllClientRpc();

        LoadGameXml(Resources.LoadAll("Config/GUI"));
        Object obj = Resources.Load("ShieldingWord");
        goodwords.goodwords.instance = goodwords.goodwords.from_text(obj.ToString(), '*');



        // Destroyed once setup finishes, so each instance does this work a single time.
        NGUITools.Destroy(gameObject);
    }



    /// <summary>
    /// Keys must equal the config asset names; LoadGameXml indexes this map by ob.name, so an asset
    /// with an unlisted name throws KeyNotFoundException.
    /// </summary>
    private IDictionary<string, AbsLoadConfig> InitXmlLoadClz()
    {
        IDictionary<string, AbsLoadConfig> dics = new Dictionary<string, AbsLoadConfig>();
        dics.Add("prop", new LoadPropXml());
        dics.Add("equip", new LoadEquipEffectXml());
        dics.Add("battle_items", new LoadBattleItemInfo());
        dics.Add("taskinfo", new LoadTaskInfo());
        dics.Add("mapinfo", new LoadMapXml());
        dics.Add("dropinfo", new LoadDropInfo());
        dics.Add("trap", new LoadTrapInfo());
        dics.Add("skills", new LoadSkillInfo());
        dics.Add("meltingGem", new LoadMeltingGemXml());
        dics.Add("strongstar", new LoadStrongStarXml());
        dics.Add("Activity", new LoadActivityInfo());
        dics.Add("vip", new LoadVipData());
        dics.Add("synthesisKey", new LoadSynthesisKey());
        dics.Add("Icon", new LoadIconInfo());
        dics.Add("hero_attr", new LoadHeroAttrInfo());
        dics.Add("monster_attr", new LoadMonsterInfo());
        dics.Add("CharacterAnimation", new LoadAnmationAssetConfig());
        dics.Add("CharacterEquipment",new LoadEquipmentDate());
        dics.Add("GemDisplay", new LoadGemDisplayConfig());
        dics.Add("dropprefabinfo", new LoadDropPrefabInfo());
        dics.Add("runes", new LoadRuneInfo());
        dics.Add("GameTip", new LoadGameTip());
        dics.Add("cj", new LoadCjInitData());
        dics.Add("randomnick", new LoadRandomNickInfo());
        dics.Add("3DPostion", new Load3DPostion());
        dics.Add("Achievement", new LoadAchievementXml());
        dics.Add("title", new LoadTitle());
        dics.Add("signaward", new LoadSign());
        dics.Add("Lvs",new LoadLvlUpInfoXml());
        return dics;
    }
    /// <summary>
    /// 单线程加载
    /// </summary>
    /// <param name="obs"></param>
    /// <returns></returns>
    public bool LoadGameXml(Object[] obs)
    {
        IDictionary<string, AbsLoadConfig> dics = InitXmlLoadClz();
        // Despite its name, paths holds the ToString() value of the prop and equip assets. Loading
        // them is deferred so both run after every other config, prop before equip.
        string[] paths = new string[] { string.Empty, string.Empty };
        foreach (Object ob in obs)
        {
            switch (ob.name)
            {
                case "prop":
                    paths[0] = ob.ToString();
                    break;
                case "equip":
                    paths[1] = ob.ToString();
                    break;
                default:
                    // All other assets load at once, in the order Resources.LoadAll returns them.
                    dics[ob.name].load(ob.ToString());
                    break;
            }
        }
        if (!string.IsNullOrEmpty(paths[0]))
        {
            dics["prop"].load(paths[0]);
        }
        if (!string.IsNullOrEmpty(paths[1]))
        {
            dics["equip"].load(paths[1]);
        }
        dics.Clear();
        return true;
    }


    public static void LoadingBattleScene(int mapId, int isPvpPveFB)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.SAVE_PANEL, true, true);
        Netbase.Singleton.m_MapID = mapId;
        Netbase.Singleton.m_IsPvPMode = (GameValueDefine.PVP_PVE)isPvpPveFB;
        SetUpModel.isLoadingMode = true;
        // Map ids of -1000 or lower only record state; the scene switch happens only above that,
        // e.g. for 0 or -999.
        if (mapId > -1000)
        {
            Application.LoadLevel("Loading");
        }
    }

}
