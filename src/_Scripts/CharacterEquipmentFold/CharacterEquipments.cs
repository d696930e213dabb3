/*
 * Builds a character's visible body from a base skeleton prefab plus a list of equipment pieces,
 * then dresses it with materials, gems and animation setup. The coroutine overload of
 * InitCharacterEquientComponent filters the list and waits for the loader's data. StartGenerate
 * then creates the base if MeshRoot is empty, merges the equipment meshes into one
 * SkinnedMeshRenderer, binds bones by name, calls ChangeMaterial and starts GemSet.
 * characterEquips, the two texture lists and the combined submeshes are matched by index.
 * Equipment edits rerun this path on the existing MeshRoot, and animation clips are loaded and
 * configured separately afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

///<summary>
///单个角色的装备管理类面板
///</summary>
public class CharacterEquipments : MonoBehaviour 
{

    public enum Camp
    {
        red,
        blue
    }

    public delegate void OnRootIns(Transform root);
    /// <summary>
    /// Small event hub for the instantiated base: StartGenerate raises OnRootInsCallback with
    /// MeshRoot's transform in non-UI mode only, so handlers registered through RegRootins learn
    /// when the body exists.
    /// </summary>
    public class RootIns
    {
        public event OnRootIns OnRootinsOk;
        /// <summary>
        /// Handlers accumulate, and nothing here removes them; registering the same delegate twice
        /// makes it run twice per raise.
        /// </summary>
        public void RegRootins(OnRootIns onrootinsok)
        {
            OnRootinsOk += onrootinsok;
        }
        public void OnRootInsCallback(Transform root)
        {
            // Without this check, raising the event with no subscribers would throw a
            // NullReferenceException.
            if (OnRootinsOk != null)
            {
                OnRootinsOk(root);
            }
        }
    }

    const int m_GenerateNum = 3;

    /// <summary>
    /// Chooses between the UI preview path and the in-game path. UI mode parents the body directly
    /// under this object, fires the completion callback, resets gem scale and skips GameObjectQuote
    /// wiring and InitAnimations.
    /// </summary>
    public bool isUI = false;
    /// <summary>
    /// Read when textures are fetched in StartGenerate and when MS_Protected picks its colours, so
    /// a change made through SetShowCamp shows only after one of those runs again.
    /// </summary>
    public PlayerCamp.playerCamp m_Camp = PlayerCamp.playerCamp.PC_Red;

    /// <summary>
    /// Instance of the base skeleton prefab for m_Occupation. It is null until StartGenerate
    /// creates it, and while it is non-null StartGenerate reuses it instead of instantiating again.
    /// </summary>
    public GameObject MeshRoot;
    public string m_SubPath = "characters/"; //每个角色 骨干和装备分离后 装备的共同根目录
    public StaticData.RoleAct m_Occupation = StaticData.RoleAct.AnyOne;//角色管理
    /// <summary>
    /// Selects the branch in ChangeMaterial; stored by SetMaterialState and applied on every later
    /// StartGenerate as well.
    /// </summary>
    public StaticData.MaterialControlState materialsState = StaticData.MaterialControlState.MS_Normal;//角色材质球管理
   
    //UI/3DAvatar 装备管理
    //<AvatarEquipItem(ident,position,spath)>

    public GameValueDefine.ROLE_EQUIP[] avatarPosFilter = { GameValueDefine.ROLE_EQUIP.EQUIP_BODY }; //相应部位的avator 显示与否

    /// <summary>
    /// Current equipment list. ChangeMaterial reads each entry's level by the same index it uses
    /// for m_MaterialsTextures and for the material array, so entry i belongs to submesh i.
    /// </summary>
    public List<AvatarEquipItem> characterEquips = new List<AvatarEquipItem>();
    /// <summary>
    /// Replaced by the loader's result on every StartGenerate; a null result leaves the previously
    /// combined mesh on the renderer.
    /// </summary>
    List<CombineInstance> m_CombineInstances = new List<CombineInstance>();
    /// <summary>
    /// Bones in the order of the loader's bone list, assigned to m_Skins.bones; the combined mesh's
    /// bone weights index into this array, so its order must match what the loader's meshes expect.
    /// </summary>
    private List<Transform> m_bones = new List<Transform>();
    private List<Material> m_MeshMaterials = new List<Material>();
    /// <summary>
    /// Main textures per equipment index, fetched with the current camp; ChangeMaterial reads entry
    /// i for piece i.
    /// </summary>
    private List<Texture> m_MaterialsTextures = new List<Texture>();
    /// <summary>
    /// Mask textures with the same indexing, used only by the star materials for levels 1 to 10.
    /// </summary>
    private List<Texture> m_MaterialsMaskTexture = new List<Texture>();

    public static Dictionary<string, AssetBundle> m_AssetList = new Dictionary<string, AssetBundle>();

    //<Gems>
    public static Dictionary<string, Color> GemColor = new Dictionary<string, Color>(){
        {"red",new Color(255,0,84)},
        {"blue",new Color(42,0,255)},
        {"green",new Color(5,229,0)},
        {"yellow",new Color(255,186,0)},
        {"orange",new Color(255,108,0)},
        {"purple",new Color(159,0,251)}
    };
    /// <summary>
    /// Three socket groups, filled in StartGenerate from descendants named GemSocket_01, _02 and
    /// _03 respectively. GemSet gives every socket in group i the gem from slot i of the user's gem
    /// set, and several transforms with one name all land in the same group.
    /// </summary>
    List<Transform>[] GemSocket = {new List<Transform>(),new List<Transform>(),new List<Transform>()};

    /// <summary>
    /// Completion action from the public InitCharacterEquientComponent; it is invoked only in UI
    /// mode, either after materials are applied or when the base prefab is missing.
    /// </summary>
    private System.Action callback;
    public RootIns rootcallback = new RootIns();
    private bool m_Generating = false;

    /// <summary>
    /// The state is always stored, but materials are rebuilt now only when the loader's normal and
    /// protected materials exist and a renderer has been obtained. Otherwise the stored state takes
    /// effect on the next StartGenerate, which calls ChangeMaterial.
    /// </summary>
    public void SetMaterialState( StaticData.MaterialControlState state )
    {
        materialsState = state;

        //在有装备合并并且材质初始化完成后重新读取材质。
        if (null == CharacterEquipLoader.materialsNormal || null == CharacterEquipLoader.materialsProtected)
        {
            return;
        }

        // m_Skins stays null until the first StartGenerate; this comparison uses Unity's
        // overloaded equality, so a destroyed renderer also counts as null.
        if (null == m_Skins)
        {
            return;
        }

        ChangeMaterial();

    }

    /// <summary>
    /// Only stores the camp; nothing is rebuilt until StartGenerate or ChangeMaterial reads m_Camp
    /// again.
    /// </summary>
    public void SetShowCamp( PlayerCamp.playerCamp camp )
    {
        m_Camp = camp;
    }

    
    /// <summary>
    /// Entry point that forces a fresh base: destroying MeshRoot makes StartGenerate instantiate
    /// the prefab again. The callback is kept for UI mode and the work runs in the coroutine
    /// overload below.
    /// </summary>
    public void InitCharacterEquientComponent(StaticData.RoleAct role,List<AvatarEquipItem> equips,System.Action callback , bool filter = true , float size = -1 )
    {
        if (MeshRoot)
        {
            // Destroy is deferred to the end of the frame; once it has run, MeshRoot compares
            // equal to null in StartGenerate.
            Destroy(MeshRoot);
        }
        
        this.callback = callback;
        
        StartCoroutine( InitCharacterEquientComponent(role, equips, filter , size) );
    }

    /// <summary>
    /// Returns the first entry whose position is EQUIP_WEAPON_MAIN, or null when the list is null
    /// or no entry has that position.
    /// </summary>
    public AvatarEquipItem GetWeaponItem()
    {
        if (null != characterEquips)
        {
            foreach (AvatarEquipItem tmpItem in characterEquips)
            {
                if (tmpItem.equipPosition == GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN)
                {
                    return tmpItem;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Stores the role first because StartGenerate and the loaders read m_Occupation, filters the
    /// list, and runs StartGenerate only after CharacterEquipLoader.InitEquipDatas finishes, since
    /// StartGenerate reads the loaded base, meshes, bones and textures. ChangeEquient and UnEquient
    /// call this overload directly, so their rebuilds keep the existing MeshRoot.
    /// </summary>
    public IEnumerator InitCharacterEquientComponent(StaticData.RoleAct role,List<AvatarEquipItem> equips, bool filter = true , float size = -1 )
    {

        m_Occupation = role;

        //装备管理
        if (null != avatarPosFilter && avatarPosFilter.Length > 0)
        {
            equips = AvatorItemHelper.GetEquipEffectAvatarsWithPosFilter(role, equips, avatarPosFilter);
        }
        else
        {
            equips = AvatorItemHelper.GetEquipEffectAvatarsOrDefault(role, equips);
        }

        // The loader's coroutine runs to completion before characterEquips is replaced, so code
        // reading characterEquips in the meantime still sees the previous list.
        yield return StartCoroutine( CharacterEquipLoader.InitEquipDatas(role, equips) );
        
        // The filtered list, not the caller's, becomes characterEquips, so later index lookups
        // follow the filtered order.
        this.characterEquips = equips;
        StartGenerate(size);
  
    }


    void LoadEquipment()
    {
    }

    /// <summary>
    /// Builds or rebuilds the body synchronously and returns true on success. It ends by applying
    /// materials, starting GemSet and, for a positive size, scaling this object uniformly: size 1.5
    /// gives a local scale of (1.5, 1.5, 1.5), while the default -1 leaves the scale alone.
    /// </summary>
    public bool StartGenerate( float size )
    {
        if( null == MeshRoot )
        {
            GameObject characterbase = CharacterEquipLoader.GetCharacterBase(m_Occupation);

            // With no base prefab, UI callers still receive their callback, the error is logged
            // and nothing else is built.
            if (!characterbase)
            {
                if (isUI && null != callback)
                {
                    callback();
                }

                Debug.LogError("there is no characterBase! check it." + m_Occupation );

                return false;
            }

            MeshRoot = GameObject.Instantiate(characterbase) as GameObject;
            MeshRoot.name = m_Occupation.ToString();

            // The base goes under a child named PlayerMesh when one exists; otherwise it stays at
            // the scene root, where the local position and rotation below act as world values.
            Transform PlayerMesh = transform.FindChild("PlayerMesh");

            if (PlayerMesh != null)
            {
                MeshRoot.transform.parent = PlayerMesh;
            }
  
            MeshRoot.transform.localPosition = Vector3.zero;
            MeshRoot.transform.localRotation = Quaternion.identity;
            MeshRoot.layer = gameObject.layer;


        
            // UI mode overrides the parenting above and attaches the body directly to this object
            // with identity local transform and unit scale.
            if (isUI)
            {
                MeshRoot.transform.parent = transform;
                MeshRoot.transform.localPosition = Vector3.zero;
                MeshRoot.transform.localRotation = Quaternion.identity;
                MeshRoot.transform.localScale = Vector3.one;
            }
            else
            {
                // Only the in-game path notifies rootcallback subscribers.
                rootcallback.OnRootInsCallback(MeshRoot.transform);
            }

            //name socket here.
            foreach (List<Transform> gemsockets in GemSocket)
            {
                gemsockets.Clear();
            }
            Transform[] MeshRootTransforms = MeshRoot.GetComponentsInChildren<Transform>();
            foreach(Transform T in MeshRootTransforms){
                switch(T.name){
                    case "GemSocket_01":GemSocket[0].Add(T);break;
                    case "GemSocket_02":GemSocket[1].Add(T);break;
                    case "GemSocket_03":GemSocket[2].Add(T);break;
                    default :break;
                }
            }

            // Requires a GameObjectQuote on this object, since the lookup result is used without a
            // check. The first descendant named Bip01 Spine1 becomes the mixing root that
            // InitAnimation passes to AddMixingTransform for upper-body clips.
            if (!isUI)
            {
                GameObjectQuote goq = GetComponent<GameObjectQuote>();
                goq.CharacterMesh = MeshRoot;
                foreach (Transform bonetransform in MeshRoot.GetComponentsInChildren<Transform>())
                {
                    if (bonetransform.name == "Bip01 Spine1")
                    {
                        goq.BoneMixingTransform = bonetransform;
                        break;   
                    }
                }
                
            }
            

            // Added once per instantiated base, because this sits inside the branch that creates
            // MeshRoot.
            MeshRoot.AddComponent<CharacterAnimation>();

        }


        // The negation uses Unity's bool conversion, so a renderer destroyed together with an old
        // MeshRoot is replaced by one found on, or added to, the new root.
        if (!m_Skins && null != MeshRoot)
        {
            m_Skins = MeshRoot.GetComponent<SkinnedMeshRenderer>();

            if (!m_Skins)
            {
                m_Skins = MeshRoot.AddComponent<SkinnedMeshRenderer>();
            }
        }


        //合并换装
        m_CombineInstances = CharacterEquipLoader.GetCharacterCombineIns(m_Occupation, characterEquips);

        // mergeSubMeshes false keeps one submesh per combine instance, which lets material i from
        // ChangeMaterial render piece i; useMatrices false combines the vertices as stored,
        // ignoring the instances' transforms. updateWhenOffscreen makes the renderer recompute its
        // bounds every frame, even while not visible.
        if (null != m_CombineInstances)
        {
            m_Skins.sharedMesh = new Mesh();
            m_Skins.sharedMesh.CombineMeshes(m_CombineInstances.ToArray(), false, false);
            m_Skins.updateWhenOffscreen = true;
        }

        //根据资源配置文件设置骨架
        List<string> bonelist = CharacterEquipLoader.GetCharacterBones(m_Occupation, characterEquips);

        // For each requested name the first descendant with that name is taken; a name with no
        // match is skipped, so m_bones then holds fewer entries than bonelist. When the loader
        // returns null, the previous m_bones is kept.
        if (null != bonelist)
        {
            Transform[] tls = MeshRoot.GetComponentsInChildren<Transform>();

            m_bones.Clear();
            foreach (string bonename in bonelist)
            {
                foreach (Transform transform in tls)
                {
                    if (transform.name != bonename)
                    {
                        continue;
                    }

                    m_bones.Add(transform);
                    break;
                }
            }
        }

        //调整换装内容控制材质。
        //准备所有角色的材质
        m_MaterialsTextures = CharacterEquipLoader.GetCharacterTextures(m_Occupation, m_Camp, characterEquips);
        // Both texture lists are fetched with m_Camp, which is why a camp change shows only after
        // another StartGenerate.
        m_MaterialsMaskTexture = CharacterEquipLoader.GetCharacterMaskTextures(m_Occupation, m_Camp, characterEquips);
        //放置骨架

        m_Skins.bones = m_bones.ToArray();

        //执行角色材质的设定

        ChangeMaterial();
        //执行外部函数指针
        if (isUI && null != callback )
        {
            // The UI callback runs after materials are set but before GemSet is started, so gems
            // may still be loading when it fires.
            callback();
        }

        // Requires a legacy Animation component on the base prefab; AlwaysAnimate keeps it
        // animating while off screen.
        MeshRoot.animation.cullingType = AnimationCullingType.AlwaysAnimate;

        // GemSet runs as a coroutine because it may wait on gem loading, so StartGenerate returns
        // before the gems are in place.
        StartCoroutine(GemSet());

        if (size > 0)
        {
            transform.localScale = new Vector3(size, size, size);
        }

        return true;
    }

    /// <summary>
    /// For the TimerLord role only, adds two LinkEffect components, each spanning from its own
    /// point to Dummy03, with width 0.03. All three paths must exist under this transform, since
    /// the FindChild results are used without checks. Once both fields are set, ChangeMaterial
    /// keeps their materials in step with the body.
    /// </summary>
    void SpinerLinkEffect()
    {
        if (m_Occupation == StaticData.RoleAct.TimerLord)
        {
            Transform PointA = transform.FindChild("PlayerMesh/ShooterQueen/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Prop1/Bone07/Bone09/Dummy01");
            Transform PointB = transform.FindChild("PlayerMesh/ShooterQueen/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Prop1/Bone13/Bone16/Dummy02");
            Transform PointC = transform.FindChild("PlayerMesh/ShooterQueen/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Prop1/Dummy03");

            m_linkeffect_1 = PointA.gameObject.AddComponent<LinkEffect>();
            m_linkeffect_2 = PointB.gameObject.AddComponent<LinkEffect>();

            m_linkeffect_1.width = 0.03f;
            m_linkeffect_1.PointA = PointA;
            m_linkeffect_1.PointB = PointC;

            m_linkeffect_2.width = 0.03f;
            m_linkeffect_2.PointA = PointB;
            m_linkeffect_2.PointB = PointC;

            m_linkeffect_1.MR.material = new Material(CharacterEquipLoader.materialsLink);
            m_linkeffect_2.MR.material = new Material(CharacterEquipLoader.materialsLink);
        }
    
    }


    /// <summary>
    /// Reads the user's saved gem ids for the current role: slot i of that array feeds
    /// GemSocket[i], and a missing user record, a short array or a zero id leave the group empty.
    /// Example: gems {7, 0} puts gem 7 in every GemSocket_01 socket, clears group 1, and leaves
    /// group 2 empty because index 2 is past the array.
    /// </summary>
    IEnumerator GemSet()
    {
        //get gemset data;
        LobbyUserInfo userInfo =UserDataHelper.GetPrivateUserData();
        int[] gems = null;

        if (userInfo != null)
        {
            gems = userInfo.GetGemSets((int)m_Occupation);
        }

        
        //留给以后方便允许根据不同角色 预存宝石设置。
        for (int i = 0; i < GemSocket.Length; ++i)
        {
            
            //获取当前预加载的设定的宝石id;
            int currgem = 0;
            if (gems != null && i < gems.Length)
            {
                currgem = gems[i];
            }

            Transform[] gemsockets = GemSocket[i].ToArray();
            foreach(Transform socket in gemsockets){

                // Destroy is deferred to the end of the frame, so childCount and GetChild stay
                // stable while this loop walks forward over every old child.
                if (socket.childCount > 0)
                {                
                    //清空socket下的子物体。
                    for (int j = 0; j < socket.childCount; ++j)
                    {
                        Transform t = socket.GetChild(j);
                        Destroy(t.gameObject);
                    }
                }

                // Loading is awaited once per socket, so a group with several sockets waits on
                // InitGemData for each of them before instantiating the gem prefab.
                if (0 != currgem)
                {
                    //load
                    yield return CharacterEquipLoader.InitGemData(currgem);

                    GameObject gem = CharacterEquipLoader.GetGemObject(currgem);
                    if (null != gem)
                    {
                        gem = GameObject.Instantiate(gem) as GameObject;
                        gem.transform.parent = socket;
                        // Only UI mode resets the local scale; setting the parent keeps the gem's
                        // world scale, so in game its local scale is whatever that adjustment
                        // produces.
                        if (isUI)
                        {
                            gem.transform.localScale = new Vector3(1, 1, 1);
                        }
                        gem.transform.localPosition = Vector3.zero;
                        gem.transform.localRotation = Quaternion.identity;
                    }
                }            
               
            }
     
        }
   }
    

    /// <summary>
    /// Clears the first slot whose position matches, leaving a null entry in characterEquips rather
    /// than removing it, then rebuilds through the coroutine overload on the existing MeshRoot. If
    /// no slot matches, the list is unchanged and the rebuild still runs.
    /// </summary>
    public void UnEquient(AvatarEquipItem equip)
    {
        for (int i = 0; i < characterEquips.Count; ++i)
        {
            if (characterEquips[i].equipPosition.Equals(equip.equipPosition))
            {
                characterEquips[i] = null;
                break;
            }
        }

        if (m_Occupation != StaticData.RoleAct.AnyOne || m_Occupation != 0)
        {
            StartCoroutine(InitCharacterEquientComponent(m_Occupation, characterEquips));
        }
    }

    /// <summary>
    /// Puts the new item into the first slot with the same position, so slot order and its index
    /// mapping to submeshes stay as they were. An item whose position is not already in the list is
    /// ignored, yet the rebuild below still runs with the old list.
    /// </summary>
    public void ChangeEquient( AvatarEquipItem equip )
    {
        for(int i=0;i<characterEquips.Count;++i)
        {
            if( characterEquips[i].equipPosition.Equals(equip.equipPosition) )
            {
                characterEquips[i] = equip;
                break;
            }
        }

       if (m_Occupation != StaticData.RoleAct.AnyOne || m_Occupation != 0)
        {
            StartCoroutine(InitCharacterEquientComponent(m_Occupation, characterEquips));
        }
    }

    /// <summary>
    /// Renderer on MeshRoot's root that holds the combined mesh, the bones and one material per
    /// piece; shared by StartGenerate, ChangeMaterial and SetMaterialState.
    /// </summary>
    private SkinnedMeshRenderer m_Skins = null;
    /// <summary>
    /// Set only by SpinerLinkEffect; ChangeMaterial touches them only when both are non-null.
    /// </summary>
    LinkEffect m_linkeffect_1 = null;
    LinkEffect m_linkeffect_2 = null;
    private int m_GenerateCount;
    /// <summary>
    /// Cached lazily by InitAnimation to read BoneMixingTransform.
    /// </summary>
    private GameObjectQuote goq;

    /// <summary>
    /// Rebuilds m_MeshMaterials from scratch for the current state, one new Material instance per
    /// characterEquips entry, and assigns the array to m_Skins so that material i renders submesh
    /// i. A state with no case here leaves the renderer untouched.
    /// </summary>
    public void ChangeMaterial()
    {

        switch (materialsState)
        {
            case StaticData.MaterialControlState.MS_NormalSelf:
            m_MeshMaterials.Clear();
            // In both normal states, level 0 uses the plain material of that state; levels 1 to 10
            // use the star material with a mask, 3 by 3 effect tiling, speed 1, level 10 and a
            // per-level effect colour written as byte values over 255.
            for (int i = 0; i < characterEquips.Count; ++i)
            {
                    // Writing m_MeshMaterials[i] right after Add relies on every earlier iteration
                    // having added exactly one material, so each level must be within 0 to 10.
                    // m_MaterialsTextures and m_MaterialsMaskTexture must hold at least as many
                    // entries as characterEquips.
                    switch(characterEquips[i].level){
                
                            case 0 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsNormalSelf));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    break;
                            case 1 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    // Level 1: 114/255 is about 0.447 on all three channels, a mid
                                    // grey.
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(114.0f/255.0f,114.0f/255.0f,114.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 2 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    // Level 2: (255, 252, 23)/255 is about (1.0, 0.988, 0.090), a
                                    // yellow.
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(255.0f/255.0f,252.0f/255.0f,23.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 3 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(255.0f/255.0f,124.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 4 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(207.0f/255.0f,0.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 5 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(23.0f/255.0f,63.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 6 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(32.0f/255.0f,220.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 7 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(0.0f/255.0f,124.0f/255.0f,153.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 8 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(0.0f/255.0f,222.0f/255.0f,255.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 9 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(0.0f/255.0f,21.0f/255.0f,169.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 10 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(37.0f/255.0f,0.0f/255.0f,213.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            default : break;
                    }
            }

            m_Skins.materials = m_MeshMaterials.ToArray();

            // Link effects get fresh link materials, which also restores them after MS_Null has
            // replaced theirs.
            if (null != m_linkeffect_1 && null != m_linkeffect_2)
            {
                m_linkeffect_1.MR.material = new Material(CharacterEquipLoader.materialsLink);
                m_linkeffect_2.MR.material = new Material(CharacterEquipLoader.materialsLink);
            }
            break;
            case StaticData.MaterialControlState.MS_Normal:
            m_MeshMaterials.Clear();
            for( int i=0;i<characterEquips.Count;++i )
            {
                    switch(characterEquips[i].level){
                
                            // Differs from MS_NormalSelf only at level 0, which uses
                            // materialsNormal instead of materialsNormalSelf; levels 1 to 10 set
                            // the same values.
                            case 0 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsNormal));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    break;
                            case 1 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(114.0f/255.0f,114.0f/255.0f,114.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 2 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(255.0f/255.0f,252.0f/255.0f,23.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 3 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(255.0f/255.0f,124.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 4 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(207.0f/255.0f,0.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 5 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(23.0f/255.0f,63.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 6 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(32.0f/255.0f,220.0f/255.0f,0.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 7 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(0.0f/255.0f,124.0f/255.0f,153.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 8 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(0.0f/255.0f,222.0f/255.0f,255.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 9 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(0.0f/255.0f,21.0f/255.0f,169.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;
                            case 10 : m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStar));
                                    m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                                    m_MeshMaterials[i].SetTexture("_Mask", m_MaterialsMaskTexture[i]);
                                    m_MeshMaterials[i].SetTextureScale("_Effect", new Vector2(3, 3));
                                    m_MeshMaterials[i].SetColor("_EffectColor", new Color(37.0f/255.0f,0.0f/255.0f,213.0f/255.0f));
                                    m_MeshMaterials[i].SetFloat("_Speed", 1.0f);
                                    m_MeshMaterials[i].SetFloat("_Level", 10.0f);
                                    break;   
                                                                                                                                                                                                                                                                                                                                                             
                            default : break;
                    }
            }
            m_Skins.materials = m_MeshMaterials.ToArray();

            if (null != m_linkeffect_1 && null != m_linkeffect_2)
            {
                m_linkeffect_1.MR.material = new Material(CharacterEquipLoader.materialsLink);
                m_linkeffect_2.MR.material = new Material(CharacterEquipLoader.materialsLink);
            }
            break;
            // Every piece gets the stealth material with its own texture and _Alpha 0.3 regardless
            // of level; link effect materials are left as they were.
            case StaticData.MaterialControlState.MS_Stealth:
            m_MeshMaterials.Clear();
            for (int i = 0; i < characterEquips.Count; ++i)
            {
                m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsStealth));
                m_MeshMaterials[i].mainTexture = m_MaterialsTextures[i];
                m_MeshMaterials[i].SetFloat("_Alpha", 0.3f);
            }
            m_Skins.materials = m_MeshMaterials.ToArray();
            break;

            // Every piece, and both link effects when present, get the null material with no
            // texture assigned.
            case StaticData.MaterialControlState.MS_Null:
            m_MeshMaterials.Clear();
            for (int i = 0; i < characterEquips.Count; ++i)
                m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsNull));
            m_Skins.materials = m_MeshMaterials.ToArray();


            if (null != m_linkeffect_1 && null != m_linkeffect_2)
            {
                m_linkeffect_1.MR.material = new Material(CharacterEquipLoader.materialsNull);
                m_linkeffect_2.MR.material = new Material(CharacterEquipLoader.materialsNull);
            }
            break;

            // Colours come from the camp. Any camp other than blue or red returns after
            // m_MeshMaterials was cleared but before m_Skins is touched, so the renderer keeps its
            // previous materials.
            case StaticData.MaterialControlState.MS_Protected:
            m_MeshMaterials.Clear();

            Color color;
            Color colorOnHit;
             switch( m_Camp )
             {
                case PlayerCamp.playerCamp.PC_Blue:
                    color = new Color(0.0f, 0.2862745f, 1.0f, 1.0f);
                    // The reflect colour is (111, 124, 255)/255 at half alpha for blue; red below
                    // uses (255, 141, 88)/255, also at half alpha.
                    colorOnHit = new Color(111.0f/255.0f,124.0f/255.0f,255.0f/255.0f,0.5f);
                    break;
                case PlayerCamp.playerCamp.PC_Red:
                    color = new Color(1.0f,0,0,1.0f);
                    colorOnHit = new Color(255.0f/255.0f, 141.0f/255.0f, 88.0f/255.0f,0.5f);
                    break;
                default :
                    return;
             }
            for (int i = 0; i < characterEquips.Count; ++i)
             {
                        m_MeshMaterials.Add(new Material(CharacterEquipLoader.materialsProtected));
                        m_MeshMaterials[i].mainTexture = null;

                     // A SetColor failure is logged and the loop continues, leaving that material
                     // with the template's values.
                     try
                     {
                         m_MeshMaterials[i].SetColor("_Color", color);
                         m_MeshMaterials[i].SetColor("_ReflectColor", colorOnHit);
                     }
                     catch
                     {
                         Debug.Log("catch");
                     }
             }
             if (null != m_Skins)
             {
                 m_Skins.materials = m_MeshMaterials.ToArray();
             }
           break;
        }
    }

    /// <summary>
    /// Any exception, for example when MeshRoot or its Animation is missing, is swallowed, so a
    /// failed play leaves no trace.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        try
        {
            MeshRoot.animation.Play(animationName);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Loads the clips one after another in a single coroutine; unlike AddAnimation it does not
    /// check for MeshRoot first.
    /// </summary>
    public void AddAnimations( List<string> animationNames )
    {
        StartCoroutine(LoadAnimatinos(animationNames));
    }

    IEnumerator LoadAnimatinos(List<string> animationNames)
    {
        foreach (string animation in animationNames)
        {
            yield return StartCoroutine(LoadAnimation(animation));
        }
    }

    /// <summary>
    /// Does nothing until StartGenerate has created MeshRoot with an Animation component.
    /// </summary>
    public void AddAnimation(string AnimationName)
    {
        if (MeshRoot && MeshRoot.animation)
        {
            StartCoroutine(LoadAnimation(AnimationName));
        }
    }

    /// <summary>
    /// Waits for the loader, then registers the clip under the clip's own name rather than the
    /// requested one and configures it by that name; a missing clip is only logged.
    /// </summary>
    IEnumerator LoadAnimation(string AnimationName )
    {
        yield return StartCoroutine( CharacterEquipLoader.InitAnimationData(m_Occupation, AnimationName) );

        AnimationClip ani = CharacterEquipLoader.GetAnimationClip(m_Occupation, AnimationName);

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
            Debug.LogError("There is don't have AnimationClip which name is " + AnimationName + ":role is " + m_Occupation);
        }
    }

    /// <summary>
    /// Configures one registered animation state by name; names with no case below are left
    /// unchanged. MeshRoot must already have a state with this name, and the upper-body cases need
    /// goq.BoneMixingTransform, which StartGenerate sets only in non-UI mode.
    /// </summary>
    void InitAnimation(string animationname)
    {
       if(!goq){
         goq = GetComponent<GameObjectQuote>();
       }
     
        AnimationClip acp = MeshRoot.animation[animationname].clip;
        AnimationEvent ae = new AnimationEvent();

        switch (animationname)
        {
            // Attack and skill states go to layer 10, above the default layer 0, and mix only
            // Bip01 Spine1 and the bones below it in the hierarchy, so they drive the upper body
            // while lower layers keep control of the remaining bones.
            case "attack":
            case "attack_realse":
            case "attack01":
            case "attack02":
            case "attack03":
            case "skill01":
            case "skill02":
            case "skill03":
            case "skill04":
            case "skill05":
            case "skill06":
                {
                    MeshRoot.animation[animationname].layer = 10;
                    MeshRoot.animation[animationname].AddMixingTransform(goq.BoneMixingTransform);

                    // For clips that play once, a SkillStop event goes 0.1 s before the end,
                    // clamped to 0: a 0.8 s clip fires at 0.7 s, a 0.05 s clip at 0. Unity calls a
                    // method of that name on components of MeshRoot's GameObject.
                    if (MeshRoot.animation[animationname].wrapMode == WrapMode.Once)
                    {
                        ae.time = (acp.length - 0.1f) > 0 ? (acp.length - 0.1f) : 0;
                        ae.functionName = "SkillStop";
                        acp.AddEvent(ae);
                    }

                    // Registers the same clip a second time as name_lower, a separate state
                    // without this layer or mixing transform, so it can drive the whole body.
                    MeshRoot.animation.AddClip(acp, animationname + "_lower");
                }
                break;
            case "attack_idle":
            case "attack_ready":
                {
                    MeshRoot.animation[animationname].layer = 10;
                    MeshRoot.animation[animationname].AddMixingTransform(goq.BoneMixingTransform);
                }
                break;
            // Footstep events: LeftSound at a quarter and RightSound at three quarters of the
            // clip, each carrying the clip name; a 0.8 s clip fires at 0.2 s and 0.6 s.
            case "run_r":
            case "run_l":
            case "run_f":
            case "run_fl":
            case "run_fr":

                ae.stringParameter = animationname;
                ae.time = acp.length / 4;
                ae.functionName = "LeftSound";
                acp.AddEvent(ae);

                ae.time = acp.length * 3 / 4;
                ae.functionName = "RightSound";
                acp.AddEvent(ae);

                break;
            // Backward runs get the same footstep timing as the forward and side runs above.
            case "run_b":
            case "run_br":
            case "run_bl":
                ae.stringParameter = animationname;
                ae.time = acp.length / 4;
                ae.functionName = "LeftSound";
                acp.AddEvent(ae);

                ae.time = acp.length * 3 / 4;
                ae.functionName = "RightSound";
                acp.AddEvent(ae);

                break;

            // ToGround fires at one eighth of the clip, which is 0.1 s for a 0.8 s clip.
            case "jump_l":
                ae.stringParameter = "jump_l";
                ae.time = acp.length / 8;
                ae.functionName = "ToGround";
                
                acp.AddEvent(ae);
                break;

            // Layered on the upper body as for attacks, at double speed, so a 0.6 s clip finishes
            // in 0.3 s.
            case "injured":

                MeshRoot.animation[animationname].layer = 10;
                MeshRoot.animation[animationname].AddMixingTransform(goq.BoneMixingTransform);
                MeshRoot.animation[animationname].speed = 2.0f;
                break;

            // Rolls play at double speed on the base layer, with no mixing transform.
            case "roll_f":
            case "roll_b":
            case "roll_l":
            case "roll_r":
             MeshRoot.animation[animationname].speed = 2.0f;
                break;

            // Layer 10 without a mixing transform, so these states override every bone they
            // animate.
            case "PVE_injured":
            case "PVE_attack":
                MeshRoot.animation[animationname].layer = 10;
                break;
            case "jump":
                break;
        }
    }

    /// <summary>
    /// In-game only: configures every listed state that MeshRoot's Animation already has and skips
    /// absent ones. Names with no case in InitAnimation, such as the _a and _d variants, pass
    /// through unchanged. The only yield comes after PVE_attack, so without that state the
    /// coroutine finishes within its first step.
    /// </summary>
    public IEnumerator InitAnimations()
    {
        if (!isUI)
        {
            if (MeshRoot.animation["attack"])
            {
                InitAnimation("attack");
            }
            if (MeshRoot.animation["attack_idle"])
            {
                InitAnimation("attack_idle");
            }
            if (MeshRoot.animation["attack_ready"])
            {
                InitAnimation("attack_ready");
            }
            if (MeshRoot.animation["attack_realse"])
            {
                InitAnimation("attack_realse");
            }

            if (MeshRoot.animation["attack01"])
            {
                InitAnimation("attack01");
            }
            if (MeshRoot.animation["attack02"])
            {
                InitAnimation("attack02");
            }
            if (MeshRoot.animation["attack03"])
            {
                InitAnimation("attack03");
            }
            if (MeshRoot.animation["attack01_a"])
            {
                InitAnimation("attack01_a");
            }
            if (MeshRoot.animation["attack02_a"])
            {
                InitAnimation("attack02_a");
            }
            if (MeshRoot.animation["attack03_a"])
            {
                InitAnimation("attack03_a");
            }


            if (MeshRoot.animation["skill01"])
            {
                InitAnimation("skill01");
            }
            if (MeshRoot.animation["skill02"])
            {
                InitAnimation("skill02");
            }
            if (MeshRoot.animation["skill03"])
            {
                InitAnimation("skill03");
            }
            if (MeshRoot.animation["skill04"])
            {
                InitAnimation("skill04");
            }
            if (MeshRoot.animation["skill05"])
            {
                InitAnimation("skill05");
            }
            if (MeshRoot.animation["skill06"])
            {
                InitAnimation("skill06");
            }

            if (MeshRoot.animation["skill01_a"])
            {
                InitAnimation("skill01_a");
            }
            if (MeshRoot.animation["skill02_a"])
            {
                InitAnimation("skill02_a");
            }
            if (MeshRoot.animation["skill03_a"])
            {
                InitAnimation("skill03_a");
            }
            if (MeshRoot.animation["skill04_a"])
            {
                InitAnimation("skill04_a");
            }
            if (MeshRoot.animation["skill05_a"])
            {
                InitAnimation("skill05_a");
            }
            if (MeshRoot.animation["skill06_a"])
            {
                InitAnimation("skill06_a");
            }
            if (MeshRoot.animation["skill07_a"])
            {
                InitAnimation("skill07_a");
            }
            if (MeshRoot.animation["skill08_a"])
            {
                InitAnimation("skill08_a");
            }

            if (MeshRoot.animation["skill09_a"])
            {
                InitAnimation("skill09_a");
            }
            if (MeshRoot.animation["skill10_a"])
            {
                InitAnimation("skill10_a");
            }
            if (MeshRoot.animation["skill01_d"])
            {
                InitAnimation("skill01_d");
            }
            if (MeshRoot.animation["skill02_d"])
            {
                InitAnimation("skill02_d");
            }
            if (MeshRoot.animation["skill03_d"])
            {
                InitAnimation("skill03_d");
            }

            if (MeshRoot.animation["attack_idle"])
            {
                InitAnimation("attack_idle");
            }
            if (MeshRoot.animation["attack_ready"])
            {
                InitAnimation("attack_ready");
            }
            if (MeshRoot.animation["run_r"])
            {
                InitAnimation("run_r");
            }
            if (MeshRoot.animation["run_l"])
            {
                InitAnimation("run_l");
            }
            if (MeshRoot.animation["run_f"])
            {
                InitAnimation("run_f");
            }

            if (MeshRoot.animation["run_fl"])
            {
                InitAnimation("run_fl");
            }
            if (MeshRoot.animation["run_fr"])
            {
                InitAnimation("run_fr");
            }
            if (MeshRoot.animation["run_b"])
            {
                InitAnimation("run_b");
            }
            if (MeshRoot.animation["run_br"])
            {
                InitAnimation("run_br");
            }
            if (MeshRoot.animation["run_bl"])
            {
                InitAnimation("run_bl");
            }

            if (MeshRoot.animation["jump_l"])
            {
                InitAnimation("jump_l");
            }
            if (MeshRoot.animation["injured"])
            {
                InitAnimation("injured");
            }

            if (MeshRoot.animation["roll_f"])
            {
                InitAnimation("roll_f");
            }
            if (MeshRoot.animation["roll_b"])
            {
                InitAnimation("roll_b");
            }
            if (MeshRoot.animation["roll_l"])
            {
                InitAnimation("roll_l");
            }
            if (MeshRoot.animation["roll_r"])
            {
                InitAnimation("roll_r");
            }
            if (MeshRoot.animation["PVE_injured"])
            {
                InitAnimation("PVE_injured");
            }
            if (MeshRoot.animation["PVE_attack"])
            {
                InitAnimation("PVE_attack");
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Scans the active descendants of MeshRoot, MeshRoot included, and returns the last transform
    /// with the given name, or null when none matches; the bone lookup in StartGenerate takes the
    /// first match instead.
    /// </summary>
    public Transform GetTransformByBoneName( string bonename )
    {
        Transform transform = null;

        Transform[] tls = MeshRoot.GetComponentsInChildren<Transform>();

        foreach( Transform tl in tls )
        {
            if( tl.name == bonename )
            {
                transform = tl;
            }
        }

        return transform;
    }
}
