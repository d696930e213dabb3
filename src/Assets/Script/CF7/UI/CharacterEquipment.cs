/*
 * Builds a character's visible model from downloaded asset bundles: a base skeleton prefab, one
 * skinned mesh and texture pair per equipment slot, shared materials, weapon gem prefabs and
 * animation clips. InitCharacterEquientComponent fills four equipment entries and the weapon's gem
 * ids, then loads the base prefab. Once that prefab is instantiated, StartGenerate launches three
 * coroutines (meshes with bones, the six shared materials, per-slot textures), and each reports to
 * CheckGenerateOk. The third report merges the pieces into the base prefab's SkinnedMeshRenderer,
 * then applies materials and places gems. ChangeMaterial rebuilds the per-slot materials from the
 * current material state, so SetMaterialState can switch looks without reloading, while
 * ChangeEquient regenerates every slot; AddAnimation loads clips on demand and InitAnimation sets
 * their layers, speeds and events by name.
 */
using static StaticData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CharacterEquipment : MonoBehaviour
{
    /// <summary>
    /// Holds the handlers that want the instantiated base model's root transform; RegRootins adds a
    /// handler, and OnRootInsCallback invokes the registered handlers with the root and does
    /// nothing when none are registered.
    /// </summary>
    public class RootIns
    {
        public event OnRootIns OnRootinsOk;
        public void RegRootins(OnRootIns onrootinsok)
        {
            this.OnRootinsOk += onrootinsok;
        }
        public void OnRootInsCallback(Transform root)
        {
            if (this.OnRootinsOk != null)
            {
                this.OnRootinsOk(root);
            }
        }
    }

    public delegate void OnRootIns(Transform root);

    /// <summary>
    /// Fired from OnInitMeshOk only when isUI is false, right after the base model has been
    /// parented and zeroed under this object.
    /// </summary>
    public RootIns rootcallback = new RootIns();

    /// <summary>
    /// Number of loader coroutines StartGenerate starts (mesh, material, texture); CheckGenerateOk
    /// builds the model only when its counter reaches this value, and ChangeMaterial rebuilds
    /// materials only at or above it.
    /// </summary>
    private const int m_GenerateNum = 3;
    /// <summary>
    /// Selects the UI path: the base model and gems get unit scale, the root callback and the
    /// GameObjectQuote wiring are skipped, and the completion callback runs after generation.
    /// </summary>
    public bool isUI = false;

    /// <summary>
    /// Instance of the base character prefab; its SkinnedMeshRenderer receives the combined mesh,
    /// and every bone and socket lookup searches its children. Null until OnInitMeshOk runs.
    /// </summary>
    private GameObject MeshRoot;
    // 角色的职业
    public StaticData.RoleAct m_Occupation = StaticData.RoleAct.None;
    public enum Camp
    {
        red,
        blue
    }
    // 所在阵营
    public PlayerCamp.playerCamp m_Camp = PlayerCamp.playerCamp.PC_Red;
    // 材质列表
    public Material m_MaterialsNormal;
    // 十级材质
    public Material m_MaterialsStar;
    // 无敌材质
    public Material m_MaterialsProtected;
    // 隐身材质
    public Material m_MaterialsStealth;
    // 空材质
    public Material m_MaterialsNull;
    public Material m_MaterialsLink;
    /// <summary>
    /// Current render mode read by ChangeMaterial; set through SetMaterialState.
    /// </summary>
    public StaticData.MaterialControlState m_m_MaterialsState = StaticData.MaterialControlState.MS_Normal;
    public string[] BundleNames = new string[] { "none", "man", "boy", "girl", "cat", "sniper" };
    // 装备列表
    public CharacterEquipmentDate[] m_CharacterEquient;
    public int m_CharacterEquientCount = 4;
    //武器武器宝石插槽
    private List<Transform>[] GemSocket = new List<Transform>[] { new List<Transform>(), new List<Transform>(), new List<Transform>() };
    public static Dictionary<string, AssetBundle> m_AssetList = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Tint applied to a gem's MeshRenderer by OnGemSet; a gem config's color name must be one of
    /// these keys, because the dictionary indexer throws for any other key.
    /// </summary>
    public static Dictionary<string, Color> GemColor = new Dictionary<string, Color>()
    {
        {"red", new Color32(255,0,84,255)},
        {"blue", new Color32(42,0,255,255)},
        {"green", new Color32(5,229,0,255)},
        {"yellow", new Color32(255,186,0,255)},
        {"orange", new Color32(255,108,0,255)},
        {"purple", new Color32(159,0,251,255)},
    };
    /// <summary>
    /// Completion handler passed to the three-argument InitCharacterEquientComponent;
    /// CheckGenerateOk calls it only in UI mode and only when it is not null.
    /// </summary>
    private Action callback = null;
    /// <summary>
    /// Stores the new state and reapplies materials only once the normal and protected base
    /// materials have arrived from CheckMaterialIsOk. Before that the state is just remembered, and
    /// the ChangeMaterial call that ends generation picks it up.
    /// </summary>
    public void SetMaterialState(StaticData.MaterialControlState state)
    {
        this.m_m_MaterialsState = state;
        if (m_MaterialsNormal == null || m_MaterialsProtected == null)
        {
            return;
        }
        this.ChangeMaterial();
    }
    public void SetShowCamp(PlayerCamp.playerCamp camp) 
    {
        m_Camp = camp;
    }
    /// <summary>
    /// Records the completion callback before the normal initialisation, so it is in place before
    /// CheckGenerateOk can run.
    /// </summary>
    public void InitCharacterEquientComponent(StaticData.RoleAct role, List<AvatarEquipItem> equips, Action callback)
    {
        this.callback = callback;
        this.InitCharacterEquientComponent(role, equips);
    }
    /// <summary>
    /// Rebuilds the four equipment entries from equips[0..3] in list order, so the list must hold
    /// at least four items; each entry takes the item's slot, level and the config looked up by its
    /// prop id. Gem ids come from the local user's saved gem sets for this role when user data
    /// exists, and that call also sets the weapon field GemSet later reads. Loading of the base
    /// model starts last.
    /// </summary>
    public void InitCharacterEquientComponent(StaticData.RoleAct role, List<AvatarEquipItem> equips)
    {
        LobbyUserInfo mydata = UserDataHelper.GetPrivateUserData();
        m_CharacterEquient = new CharacterEquipmentDate[4];
        m_Occupation = role;
        for (int i = 0; i < m_CharacterEquient.Length; i++)
        {
            m_CharacterEquient[i] = new CharacterEquipmentDate();
            m_CharacterEquient[i].m_EquipmentBodyParts = (CharacterEquipmentDate.Bodyparts)equips[i].equipPosition;
            m_CharacterEquient[i].m_EquipmentEffectLevel = (int)equips[i].level;
            m_CharacterEquient[i].m_EquipmentOccupation = m_Occupation;
            m_CharacterEquient[i].equipConfig = LoadXmlConfig.GetEquipmentConfig(equips[i].propId);
        }
        if (mydata != null)
            this.ChangeWeaponGem(mydata.GetGemSets((int)role));
        this.InitMeshSkinnesds();
    }

    #region Mesh Skinnesds
    private string m_SubPath = "characters/";
    /// <summary>
    /// Requests the role's base bundle, named from the role's lowercased resource path plus
    /// _characterbase, and waits on it in CheckOnLoadMesh.
    /// </summary>
    private void InitMeshSkinnesds()
    {
        var www = BundleLoad.GetAssetBundle(m_SubPath + HeroAttrHelper.GetHeroAttr((int)m_Occupation).resPath.ToLower() + "_characterbase.assetbundle", ServerConfig.Instance.version);
        StartCoroutine(CheckOnLoadMesh(www));
    }
    /// <summary>
    /// Waits for the download; on success it builds the model and then unloads the bundle with
    /// false, which frees the bundle data but keeps the instantiated objects. A failed download is
    /// only logged, so no generation starts.
    /// </summary>
    private IEnumerator CheckOnLoadMesh(WWW www)
    {
        yield return www;
        if (www.isDone == true)
        {
            if (String.IsNullOrEmpty(www.error))
            {
                this.OnInitMeshOk(www);
                www.assetBundle.Unload(false);
            }
            else
            {
                Debug.LogError("Download Mesh Skinnes Error, the name is [" + m_SubPath + HeroAttrHelper.GetHeroAttr((int)m_Occupation).resPath.ToLower() + "_characterbase.assetbundle]" + www.error);
            }
        }
    }
    /// <summary>
    /// Instantiates the base prefab under this object at zero local position and rotation, then
    /// collects gem sockets by child name. Outside UI mode it also hands the root to the registered
    /// callbacks and stores the mesh and the Bip01 Spine1 bone on the GameObjectQuote component,
    /// which must exist, for upper-body animation mixing. In every mode it adds CharacterAnimation
    /// and then starts equipment generation.
    /// </summary>
    private void OnInitMeshOk(WWW www)
    {
        MeshRoot = (GameObject)Instantiate(www.assetBundle.mainAsset);
        MeshRoot.name = m_Occupation.ToString();
        MeshRoot.transform.parent = this.transform;
        MeshRoot.transform.localPosition = Vector3.zero;
        MeshRoot.transform.localRotation = Quaternion.identity;
        if (this.isUI)
        {
            MeshRoot.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            rootcallback.OnRootInsCallback(MeshRoot.transform);
        }
        foreach (var t in MeshRoot.GetComponentsInChildren<Transform>())
        {
            switch (t.name)
            {
                case "GemSocket_01":
                    GemSocket[0].Add(t);
                    break;
                case "GemSocket_02":
                    GemSocket[1].Add(t);
                    break;
                case "GemSocket_03":
                    GemSocket[2].Add(t);
                    break;
                default:
                    break;
            }
        }
        if (!this.isUI)
        {
            GameObjectQuote temp = this.GetComponent<GameObjectQuote>();
            temp.CharacterMesh = MeshRoot;
            foreach (var t in MeshRoot.GetComponentsInChildren<Transform>())
            {
                if (t.name == "Bip01 Spine1")
                {
                    temp.BoneMixingTransform = t;
                    break;
                }
            }
        }
        MeshRoot.AddComponent<CharacterAnimation>();
        StartGenerate();
    }
    #endregion

    #region new Generate

    private void LoadEquipment()
    {

    }
    /// <summary>
    /// Returns false and does nothing while a generation is running; only a finished
    /// CheckGenerateOk clears m_Generating. Resetting m_GenerateCount to zero also makes
    /// ChangeMaterial skip its rebuilds until the new pieces are in. Needs MeshRoot, because the
    /// renderer and all bone lookups come from it.
    /// </summary>
    public bool StartGenerate()
    {
        if (m_Generating)
        {
            return false;
        }
        m_Generating = true;
        m_GenerateCount = 0;
        if (m_Skins == null)
        {
            m_Skins = MeshRoot.GetComponent<SkinnedMeshRenderer>();
        }
        if (m_CombineInstances == null)
        {
            // Allocated once with one entry per equipment slot; later generations overwrite the
            // entries in place.
            m_CombineInstances = new CombineInstance[m_CharacterEquient.Length];
        }
        // The bone, material and texture lists start empty on each pass, because the coroutines
        // append to them in slot order.
        m_bones.Clear();
        m_MeshMaterials.Clear();
        m_MaterialsTextures.Clear();
        m_MaterialsMaskTexture.Clear();
        List<WWW> listMeshwww = new List<WWW>();
        List<WWW> listTexturewww = new List<WWW>();
        // Each slot gets a mesh bundle named from the role path and the config's mesh name, and a
        // texture bundle named from the config's texture name; both lists keep the slot order the
        // coroutines use for indexing.
        for (int i = 0; i < m_CharacterEquient.Length; i++)
        {
            listMeshwww.Add(BundleLoad.GetAssetBundle(m_SubPath + HeroAttrHelper.GetHeroAttr((int)m_Occupation).resPath.ToLower() + "_" + m_CharacterEquient[i].equipConfig.mesh.ToLower() + ".assetbundle", ServerConfig.Instance.version));
            listTexturewww.Add(BundleLoad.GetAssetBundle(m_SubPath + m_CharacterEquient[i].equipConfig.texture.ToLower() + "_textures.assetbundle", ServerConfig.Instance.version));
        }
        // The three coroutines run concurrently; their completion order does not matter, because
        // CheckGenerateOk only counts reports.
        StartCoroutine(CheckMeshIsOk(listMeshwww));
        StartCoroutine(CheckMaterialIsOk());
        StartCoroutine(CheckTextureIsOk(listTexturewww));
        return true;
    }
    /// <summary>
    /// Processes the mesh downloads in slot order, with BoneIndexs as the slot index. For each
    /// bundle it takes the shared mesh from the named GameObject's SkinnedMeshRenderer and the bone
    /// name list from the bonenames StringHolder. For each name it appends the first matching
    /// transform under MeshRoot, and a name with no match adds nothing. A failed download only
    /// advances the index. Reports to CheckGenerateOk once, after the last bundle.
    /// </summary>
    private IEnumerator CheckMeshIsOk(List<WWW> wwws)
    {
        int BoneIndexs = 0;
        foreach (WWW www in wwws)
        {
            yield return www;
            if (!String.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Download Mesh Err! The www.url is :" + www.url);
                BoneIndexs++;
            }
            else
            {
                AssetBundleRequest meshobj = www.assetBundle.LoadAsync(m_CharacterEquient[BoneIndexs].equipConfig.mesh, typeof(GameObject));
                SkinnedMeshRenderer smr = ((GameObject)meshobj.asset).GetComponent<SkinnedMeshRenderer>();
                m_CombineInstances[BoneIndexs].mesh = smr.sharedMesh;
                //bone
                AssetBundleRequest bonenameass = www.assetBundle.LoadAsync("bonenames", typeof(StringHolder));
                string[] bonesname = ((StringHolder)bonenameass.asset).content;
                foreach (string bone in bonesname)
                {
                    foreach (var t in MeshRoot.GetComponentsInChildren<Transform>())
                    {
                        if (t.name == bone)
                        {
                            m_bones.Add(t);
                            break;
                        }
                    }
                }
                // The mesh and bone names have already been read, so the bundle is released with
                // false to keep the loaded assets.
                www.assetBundle.Unload(false);
                BoneIndexs++;
            }
        }
        CheckGenerateOk();
    }
    /// <summary>
    /// Loads the six shared materials one after another, each from its own bundle and asset name,
    /// and unloads each bundle after reading its material. Reports to CheckGenerateOk once all six
    /// are read.
    /// </summary>
    private IEnumerator CheckMaterialIsOk()
    {
        //base
        WWW stw1 = BundleLoad.GetAssetBundle("characters/character_materials.assetbundle", ServerConfig.Instance.version);
        yield return stw1;
        AssetBundleRequest abr1 = stw1.assetBundle.LoadAsync("character", typeof(Material));
        m_MaterialsNormal = (Material)abr1.asset;
        stw1.assetBundle.Unload(false);
        //shield
        WWW stw2 = BundleLoad.GetAssetBundle("characters/characterprotected_materials.assetbundle", ServerConfig.Instance.version);
        yield return stw2;
        AssetBundleRequest abr2 = stw2.assetBundle.LoadAsync("characterprotected", typeof(Material));
        m_MaterialsProtected = (Material)abr2.asset;
        stw2.assetBundle.Unload(false);
        //lv10
        WWW stw3 = BundleLoad.GetAssetBundle("characters/characterstar_materials.assetbundle", ServerConfig.Instance.version);
        yield return stw3;
        AssetBundleRequest abr3 = stw3.assetBundle.LoadAsync("characterstar", typeof(Material));
        m_MaterialsStar = (Material)abr3.asset;
        stw3.assetBundle.Unload(false);
        //stealth
        WWW stw4 = BundleLoad.GetAssetBundle("characters/characterstealth_materials.assetbundle", ServerConfig.Instance.version);
        yield return stw4;
        AssetBundleRequest abr4 = stw4.assetBundle.LoadAsync("characterstealth", typeof(Material));
        m_MaterialsStealth = (Material)abr4.asset;
        stw4.assetBundle.Unload(false);
        //null
        WWW stw5 = BundleLoad.GetAssetBundle("characters/characternull_materials.assetbundle", ServerConfig.Instance.version);
        yield return stw5;
        AssetBundleRequest abr5 = stw5.assetBundle.LoadAsync("characternull", typeof(Material));
        m_MaterialsNull = (Material)abr5.asset;
        stw5.assetBundle.Unload(false);
        //spiner link
        WWW stw6 = BundleLoad.GetAssetBundle("characters/characterspinerlink_materials.assetbundle", ServerConfig.Instance.version);
        yield return stw6;
        AssetBundleRequest abr6 = stw6.assetBundle.LoadAsync("characterspinerlink", typeof(Material));
        m_MaterialsLink = (Material)abr6.asset;
        stw6.assetBundle.Unload(false);

        CheckGenerateOk();
    }
    /// <summary>
    /// Reads two textures per slot in slot order, so m_MaterialsTextures[i] and
    /// m_MaterialsMaskTexture[i] belong to equipment entry i. A failed download adds null to both
    /// lists, which keeps later slots at their index.
    /// </summary>
    private IEnumerator CheckTextureIsOk(List<WWW> wwws)
    {
        //遍历所有的装备来生成基础材质
        int TextureIndex = 0;
        foreach (WWW www in wwws)
        {
            yield return www;
            if (!String.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Download Texture Err! The www.url is :" + www.url);
                m_MaterialsTextures.Add(null);
                m_MaterialsMaskTexture.Add(null);
                TextureIndex++;
            }
            else
            {
                AssetBundleRequest LoadTexture;
                AssetBundleRequest LoadMaskTexture;
                // Weapon textures are the same for both camps; other body parts load a camp
                // variant.
                if (m_CharacterEquient[TextureIndex].m_EquipmentBodyParts == CharacterEquipmentDate.Bodyparts.weapon)
                {
                    LoadTexture = www.assetBundle.LoadAsync(m_CharacterEquient[TextureIndex].equipConfig.texture, typeof(Texture));
                    LoadMaskTexture = www.assetBundle.LoadAsync(m_CharacterEquient[TextureIndex].equipConfig.texture + "_mask", typeof(Texture));
                }
                else
                {
                    // Keeps the text after the last underscore of the camp enum name. For PC_Red
                    // the index is 2 and the substring is Red, so the asset requested is the
                    // config texture plus _Red. With no underscore the index is -1 and the whole
                    // name is kept.
                    string CampString = string.Empty;
                    int _index = 0;
                    CampString = this.m_Camp.ToString();
                    _index = CampString.LastIndexOf("_");
                    CampString = CampString.Substring(_index + 1, CampString.Length - (_index + 1));
                    LoadTexture = www.assetBundle.LoadAsync(m_CharacterEquient[TextureIndex].equipConfig.texture + "_" + CampString, typeof(Texture));
                    LoadMaskTexture = www.assetBundle.LoadAsync(m_CharacterEquient[TextureIndex].equipConfig.texture + "_mask", typeof(Texture));
                }
                // Each successful slot adds exactly one entry to each list, keeping both aligned
                // with TextureIndex.
                m_MaterialsTextures.Add((Texture)LoadTexture.asset);
                m_MaterialsMaskTexture.Add((Texture)LoadMaskTexture.asset);
                TextureIndex++;
                www.assetBundle.Unload(false);
            }
        }
        CheckGenerateOk();
    }
    /// <summary>
    /// Each loader coroutine calls this once. The call that brings the count to m_GenerateNum (3)
    /// installs the gathered bones and combines the slot meshes into a new mesh. mergeSubMeshes
    /// false keeps slot i as submesh i, lined up with material i, and useMatrices false combines
    /// the meshes without transforms. It then applies materials and gems and clears m_Generating so
    /// StartGenerate can run again.
    /// </summary>
    private void CheckGenerateOk()
    {
        m_GenerateCount++;
        if (m_GenerateCount >= m_GenerateNum)
        {
            m_Skins.bones = m_bones.ToArray();
            m_Skins.sharedMesh = new Mesh();
            m_Skins.sharedMesh.CombineMeshes(m_CombineInstances, false, false);
            // Makes the renderer keep updating the skinned mesh while it is off screen.
            m_Skins.updateWhenOffscreen = true;
            ChangeMaterial();
            // Uses the weapon field assigned by ChangeWeaponGem.
            GemSet(weapon);
            if (isUI)
            {
                if(callback != null)
                    this.callback();
            }
            m_Generating = false;
        }
    }
    //Link
    private LinkEffect m_linkeffect_1;
    private LinkEffect m_linkeffect_2;
    /// <summary>
    /// For the TimerLord role only, attaches a LinkEffect to each of two dummy bones on the sniper
    /// model's weapon and links each to a third, central dummy. Each effect gets width 0.03 and its
    /// own copy of the link material. The bone paths are fixed strings searched from this object's
    /// transform.
    /// </summary>
    private void SpinerLinkEffect() 
    {

        if (m_Occupation == StaticData.RoleAct.TimerLord)
        {
            Transform LeftFireBullet = this.transform.FindChild("sniper/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Prop1/Bone07/Bone09/Dummy01");
            Transform RightFireBullet = this.transform.FindChild("sniper/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Prop1/Bone13/Bone16/Dummy02");
            Transform CenterPoint = this.transform.FindChild("sniper/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Prop1/Dummy03");
            m_linkeffect_1 = LeftFireBullet.gameObject.AddComponent<LinkEffect>();
            m_linkeffect_2 = RightFireBullet.gameObject.AddComponent<LinkEffect>();
            m_linkeffect_1.width = 0.03f;
            m_linkeffect_1.PointA = LeftFireBullet;
            m_linkeffect_1.PointB = CenterPoint;
            m_linkeffect_2.width = 0.03f;
            m_linkeffect_2.PointA = RightFireBullet;
            m_linkeffect_2.PointB = CenterPoint;
            m_linkeffect_1.MR.material = new Material(m_MaterialsLink);
            m_linkeffect_2.MR.material = new Material(m_MaterialsLink);
        }
    }
    #endregion

    #region 宝石展示
    /// <summary>
    /// Walks the three weapon gem slots. For a nonzero id it clears every socket of that slot and
    /// starts one gem download per socket; for a zero id it only clears. Example: gems {7, 5, 0}
    /// put gem 7 on the slot-0 sockets and gem 5 on the slot-1 sockets, and leave slot 2 empty.
    /// </summary>
    private void GemSet(CharacterEquipmentDate weapon)
    {
        for (int i = 0; i < 3; i++)
        {
            int Gemid = weapon.m_EquipmentGems[i];
            if (Gemid != 0)
            {
                LoadXmlConfig.GemDisplayConfig gem = LoadXmlConfig.GetGemDisplayAssetName(Gemid.ToString());
                Transform[] trans = GemSocket[i].ToArray();
                foreach (Transform t in trans)
                {
                    //有旧的宝石模型，就删除
                    if (t.childCount > 0)
                    {
                        for (int n = 0; n < t.childCount; n++)
                        {
                            Transform tt = t.GetChild(n);
                            GameObject.Destroy(tt.gameObject);
                        }
                    }
                    WWW www = BundleLoad.GetAssetBundle(m_SubPath + gem.gemprefab.ToLower() + "_prefab.assetbundle", ServerConfig.Instance.version);
                    StartCoroutine(OnGemSet(t, gem, www));
                }
            }
            else 
            {
                Transform[] trans = GemSocket[i].ToArray();
                foreach (Transform t in trans)
                {
                    //有旧的宝石模型，就删除
                    if (t.childCount > 0)
                    {
                        for (int n = 0; n < t.childCount; n++)
                        {
                            Transform tt = t.GetChild(n);
                            GameObject.Destroy(tt.gameObject);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Instantiates the gem prefab under its socket, zeroes its local position and rotation, names
    /// it gem and tints its MeshRenderer's material from GemColor. A failed download is only logged
    /// and leaves the socket empty.
    /// </summary>
    private IEnumerator OnGemSet(Transform t, LoadXmlConfig.GemDisplayConfig gemid, WWW www)
    {
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Download GemSet Err! The www.url is :" + www.url);
        }
        else
        {
            GameObject gemPrefab = (GameObject)Instantiate(www.assetBundle.mainAsset);
            gemPrefab.transform.parent = t;
            if (this.isUI)
            {
                gemPrefab.transform.localScale = new Vector3(1, 1, 1);
            }
            gemPrefab.transform.localPosition = Vector3.zero;
            gemPrefab.transform.localRotation = Quaternion.identity;
            gemPrefab.name = "gem";
            gemPrefab.GetComponent<MeshRenderer>().material.color = GemColor[gemid.gemcolor];
            www.assetBundle.Unload(false);
        }
    }
    #endregion

    #region 修改装备
    //更换装备
    public void ChangeEquient(AvatarEquipItem equip)
    {
        // Finds the equipment entry whose body part matches equip.equipPosition, updates its level
        // and config, and regenerates all slots. If a generation is already running, StartGenerate
        // returns false, and the updated entry is loaded only by a later generation.
        CharacterEquipmentDate cal = null;
        //遍历所需更改
        foreach (CharacterEquipmentDate temp in this.m_CharacterEquient)
        {
            // Reaching the weapon entry before the match reloads the saved gem sets for this role,
            // so gems are refreshed whenever the weapon entry comes no later than the changed slot
            // in the array.
            if (temp.m_EquipmentBodyParts == CharacterEquipmentDate.Bodyparts.weapon)
            {
                var mydata = UserDataHelper.GetPrivateUserData();
                if (mydata != null)
                    this.ChangeWeaponGem(mydata.GetGemSets((int)this.m_Occupation));
            }
            if ((int)temp.m_EquipmentBodyParts == (int)equip.equipPosition)
            {
                cal = temp;
                break;
            }
        }
        cal.m_EquipmentEffectLevel = (int)equip.level;
        cal.equipConfig = LoadXmlConfig.GetEquipmentConfig(equip.propId);
        StartGenerate();
    }
    CharacterEquipmentDate weapon;

    /// <summary>
    /// Points the weapon field at the first weapon entry. If gemid is given, it clears the three
    /// gem slots and packs the positive ids to the front in order, skipping zeros, negatives and
    /// anything past index 2. Example: {0, 7, 5} gives {7, 5, 0}, and {4} gives {4, 0, 0}. A null
    /// gemid still updates the weapon field but keeps the old gems.
    /// </summary>
    public void ChangeWeaponGem(int[] gemid)
    {
        //遍历所需更改
        foreach (CharacterEquipmentDate temp in this.m_CharacterEquient)
        {
            if (temp.m_EquipmentBodyParts == CharacterEquipmentDate.Bodyparts.weapon)
            {
                weapon = temp;
                break;
            }
        }
        if (gemid == null)
            return;
        for (int k = 0; k < 3; k++)
            weapon.m_EquipmentGems[k] = 0;
        for (int j = 0, n = 0; j < 3; j++)
        {
            if (j < gemid.Length && gemid[j] > 0)
            {
                weapon.m_EquipmentGems[n++] = gemid[j];
            }
        }
    }
    public void ChangeMaterial(CharacterEquipmentDate.Bodyparts part, Material mat)
    {
    }
    //更改材质
    public void ChangeMaterial()
    {
        // Rebuilds one material per equipment slot for the current state and assigns them to the
        // combined renderer. The rebuild runs only once generation has finished (count at least
        // 3); while generation is still running the list is not rebuilt, and the renderer gets the
        // list as it stands.
        switch (this.m_m_MaterialsState)
        {
            case StaticData.MaterialControlState.MS_Normal:
                if (m_GenerateCount >= m_GenerateNum)
                {
                    m_MeshMaterials.Clear();
                    for (var i = 0; i < m_CharacterEquient.Length; i++)
                    {
                        //根据等级返回不同的材质
                        switch (m_CharacterEquient[i].m_EquipmentEffectLevel)
                        {
                            case 0:
                                m_MeshMaterials.Add(new Material(m_MaterialsNormal));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                break;
                            case 1:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(114f / 255f, 114f / 255f, 114f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 2:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(255f / 255f, 252f / 255f, 23f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 3:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(255f / 255f, 124f / 255f, 0f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 4:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(207f / 255f, 0f / 255f, 0f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 5:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(23f / 255f, 63f / 255f, 0f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 6:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(32f / 255f, 220f / 255f, 0f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 7:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(0f / 255f, 124f / 255f, 153f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 8:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(0f / 255f, 222f / 255f, 255f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 9:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(0f / 255f, 21f / 255f, 169f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            case 10:
                                m_MeshMaterials.Add(new Material(m_MaterialsStar));
                                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3f, 3f));
                                m_MeshMaterials[i].SetColor("_EffectColor", new Color(37f / 255f, 0f / 255f, 213f / 255f));
                                m_MeshMaterials[i].SetFloat("_Speed", 1f);
                                m_MeshMaterials[i].SetFloat("_Level", 10f);
                                break;
                            default:
                                break;
                        }
                    }
                }
                m_Skins.materials = m_MeshMaterials.ToArray();
                //link
                if (null != m_linkeffect_1 && null != m_linkeffect_2)
                {
                    m_linkeffect_1.MR.material = new Material(m_MaterialsLink);
                    m_linkeffect_2.MR.material = new Material(m_MaterialsLink);
                }
                break;
            // Stealth: every slot gets a copy of the stealth material with its own texture and
            // _Alpha 0.3.
            case StaticData.MaterialControlState.MS_Stealth:
                if (m_GenerateCount >= m_GenerateNum)
                {
                    m_MeshMaterials.Clear();
                    for (var i = 0; i < m_CharacterEquient.Length; i++)
                    {
                        m_MeshMaterials.Add(new Material(m_MaterialsStealth));
                        m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                        m_MeshMaterials[i].SetFloat("_Alpha", 0.3f);
                    }
                }
                m_Skins.materials = m_MeshMaterials.ToArray();
                break;
            // Null state: every slot and both link effects get copies of the null material, with
            // no texture set.
            case StaticData.MaterialControlState.MS_Null:
                if (m_GenerateCount >= m_GenerateNum)
                {
                    m_MeshMaterials.Clear();
                    for (var i = 0; i < m_CharacterEquient.Length; i++)
                    {
                        m_MeshMaterials.Add(new Material(m_MaterialsNull));
                    }
                }
                m_Skins.materials = m_MeshMaterials.ToArray();
                if (null != m_linkeffect_1 && null != m_linkeffect_2)
                {
                    m_linkeffect_1.MR.material = new Material(m_MaterialsNull);
                    m_linkeffect_2.MR.material = new Material(m_MaterialsNull);
                }
                break;
            // Protected state: the texture is removed and two shield colors are chosen by camp, a
            // solid _Color and a half-transparent _ReflectColor. A camp other than red or blue
            // returns before anything is assigned. Exceptions from SetColor are caught and logged,
            // and the loop carries on.
            case StaticData.MaterialControlState.MS_Protected:
                //创建护盾的
                if (m_GenerateCount >= m_GenerateNum)
                {
                    m_MeshMaterials.Clear();
                    Color colorA;
                    Color colorB;
                    switch (m_Camp)
                    {
                        case PlayerCamp.playerCamp.PC_Blue:
                            colorA = new Color(0f / 255f, 73f / 255f, 255f / 255f, 1f);
                            colorB = new Color(111f / 255f, 124f / 255f, 255f / 255f, 0.5f);
                            break;
                        case PlayerCamp.playerCamp.PC_Red:
                            colorA = new Color(1f, 0f / 255f, 0f / 255f, 1f);
                            colorB = new Color(255f / 255f, 141f / 255f, 88f / 255f, 0.5f);
                            break;
                        default:
                            return;
                    }
                    for (var i = 0; i < m_CharacterEquient.Length; i++)
                    {
                        m_MeshMaterials.Add(new Material(m_MaterialsProtected));
                        m_MeshMaterials[i].mainTexture = null;
                        try
                        {
                            m_MeshMaterials[i].SetColor("_Color", colorA);
                            m_MeshMaterials[i].SetColor("_ReflectColor", colorB);
                        }
                        catch 
                        {
                            Debug.Log("catch");
                        }
                    }
                }
                m_Skins.materials = m_MeshMaterials.ToArray();
                break;
            default:
                break;
        }
    }
    #endregion

    #region 宝石显示
    private void LoadGemDisPlay(string GemId)
    {
        var www = BundleLoad.GetAssetBundle(m_SubPath + "gem_materials.assetbundles", ServerConfig.Instance.version);
        StartCoroutine(OnLoadGemDisPlay(www));
    }
    private IEnumerator OnLoadGemDisPlay(WWW www)
    {
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Download GemDisPlay Err! The www.url is :" + www.url);
        }
    }

    #endregion

    #region 动画
    /// <summary>
    /// Prefixes the clip name with the role's lowercased resource path, looks up the bundle that
    /// holds the prefixed name, and loads it. An unknown name is logged and nothing is loaded.
    /// Example: path Man and clip run_f give man_run_f.
    /// </summary>
    public void AddAnimation(string AnimationName)
    {
        AnimationName = HeroAttrHelper.GetHeroAttr((int)m_Occupation).resPath.ToLower() + "_" + AnimationName;
        string AnimationAssetName = LoadXmlConfig.GetAnimationAssetName(AnimationName);
        if (!String.IsNullOrEmpty(AnimationAssetName))
        {
            var www = BundleLoad.GetAssetBundle(m_SubPath + AnimationAssetName.ToLower() + "_animations.assetbundle", ServerConfig.Instance.version);
            StartCoroutine(OnLoadAnimation(AnimationName, www));
        }
        else
        {
            Debug.LogError("There is no animationAsset name is " + AnimationAssetName + ". AnimationName is " + AnimationName);
        }
    }
    /// <summary>
    /// Strips the text up to and including the first underscore to recover the clip name inside the
    /// bundle: for man_run_f the index is 3, the prefix is man_, and the result is run_f. Replace
    /// removes every occurrence of that prefix, not just the leading one. The clip is added to
    /// MeshRoot's Animation under its own name and then configured by InitAnimation.
    /// </summary>
    private IEnumerator OnLoadAnimation(string AnimationName, WWW www)
    {
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Download Animation Err! The www.url is :" + www.url);
        }
        else
        {
            int index = AnimationName.IndexOf("_");
            String Prefix = AnimationName.Substring(0, index + 1);
            AnimationName = AnimationName.Replace(Prefix, string.Empty);

            AssetBundleRequest animationsrequest = www.assetBundle.LoadAsync(AnimationName, typeof(AnimationClip));
            AnimationClip ani = (AnimationClip)animationsrequest.asset;
            if (ani)
            {
                lock (MeshRoot.animation)
                {
                    MeshRoot.animation.AddClip(ani, ani.name);
                    InitAnimation(ani.name);
                }
            }
            else
            {
                Debug.LogError("There is don't have AnimationClip which name is " + AnimationName + " in the assets name is " + www.url);
            }
            www.assetBundle.Unload(false);
        }
    }
    /// <summary>
    /// Configures a newly added clip by its name. Needs GameObjectQuote on this object and the
    /// CharacterAnimation that OnInitMeshOk adds to MeshRoot. Names not listed keep the default
    /// settings.
    /// </summary>
    private void InitAnimation(string animationname)
    {
        GameObjectQuote obj = this.GetComponent<GameObjectQuote>();
        CharacterAnimation temp = MeshRoot.GetComponent<CharacterAnimation>();
        switch (animationname)
        {
            #region 攻击动作
            case "attack":
            case "attack_idle":
            case "attack_ready":
            case "attack_realse":
            case "attack01":
            case "attack02":
            case "attack03":
            case "attack01_a":
            case "attack02_a":
            case "attack03_a":
            case "skill01":
            case "skill02":
            case "skill03":
            case "skill04":
            case "skill05":
            case "skill06":
            case "skill01_a":
            case "skill02_a":
            case "skill03_a":
            case "skill04_a":
            case "skill05_a":
            case "skill06_a":
            case "skill07_a":
            case "skill08_a":
            case "skill09_a":
            case "skill10_a":
            case "skill01_d":
            case "skill02_d":
            case "skill03_d":
                // Attack and skill clips play on layer 10, mixed from BoneMixingTransform, the
                // spine bone that OnInitMeshOk stores outside UI mode, so they drive that bone's
                // hierarchy over lower layers. A SkillStop event fires 0.1 s before the end, for
                // example at 1.1 s in a 1.2 s clip. The clip is also registered as name_lower, a
                // state that gets no layer or mixing transform here.
                AnimationClip clip_attack = MeshRoot.animation[animationname].clip;
                AnimationEvent key_attack = new AnimationEvent();
                MeshRoot.animation[animationname].layer = 10;
                MeshRoot.animation[animationname].AddMixingTransform(obj.BoneMixingTransform);
                key_attack.time = clip_attack.length - 0.1f;
                key_attack.functionName = "SkillStop";
                clip_attack.AddEvent(key_attack);
                MeshRoot.animation.AddClip(clip_attack, animationname + "_lower");
                break;
            #endregion
            #region 移动动作
            case "run_r":
            case "run_l":
            case "run_f":
            case "run_fl":
            case "run_fr":
                // Footstep events: LeftSound at a quarter and RightSound at three quarters of the
                // clip, each carrying the clip name; a 0.8 s clip fires them at 0.2 s and 0.6 s.
                // Playback speed is the CharacterAnimation run speed divided by its animation play
                // speed.
                clip_attack = MeshRoot.animation[animationname].clip;
                key_attack = new AnimationEvent();
                key_attack.stringParameter = animationname;
                key_attack.time = clip_attack.length / 4;
                key_attack.functionName = "LeftSound";
                clip_attack.AddEvent(key_attack);
                key_attack.time = 3 * clip_attack.length / 4;
                key_attack.functionName = "RightSound";
                clip_attack.AddEvent(key_attack);
                MeshRoot.animation[animationname].speed = temp.m_RunSpeed / temp.AnimationPlaySpeed;
                break;
            // Backward runs get the same footstep events, but their speed uses the back speed
            // instead.
            case "run_b":
            case "run_br":
            case "run_bl":
                clip_attack = MeshRoot.animation[animationname].clip;
                key_attack = new AnimationEvent();
                key_attack.stringParameter = animationname;
                key_attack.time = clip_attack.length / 4;
                key_attack.functionName = "LeftSound";
                clip_attack.AddEvent(key_attack);
                key_attack.time = 3 * clip_attack.length / 4;
                key_attack.functionName = "RightSound";
                clip_attack.AddEvent(key_attack);
                MeshRoot.animation[animationname].speed = temp.m_BackSpeed / temp.AnimationPlaySpeed;
                break;
            // ToGround fires after an eighth of the clip, for example 0.1 s into a 0.8 s jump.
            case "jump_l":
                clip_attack = MeshRoot.animation[animationname].clip;
                key_attack = new AnimationEvent();
                key_attack.stringParameter = "jump_l";
                key_attack.time = clip_attack.length / 8;
                key_attack.functionName = "ToGround";
                clip_attack.AddEvent(key_attack);
                break;
            #endregion
            #region 被打击动作
            // Hit reactions play on layer 5, below attacks at 10, mixed from the same spine bone
            // and at double speed.
            case "injured":
                MeshRoot.animation[animationname].layer = 5;
                MeshRoot.animation[animationname].AddMixingTransform(obj.BoneMixingTransform);
                MeshRoot.animation[animationname].speed = 2f;
                break;
            case "roll_f":
            case "roll_b":
            case "roll_l":
            case "roll_r":
                MeshRoot.animation[animationname].speed = 2f;
                break;
            #endregion
            #region PVE动作
            // PVE clips share the attack layer but get no mixing transform, so they animate the
            // whole body.
            case "PVE_injured":
            case "PVE_attack":
                MeshRoot.animation[animationname].layer = 10;
                break;
            case "jump":
                break;
            #endregion
            default:
                break;
        }
    }
    #endregion

    #region 一些测试
    /// <summary>
    /// Scans every transform under MeshRoot and returns the last one with the given name, or null
    /// if none matches.
    /// </summary>
    public Transform GetTransformByBoneName(string bonename)
    {
        Transform Tran = null;
        foreach (var t in MeshRoot.GetComponentsInChildren<Transform>())
        {
            if (t.name == bonename)
            {
                Tran = t;
            }
        }
        return Tran;
    }
    #endregion
    #region static method static field
    /// <summary>
    /// True from StartGenerate until CheckGenerateOk finishes a build; blocks overlapping
    /// generations.
    /// </summary>
    private bool m_Generating = false;
    private SkinnedMeshRenderer m_Skins;
    /// <summary>
    /// One combine entry per equipment slot; CheckMeshIsOk fills only the mesh of each entry.
    /// </summary>
    private CombineInstance[] m_CombineInstances;
    /// <summary>
    /// Counts loader reports in the current generation; StartGenerate resets it.
    /// </summary>
    private int m_GenerateCount;
    /// <summary>
    /// Bones of all slots concatenated in slot order, later assigned to the renderer as its bone
    /// array.
    /// </summary>
    private List<Transform> m_bones = new List<Transform>();
    private List<Material> m_MeshMaterials = new List<Material>();
    private List<Texture> m_MaterialsTextures = new List<Texture>();
    private List<Texture> m_MaterialsMaskTexture = new List<Texture>();
    #endregion
}
