/*
 * Loads and caches the assets needed to assemble an equipped hero: the base prefab, one skinned
 * mesh and bone-name list per equipment id, per-camp and mask textures, seven shared character
 * materials, gem prefabs and animation clips. Each Init coroutine picks either Resources.Load or a
 * versioned asset bundle fetched through BundleLoad, based on LoadXmlConfig.resLocation. Before
 * loading a key, a coroutine inserts a null placeholder under a lock. A later caller that finds
 * the key only polls in 0.01 second steps until the value is filled, so only the first caller
 * loads it. The Get methods just read these static dictionaries, so the matching Init coroutine
 * must have finished before they are called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static StaticData;

/// <summary>
/// All state is static, so every character and every caller in the process shares one set of
/// caches.
/// </summary>
public class CharacterEquipLoader
{
    #region resoure keys
    /// <summary>
    /// Root prefix for hero Resources paths and bundle names; local gem prefabs are the one load
    /// here that uses a different root.
    /// </summary>
    static string m_SubPath = "characters/";
    public static Dictionary<string, AssetBundle> m_AssetList = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Base prefab per hero; a null value means a load is in progress, and that null is what
    /// waiting callers poll on.
    /// </summary>
    public static Dictionary<RoleAct, GameObject> characterBase = new Dictionary<RoleAct, GameObject>();
    /// <summary>
    /// Skinned mesh renderer per hero and equipment propId; null marks a load in flight, and a
    /// failed local load removes the key again.
    /// </summary>
    public static Dictionary<RoleAct, Dictionary<int, SkinnedMeshRenderer>> characterMeshs = new Dictionary<RoleAct, Dictionary<int, SkinnedMeshRenderer>>();
    /// <summary>
    /// Bone names per hero and propId, taken from SkeletonNames locally or from a "bonenames"
    /// StringHolder in bundles; the inner dictionary is created together with the one in
    /// characterMeshs.
    /// </summary>
    public static Dictionary<RoleAct, Dictionary<int, List<string>>> characterBones = new Dictionary<RoleAct, Dictionary<int, List<string>>>();
    /// <summary>
    /// Textures keyed by camp enum name followed by propId, e.g. PC_Blue and 1001 give
    /// "PC_Blue1001"; InitEquipDatas stores both camps for every equip.
    /// </summary>
    public static Dictionary<RoleAct, Dictionary<string, Texture>> characterTextures = new Dictionary<RoleAct, Dictionary<string, Texture>>();
    /// <summary>
    /// One mask texture per hero and propId, shared by both camps.
    /// </summary>
    public static Dictionary<RoleAct, Dictionary<int, Texture>> characterMaskTextures = new Dictionary<RoleAct, Dictionary<int, Texture>>();
    public static Dictionary<int, GameObject> gemObjects = new Dictionary<int, GameObject>();
    /// <summary>
    /// Keyed "&lt;lowercase resPath&gt;_&lt;aniname&gt;", the same key InitAnimationData and
    /// GetAnimationClip build.
    /// </summary>
    public static Dictionary<string, AnimationClip> roleAnimations = new Dictionary<string, AnimationClip>();

    /// <summary>
    /// Looked up with the gemcolor name from the gem display config; a name outside these six keys
    /// throws in InitGemData.
    /// </summary>
    public static Dictionary<string, Color> GemColor = new Dictionary<string, Color>
    {
        { "red", new Color32(255, 0, 84, 255) },
        { "blue", new Color32(42, 0, 255, 255) },
        { "green", new Color32(5, 229, 0, 255) },
        { "yellow", new Color32(255, 186, 0, 255) },
        { "orange", new Color32(255, 108, 0, 255) },
        { "purple", new Color32(159, 0, 251, 255) },
    };
    #endregion

    #region accessors
    /// <summary>
    /// The seven material properties are filled by the first InitEquipDatas run that finds
    /// materialsNormal null.
    /// </summary>
    public static Material materialsNormal { get; set; }
    public static Material materialsNormalSelf { get; set; }
    public static Material materialsProtected { get; set; }
    public static Material materialsStar { get; set; }
    public static Material materialsStealth { get; set; }
    public static Material materialsNull { get; set; }
    public static Material materialsLink { get; set; }
    #endregion

    /// <summary>
    /// Empties the hero, mesh, bone, texture, mask and gem caches so later Init calls load them
    /// again; roleAnimations, m_AssetList and the material properties keep their contents.
    /// </summary>
    public static void Clear()
    {
        characterBase.Clear();
        characterMeshs.Clear();
        characterBones.Clear();
        characterTextures.Clear();
        characterMaskTextures.Clear();
        gemObjects.Clear();

        // Forces a collection right after the cache references are dropped.
        System.GC.Collect();
    }

    #region construct player in game data
    /// <summary>
    /// Builds one CombineInstance per equip, setting only its mesh; equips without a cached
    /// renderer or shared mesh are logged and skipped, so the result can be shorter than the
    /// texture or bone lists built for the same equips.
    /// </summary>
    public static List<CombineInstance> GetCharacterCombineIns(RoleAct role, List<AvatarEquipItem> equips)
    {
        List<CombineInstance> ret = new List<CombineInstance>();

        foreach (AvatarEquipItem equip in equips)
        {
            CombineInstance combineIns = new CombineInstance();
            if (characterMeshs.ContainsKey(role) && characterMeshs[role].ContainsKey(equip.propId) &&
                characterMeshs[role][equip.propId] != null && characterMeshs[role][equip.propId].sharedMesh != null)
            {
                combineIns.mesh = characterMeshs[role][equip.propId].sharedMesh;
                ret.Add(combineIns);
            }
            else
            {
                Console.LogError("do not have mesh! role is " + role + ":propId is "+equip.propId);
            }
        }

        return ret;
    }

    //get textures of equips
    public static List<Texture> GetCharacterTextures(RoleAct role, PlayerCamp.playerCamp camp, List<AvatarEquipItem> equips)
    {
        try
        {
            List<Texture> ret = new List<Texture>();
            foreach (AvatarEquipItem equip in equips)
            {
                // Same key format as keyBlue and keyRed in InitEquipDatas, so camp PC_Red with
                // propId 1001 reads "PC_Red1001".
                string key = camp.ToString() + equip.propId.ToString();

                // A missing role or key throws; the catch logs it and returns null for the whole
                // call rather than a partial list.
                ret.Add(characterTextures[role][key]);
            }
            return ret;
        }
        catch (Exception e)
        {
            Console.LogError("ERROR: GetCharacterTextures\n" + e.ToString());
            return null;
        }
    }

    //get masktextures of equips
    public static List<Texture> GetCharacterMaskTextures(RoleAct role, PlayerCamp.playerCamp camp, List<AvatarEquipItem> equips)
    {
        try
        {
            List<Texture> ret = new List<Texture>();
            foreach (AvatarEquipItem equip in equips)
            {
                // Indexed by propId only, since the mask does not vary by camp; any missing entry
                // makes the method return null.
                ret.Add(characterMaskTextures[role][equip.propId]);
            }
            return ret;
        }
        catch (Exception e)
        {
            Console.LogError("ERROR: GetCharacterTextures\n" + e.ToString());
            return null;
        }
    }

    //get global bones in this game
    public static List<string> GetCharacterBones(RoleAct role, List<AvatarEquipItem> equips)
    {
        try
        {
            List<string> ret = new List<string>();
            foreach (AvatarEquipItem equip in equips)
            {
                // Appends each equip's bone names in equip order, so a name used by several equips
                // appears once per equip.
                ret.AddRange(characterBones[role][equip.propId]);
            }
            return ret;
        }
        catch (Exception e)
        {
            Console.LogError("ERROR: GetCharacterTextures\n" + e.ToString());
            return null;
        }
    }

    //load all mesh textures of player
    public static IEnumerator InitEquipDatas(RoleAct role, List<AvatarEquipItem> equips)
    {
        // Ends up true when another caller already reserved this hero, so this call only waits;
        // false means this call owns the load.
        bool flag = true;
        lock (characterBase)
        {
            if (!characterBase.ContainsKey(role))
            {
                // Null placeholder reserves the hero so concurrent calls wait instead of loading
                // it again.
                characterBase.Add(role, null);
                flag = false;
            }
        }
        if (flag)
        {
            // Polls until the owning call assigns the prefab.
            while (characterBase[role] == null)
                yield return new WaitForSeconds(.01f);
        }
        else
        {
            if (LoadXmlConfig.resLocation == LoaclPath.Local)
            {
                // For a resPath of "Hero" this loads characters/hero/hero_characterbase.
                GameObject rolePrefab = Resources.Load(m_SubPath +
                    HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" +
                    HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "_characterbase") as GameObject;

                characterBase[role] = rolePrefab;

                yield return new WaitForSeconds(.01f);
            }
            else
            {
                // For the same hero the bundle is characters/hero_characterbase.assetbundle,
                // without the hero folder.
                string spath = m_SubPath + HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "_characterbase.assetbundle";
                WWW www = BundleLoad.GetAssetBundle(spath, ServerConfig.Instance.version, false);
                yield return www;

                characterBase[role] = (GameObject)www.assetBundle.mainAsset;
                // Unload(false) frees the bundle but keeps the prefab already taken from it.
                www.assetBundle.Unload(false);
            }
        }
        // Mesh and bone dictionaries are created together once per hero, so characterBones[role]
        // exists whenever characterMeshs[role] does.
        lock (characterMeshs)
        {
            if (!characterMeshs.ContainsKey(role))
            {
                characterMeshs.Add(role, new Dictionary<int, SkinnedMeshRenderer>());
                characterBones.Add(role, new Dictionary<int, List<string>>());
            }
        }
        
        foreach (AvatarEquipItem equip in equips)
        {
           
            // Reused per equip with the same meaning: true means another call owns this propId.
            flag = true;
            lock (characterMeshs[role])
            {
                if (!characterMeshs[role].ContainsKey(equip.propId))
                {
                    characterMeshs[role].Add(equip.propId, null);
                    flag = false;
                }
            }
            if (flag)
            {
                // Also stops waiting if the owner removed the key after a failed load.
                while (characterMeshs[role].ContainsKey(equip.propId) && characterMeshs[role][equip.propId] == null)
                    yield return new WaitForSeconds(.01f);
            }
            else
            {
                    if (LoadXmlConfig.resLocation == LoaclPath.Local)
                    {
                        // The equipment config supplies the mesh asset name used in both paths.
                        LoadXmlConfig.EquipmentConfig equipConfig = LoadXmlConfig.GetEquipmentConfig(equip.propId);

                        GameObject meshObj = Resources.Load(m_SubPath +
                            HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" + equipConfig.mesh.ToLower()) as GameObject;

                        if (!meshObj)
                        {
                            Debug.LogError("There is no meshobj in the resource. equip.propid="+equip.propId);
                            // Removing the placeholder releases waiting callers and lets a later
                            // call try again.
                            characterMeshs[role].Remove(equip.propId);
                            continue;
                        }
                        SkinnedMeshRenderer smr = meshObj.GetComponent<SkinnedMeshRenderer>();
                        characterMeshs[role][equip.propId] = smr;
                        SkeletonNames shs = meshObj.GetComponent<SkeletonNames>();
                        // Copies the bone names into a new list that is stored per propId.
                        List<string> bonesname = new List<string>(shs.m_skeletonnames);
                        characterBones[role].Add(equip.propId, bonesname);

                        // Runs after each locally loaded mesh.
                        Resources.UnloadUnusedAssets();
                    }
                    else
                    {
                        LoadXmlConfig.EquipmentConfig equipConfig = LoadXmlConfig.GetEquipmentConfig(equip.propId);

                        // Bundle path is characters/<resPath>_<mesh>.assetbundle, all lowercase.
                        string spath = m_SubPath + HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "_" +
                            equipConfig.mesh.ToLower() + ".assetbundle";

                        WWW www = BundleLoad.GetAssetBundle(spath, ServerConfig.Instance.version, false);
                        yield return www;
                        AssetBundleRequest meshobj = www.assetBundle.LoadAsync(equipConfig.mesh, typeof(GameObject));

                        if (meshobj == null)
                        {
                            Debug.LogError("There is no meshobj in the resource. equip.propid=" + equip.propId);
                            continue;
                        }

                        //load mesh from bundle
                        SkinnedMeshRenderer smr = ((GameObject)meshobj.asset).GetComponent<SkinnedMeshRenderer>();
                        characterMeshs[role][equip.propId] = smr;
                        // Bundles carry the bone names as a StringHolder asset named "bonenames"
                        // next to the mesh.
                        AssetBundleRequest bonenameass = www.assetBundle.LoadAsync("bonenames", typeof(StringHolder));
                        List<string> bonesname = new List<string>(((StringHolder)bonenameass.asset).content);
                        characterBones[role].Add(equip.propId, bonesname);
                    }
            }
            // Yields between equips so the loop spreads its work over several waits.
            yield return new WaitForSeconds(.01f);
        }
		
		// Materials are shared by all heroes and loaded once; materialsNormal alone decides
		// whether the block runs.
		if(materialsNormal == null) {
            if (LoadXmlConfig.resLocation == LoaclPath.Local)
			{
               // Local materials live at characters/material/<name>.
               materialsNormal = Resources.Load(m_SubPath + "material/" + "character") as Material;
               yield return new WaitForSeconds(.001f);
               materialsNormalSelf = Resources.Load(m_SubPath + "material/" + "characterself") as Material;
               yield return new WaitForSeconds(.001f);
               materialsProtected = Resources.Load(m_SubPath + "material/" + "characterprotected") as Material;
               yield return new WaitForSeconds(.001f);
               materialsStar = Resources.Load(m_SubPath + "material/" + "characterstar") as Material;
               yield return new WaitForSeconds(.001f);
               materialsStealth = Resources.Load(m_SubPath + "material/" + "characterstealth") as Material;
               yield return new WaitForSeconds(.001f);
               materialsNull = Resources.Load(m_SubPath + "material/" + "characternull") as Material;
               yield return new WaitForSeconds(.001f);
               materialsLink = Resources.Load(m_SubPath + "material/" + "characterspinerlink") as Material;
               yield return new WaitForSeconds(.001f);
            }
            else
            {
                // Each material has its own bundle characters/<name>_materials.assetbundle holding
                // an asset called <name>; the other six follow the same pattern.
                WWW www0 = BundleLoad.GetAssetBundle(m_SubPath + "character_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www0;
                AssetBundleRequest request0 = www0.assetBundle.LoadAsync("character", typeof(Material));
                materialsNormal = (Material)request0.asset;
                www0.assetBundle.Unload(false);


                WWW www1 = BundleLoad.GetAssetBundle(m_SubPath + "characterself_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www1;
                AssetBundleRequest request1 = www1.assetBundle.LoadAsync("characterself", typeof(Material));
                materialsNormalSelf = (Material)request1.asset;
                www1.assetBundle.Unload(false);


                WWW www2 = BundleLoad.GetAssetBundle(m_SubPath + "characterprotected_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www2;
                AssetBundleRequest request2 = www2.assetBundle.LoadAsync("characterprotected", typeof(Material));
                materialsProtected = (Material)request2.asset;
                www2.assetBundle.Unload(false);


                WWW www3 = BundleLoad.GetAssetBundle(m_SubPath + "characterstar_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www3;
                AssetBundleRequest request3 = www3.assetBundle.LoadAsync("characterstar", typeof(Material));
                materialsStar = (Material)request3.asset;
                www3.assetBundle.Unload(false);


                WWW www4 = BundleLoad.GetAssetBundle(m_SubPath + "characterstealth_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www4;
                AssetBundleRequest request4 = www4.assetBundle.LoadAsync("characterstealth", typeof(Material));
                materialsStealth = (Material)request4.asset;
                www4.assetBundle.Unload(false);


                WWW www5 = BundleLoad.GetAssetBundle(m_SubPath + "characternull_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www5;
                AssetBundleRequest request5 = www5.assetBundle.LoadAsync("characternull", typeof(Material));
                materialsNull = (Material)request5.asset;
                www5.assetBundle.Unload(false);

                WWW www6 = BundleLoad.GetAssetBundle(m_SubPath + "characterspinerlink_materials.assetbundle", ServerConfig.Instance.version, false);
                yield return www6;
                AssetBundleRequest request6 = www6.assetBundle.LoadAsync("characterspinerlink", typeof(Material));
                materialsLink = (Material)request6.asset;
                www6.assetBundle.Unload(false);
            }
		}

        // Texture and mask dictionaries are created together once per hero.
        lock(characterTextures)
        {
            if(!characterTextures.ContainsKey(role))
            {
                characterTextures.Add(role, new Dictionary<string, Texture>());
                characterMaskTextures.Add(role, new Dictionary<int, Texture>());
            }
        }
        foreach(AvatarEquipItem equip in equips)
        {
            yield return new WaitForSeconds(.001f);

            // Both camp keys are built, but only keyBlue serves as the placeholder and wait
            // marker.
            string keyBlue = PlayerCamp.playerCamp.PC_Blue.ToString() + equip.propId.ToString();
            string keyRed = PlayerCamp.playerCamp.PC_Red.ToString() + equip.propId.ToString();

            flag = true;
            lock (characterTextures[role])
            {
                if (!characterTextures[role].ContainsKey(keyBlue))
                {
                    characterTextures[role].Add(keyBlue, null);
                    flag = false;
                }
            }
            if (flag)
            {
                // No yield separates the blue assignment from the red and mask additions in any
                // branch below, so a waiter that sees blue filled also finds the red and mask
                // entries.
                while (characterTextures[role][keyBlue] == null)
                    yield return new WaitForSeconds(.01f);
            }
            else
            {
                LoadXmlConfig.EquipmentConfig equipConfig = LoadXmlConfig.GetEquipmentConfig(equip.propId);
                if (LoadXmlConfig.resLocation == LoaclPath.Local)
                {
                    // The main weapon uses one texture for both camps.
                    if (equip.equipPosition == GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN)
                    {
                        Texture t = Resources.Load(m_SubPath + HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" + equipConfig.texture) as Texture;
                        characterTextures[role][keyBlue] = t;
                        characterTextures[role].Add(keyRed, t);
                    }
                    else
                    {
                        // Takes the text after the last underscore of the enum name: "PC_Blue" has
                        // it at index 2, so Substring(3, 4) gives "Blue" and the texture name
                        // becomes <texture>_Blue.
                        string CampString = string.Empty;
                        int _index = 0;
                        CampString = PlayerCamp.playerCamp.PC_Blue.ToString();
                        _index = CampString.LastIndexOf("_");
                        CampString = CampString.Substring(_index + 1, (CampString.Length - (_index + 1)));

                        Texture t = Resources.Load(m_SubPath + HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" + equipConfig.texture + "_"+CampString) as Texture;
                        characterTextures[role][keyBlue] = t;

                        // Same step for the red camp, giving <texture>_Red.
                        CampString = PlayerCamp.playerCamp.PC_Red.ToString();
                        _index = CampString.LastIndexOf("_");
                        CampString = CampString.Substring(_index + 1, (CampString.Length - (_index + 1)));

                        Texture tr = Resources.Load(m_SubPath + HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" + equipConfig.texture + "_" + CampString) as Texture;
                        characterTextures[role].Add(keyRed, tr);
                    }

                    // The mask is named <texture>_mask and loaded once per equip for both camps.
                    Texture tm = Resources.Load(m_SubPath + HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" + equipConfig.texture + "_mask") as Texture;
                    characterMaskTextures[role].Add(equip.propId, tm);

                    yield return new WaitForSeconds(.01f);
                }
                else
                {
                    // Textures come from characters/<lowercase texture>_textures.assetbundle,
                    // which holds the camp textures and the mask.
                    string spath = m_SubPath + equipConfig.texture.ToLower() + "_textures.assetbundle";
                    WWW www = BundleLoad.GetAssetBundle(spath, ServerConfig.Instance.version, false);
                    yield return www;

                    AssetBundleRequest LoadTexture;
                    AssetBundleRequest LoadMaskTexture;
                    if (equip.equipPosition == GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN)
                    {
                        LoadTexture = www.assetBundle.LoadAsync(equipConfig.texture, typeof(Texture));
                        LoadMaskTexture = www.assetBundle.LoadAsync(equipConfig.texture + "_mask", typeof(Texture));
                        characterTextures[role][keyBlue] = (Texture)LoadTexture.asset;
                        characterTextures[role].Add(keyRed, (Texture)LoadTexture.asset);
                        characterMaskTextures[role].Add(equip.propId, (Texture)LoadMaskTexture.asset);
                    }
                    else
                    {
                        string CampString = string.Empty;
                        int _index = 0;
                        CampString = PlayerCamp.playerCamp.PC_Blue.ToString();
                        _index = CampString.LastIndexOf("_");
                        CampString = CampString.Substring(_index + 1, (CampString.Length - (_index + 1)));

                        LoadTexture = www.assetBundle.LoadAsync(equipConfig.texture + "_" + CampString, typeof(Texture));
                        characterTextures[role][keyBlue] = (Texture)LoadTexture.asset;
                       
                        CampString = PlayerCamp.playerCamp.PC_Red.ToString();
                        _index = CampString.LastIndexOf("_");
                        CampString = CampString.Substring(_index + 1, (CampString.Length - (_index + 1)));

                        LoadTexture = www.assetBundle.LoadAsync(equipConfig.texture + "_" + CampString, typeof(Texture));
                        LoadMaskTexture = www.assetBundle.LoadAsync(equipConfig.texture + "_mask", typeof(Texture));

                        characterTextures[role].Add(keyRed, (Texture)LoadTexture.asset);
                        characterMaskTextures[role].Add(equip.propId, (Texture)LoadMaskTexture.asset);
                    }
                    // Unloaded only after all textures for this equip have been read from it.
                    www.assetBundle.Unload(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the cached prefab; while a load is in progress this is the null placeholder, and
    /// only an unknown hero is logged.
    /// </summary>
    public static GameObject GetCharacterBase(RoleAct role)
    {
        if(characterBase.ContainsKey(role))
        {
            return characterBase[role];
        }
        Debug.LogError("The characterBase object is null!");
        return null;
    }
    #endregion

    #region gem data
    //load gem object
    public static IEnumerator InitGemData(int gemId)
    {
        // Same placeholder scheme as the hero caches: true means another call owns this gem id.
        bool flag = true;
        lock (gemObjects)
        {
            if(!gemObjects.ContainsKey(gemId))
            {
                gemObjects.Add(gemId, null);
                flag = false;
            }
        }
        if (flag)
        {
            while (gemObjects[gemId] == null)
                yield return new WaitForSeconds(.01f);
        }
        else
        {
            // The gem config is looked up by the id as a string and gives the prefab name and
            // color name.
            LoadXmlConfig.GemDisplayConfig gemid = LoadXmlConfig.GetGemDisplayAssetName(gemId.ToString());
            GameObject gemPrefab;
            if (LoadXmlConfig.resLocation == LoaclPath.Local)
            {
                // Local gems load from gemPrefabs/<name>_prefab; bundles use
                // characters/<name>_prefab.assetbundle.
                gemPrefab = Resources.Load("gemPrefabs/" + gemid.gemprefab.ToLower() + "_prefab") as GameObject;
                yield return new WaitForSeconds(.01f);
            }
            else
            {
                string spath = m_SubPath + gemid.gemprefab.ToLower() + "_prefab.assetbundle";
                WWW www = BundleLoad.GetAssetBundle(spath, ServerConfig.Instance.version, false);
                yield return www;

                gemPrefab = (GameObject)www.assetBundle.mainAsset;
            }

            // Resets pose and name on the loaded prefab itself, so every later user of the cached
            // object sees these values.
            gemPrefab.transform.localPosition = Vector3.zero;
            gemPrefab.transform.localRotation = Quaternion.identity;
            gemPrefab.name = "gem";

            // Reading .material on the renderer gives that renderer its own material instance
            // before the color from GemColor is applied.
            gemPrefab.GetComponent<MeshRenderer>().material.color = GemColor[gemid.gemcolor];

            // Assigning the prefab releases callers waiting on this gem id.
            gemObjects[gemId] = gemPrefab;
        }
    }

    /// <summary>
    /// Returns null with a logged error for an id never passed to InitGemData, and null without a
    /// log while the load is still running.
    /// </summary>
    public static GameObject GetGemObject(int gemId)
    {
        try
        {
            return gemObjects[gemId];
        }
        catch (Exception e)
        {
            Console.LogError("ERROR: GetGemObject\n" + e.ToString());
        }
        return null;
    }
    #endregion

    #region animation data
    public static IEnumerator InitAnimationData(RoleAct role, string aniname)
    {
        // For resPath "Hero" and aniname "attack1" the key is "hero_attack1".
        string AnimationName = HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "_" + aniname;

        bool flag = true;
        lock (roleAnimations)
        {
            if (!roleAnimations.ContainsKey(AnimationName))
            {
                roleAnimations.Add(AnimationName, null);
                flag = false;
            }
        }
        if (flag)
        {
            // Also stops waiting if the owner removes the key because no bundle name was
            // configured.
            while (roleAnimations.ContainsKey(AnimationName) && roleAnimations[AnimationName] == null)
                yield return new WaitForSeconds(.01f);
        }
        else
        {              
                AnimationClip ani;
                if (LoadXmlConfig.resLocation == LoaclPath.Local)
                {                  
                    //path is in characters/######(eg akaliaware)/#####(eg attack1)
                    ani = Resources.Load(m_SubPath+HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "/" + aniname) as AnimationClip;
                    yield return new WaitForSeconds(.01f);
                    // The clip is stored only after the wait.
                    roleAnimations[AnimationName] = ani;
                }
                else
                {
                    // The config maps the animation key to a bundle name; the clip inside is
                    // looked up by aniname alone.
                    string AnimationsAssetName = LoadXmlConfig.GetAnimationAssetName(AnimationName);
                    if (!string.IsNullOrEmpty(AnimationsAssetName))
                    {
                        string spath = m_SubPath + AnimationsAssetName.ToLower() + "_animations.assetbundle";
                        WWW www = BundleLoad.GetAssetBundle(spath, ServerConfig.Instance.version, false);
                        yield return www;
                        AssetBundleRequest animationsrequest = www.assetBundle.LoadAsync(aniname, typeof(AnimationClip));

                        ani = (AnimationClip)animationsrequest.asset;
                        roleAnimations[AnimationName] = ani;
                        www.assetBundle.Unload(false);
                    }
                    else
                    {
                        // Without a configured bundle the placeholder is removed, which releases
                        // waiters and lets a later call retry.
                        roleAnimations.Remove(AnimationName);
                    }
                }
            }
        }
        

    /// <summary>
    /// Rebuilds the key the same way InitAnimationData does; an unknown key is logged and gives
    /// null.
    /// </summary>
    public static AnimationClip GetAnimationClip(RoleAct role, string aniname)
    {
        try
        {
            string key = HeroAttrHelper.GetHeroAttr((int)role).resPath.ToLower() + "_" + aniname;
            return roleAnimations[key];
        }
        catch (Exception e)
        {
            Console.LogError("ERROR: GetAnimationClip\n" + e.ToString());
        }
        return null;
    }
    #endregion
}
