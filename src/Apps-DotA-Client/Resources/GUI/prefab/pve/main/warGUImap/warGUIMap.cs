/*
 * Runs the minimap. Awake renders MinCamera into a 256x256 texture and copies the panel material.
 * sceneStartFinish then places the map from the "mapRefer" object, picks the texture for the
 * current map id and starts the polling timers. AddMark creates one marker per world object and
 * files it in a per-category table and parent group. The timers move player and monster markers
 * with their objects, keep the camera on m_myself, and destroy markers whose object is gone, while
 * signMark recolours the animated sign of a Sign mark.
 */
using UnityEngine;
using System.Collections;

public class warGUIMap : warGUI
{
    #region 路径
    /// <summary>
    /// Set in Awake; Instance returns null before that.
    /// </summary>
    private static warGUIMap inst;
    /// <summary>
    /// 获取引用
    /// </summary>
    /// <value>The instance.</value>
    public static warGUIMap Instance {
        get { return inst; }
    }
    #endregion

    public GameObject MinCamera;
    public GameObject BigCamera;
    public GameObject referObj;
    public GameObject singPrabel;
    public GameObject pointPrefab;
    public UITexture mapPanel;
    
    private RenderTexture minPic;
    private RenderTexture bigPic;
    //材质
    private Material MapPanelMaterial;
    private Material MinMat;
    private Material BigMat;
    /// <summary>
    /// Keyed by world GameObject with the marker as value; monsters are stored here too, so
    /// PlayerMark moves their markers as well.
    /// </summary>
    private Hashtable m_playerTable = new Hashtable();
    private Hashtable m_trapTable = new Hashtable();
    private Hashtable m_dropTable = new Hashtable();
    private Hashtable m_NPCTable = new Hashtable();
    private Hashtable m_SignTable = new Hashtable();
    /// <summary>
    /// Holds every object passed to AddMark, across all categories, so the same object is never
    /// marked twice.
    /// </summary>
    private ArrayList m_Allobj = new ArrayList();

    /// <summary>
    /// Scale given to each marker's point sprite.
    /// </summary>
    private Vector3 standardV3 = new Vector3(8, 8, 1);
    

    /// <summary>
    /// Used as indexes into m_Color, so m_Color needs at least nine entries once traps are marked
    /// (m_trap is 8).
    /// </summary>
    private enum colorTeam
    {
        m_me,
        m_red,
        m_blue,
        m_monster,
        m_boss,
        m_NPC,
        m_dorp,
        m_Sign,
        m_trap
    }

    public Color32[] m_Color;

    /// <summary>
    /// AddMark uses entries 0 to 5 as the parents for players, monsters, NPCs, drops, signs and
    /// traps.
    /// </summary>
    public GameObject[] m_ParentsTeam;

    /// <summary>
    /// When this is not null, PlayerMark centres the minimap camera on it every tick.
    /// </summary>
    public static GameObject m_myself;
    void Awake() {
        inst = this;
        // 标志隐藏
        singPrabel.SetActive(false);
        pointPrefab.SetActive(false);

        try {
            // A copy is made so that setting its mainTexture in mapPanelSet leaves the shared
            // material untouched; a missing panel or material is only logged.
            MapPanelMaterial = new Material(mapPanel.material);
        } catch (System.Exception) {
            Debug.Log("+++++++++++++++++++++++++++++++ mini map missing");
        }

        MinCamera.transform.localPosition = new Vector3(0, 0, 0);
        // An aspect of 1 matches the square 256x256 target texture.
        MinCamera.GetComponent<Camera>().aspect = 1f;
        minPic = new RenderTexture(256, 256, 24);
        MinCamera.GetComponent<Camera>().targetTexture = minPic;
    }

    public void scalePanel(int hight)
    {
        float bl;
        if (hight == 0)
        {
            bl = 1;
        }
        else
        {
            // Height is measured against 630; for example, 1260 gives bl 2 and an orthographic
            // size of 60 / 2 = 30, while 0 keeps 60.
            bl = hight / 630f;
        }
        
        MinCamera.GetComponent<Camera>().orthographicSize = 60 / bl; 
    }

    public void sceneStartFinish()
    {
        ChangDisplay();
        
        int hidthin = FullScreenCheck.changeScreenHeight;

        if (hidthin == 0) {
            hidthin = 630;
        }
        
        mapPanelSet();
        if (minPic) {
            
        }
        // This runs after ChangDisplay, so the fixed size of 50 in PvP or 60 otherwise replaces
        // the size scalePanel computed from the screen height.
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            MinCamera.GetComponent<Camera>().orthographicSize = 50;
        }
        else
        {
            MinCamera.GetComponent<Camera>().orthographicSize = 60;
        }
        RefresWorks();
    }

    private void ChangDisplay()
    {

        // Without a "mapRefer" entry in GuiObj, the map is left where it is.
        if (GuiObj.ContainsKey("mapRefer"))
        {
            Vector3 V3 = GuiObj["mapRefer"].transform.position;
            // The reference is placed at mapRefer's world position, flattened to y = 0.
            V3.y = 0;
            referObj.transform.localPosition = V3;

            Vector3 V31 = GuiObj["mapRefer"].transform.localScale;
            // The panel spans ten times the reference's x and z scale and is shifted back by half
            // of that; for example, a scale of 20 by 30 gives a 200 by 300 panel at (-100, -50,
            // -150).
            mapPanel.transform.localScale = new Vector3(V31.x * 10, V31.z * 10, 1);
            mapPanel.transform.localPosition = new Vector3(-V31.x * 5, -50, -V31.z * 5);
            scalePanel(Screen.height);
        }
        else
        {
        }
    }

    /// <summary>
    /// 地图标记，根据不同obj创建不同datas
    /// </summary>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    public void AddMark(warGUIcentre.MapMark type, GameObject obj) {
        // Null objects and objects that are already marked are ignored.
        if (obj == null || m_Allobj.Contains(obj)) { return; }
        m_Allobj.Add(obj);
        // The marker starts at the object's world position; for players and monsters, PlayerMark
        // keeps it there afterwards.
        GameObject target = Instantiate(pointPrefab, obj.transform.position, new Quaternion()) as GameObject;
        UIFilledSprite UF = target.transform.FindChild("point").GetComponent<UIFilledSprite>();
        switch (type)
        {
            case warGUIcentre.MapMark.Player:
                m_playerTable[obj] = target;
                // The object needs a RoleAttributeBase with m_Player; the blue camp gets the blue
                // colour and any other camp gets red.
                if (obj.GetComponent<RoleAttributeBase>().m_Player.m_Camp == PlayerCamp.playerCamp.PC_Blue)
                {
                    UF.color = m_Color[(int)colorTeam.m_blue];
                }
                else
                {
                    UF.color = m_Color[(int)colorTeam.m_red];
                }
                UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 2);
                target.transform.parent = m_ParentsTeam[0].transform;
                UF.transform.localScale = standardV3;
                break;
            case warGUIcentre.MapMark.Monster:
                // Monsters share the player table so their markers follow them too; a
                // MonsterAttribute of type MT_Boss gets icon 4 instead of 3.
                m_playerTable[obj] = target;
                if (obj.GetComponent<MonsterAttribute>() && (obj.GetComponent<MonsterAttribute>().m_MonsterType == MonsterAttribute.MonsterType.MT_Boss))
                {
                    UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 4);
                }
                else
                {
                    UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 3);
                }
                UF.color = m_Color[(int)colorTeam.m_monster];
                target.transform.parent = m_ParentsTeam[1].transform;
                UF.transform.localScale = standardV3;
                break;
            case warGUIcentre.MapMark.NPC:
                m_NPCTable[obj] = target;
                UF.color = m_Color[(int)colorTeam.m_NPC];
                UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 5);
                target.transform.parent = m_ParentsTeam[2].transform;
                UF.transform.localScale = standardV3;
                break;
            case warGUIcentre.MapMark.Trap:
                m_trapTable[obj] = target;
                UF.color = m_Color[(int)colorTeam.m_trap];
                UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 8);
                target.transform.parent = m_ParentsTeam[5].transform;
                // The trap's world position is copied once as the marker's local position;
                // TrapMark never moves it.
                target.transform.localPosition = obj.transform.position;
                UF.transform.localScale = standardV3;
                break;
            case warGUIcentre.MapMark.Sign:
                // Signs hide the point sprite and show a singPrabel clone under the marker
                // instead; m_SignTable keeps that clone for signMark.
                UF.gameObject.SetActive(false);
                GameObject target1 = Instantiate(singPrabel, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
                m_SignTable[obj] = target1;
                target1.transform.parent = target.transform;
                target1.transform.localPosition = new Vector3(0, 0, 0);
                UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 7);
                target.transform.parent = m_ParentsTeam[4].transform;
                target.transform.localPosition = obj.transform.localPosition;
                break;
            case warGUIcentre.MapMark.Drop:
                m_dropTable[obj] = target;
                UF.color = m_Color[(int)colorTeam.m_dorp];
                UF.transform.localScale = new Vector3();
                UF.spriteName = warGUIIconLibrary.getIconName(warGUIIconLibrary.iconType.mapSign, 6);
                target.transform.parent = m_ParentsTeam[3].transform;
                target.transform.localPosition = obj.transform.localPosition;
                UF.transform.localScale = standardV3;
                break;
            default:
                break;
        }

        // Reset after reparenting, because assigning transform.parent keeps the world scale and so
        // changes the local scale.
        target.transform.localScale = new Vector3(1, 1, 1);
    }
    

    private void mapPanelSet()
    {
        MapInfo Var_mapInfo;
        GameValueDefine.PVP_PVE Var_GameMode
            = Netbase.Singleton.m_IsPvPMode;
        Var_mapInfo
            = MapInfoHelper.GetMapInfo(Var_GameMode, Netbase.Singleton.m_MapID);

        if (Var_mapInfo != null)
        {
            
            Texture2D[] Var_Texture
                = Resources.FindObjectsOfTypeAll(typeof(Texture2D)) as Texture2D[];

            foreach (Texture2D Var_T in Var_Texture)
            {
                // The first loaded Texture2D whose name equals the map's miniMap is used; with no
                // match the material keeps its texture, and with no MapInfo the panel is not
                // changed at all.
                if (Var_T.name.Equals(Var_mapInfo.miniMap))
                {
                    MapPanelMaterial.mainTexture = Var_T;
                    break;
                }
            }
            mapPanel.material = MapPanelMaterial;
        }
    }
    /// <summary>
    /// 找trap 移动obj pvp或pve 
    /// </summary>
    private void RefresWorks() {
        // Trap markers are only swept in PvE, while players are polled every 0.1 s and drops every
        // 0.2 s in both modes.
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE) {
            InvokeRepeating("TrapMark", 0, 0.5f);
        }
        InvokeRepeating("PlayerMark", 0, 0.1f);
        InvokeRepeating("DropMark",0,0.2f);
    }
    void PlayerMark(){	
		if (m_playerTable.Count > 0) {
            foreach (DictionaryEntry entry in m_playerTable) {
				// A destroyed object compares equal to null, so its marker is destroyed; every
				// other marker copies its object's world position and rotation into its local
				// transform.
				if(entry.Key as GameObject == null){
					Destroy(entry.Value as GameObject);
				}else{
					(entry.Value as GameObject).transform.localPosition = (entry.Key as GameObject).transform.position;
					(entry.Value as GameObject).transform.localRotation = (entry.Key as GameObject).transform.rotation;
				}
			}			
		}
        // The camera follows the own object so the minimap stays centred on it.
        if (m_myself != null) {
            MinCamera.transform.localPosition = m_myself.transform.position;
        }
        
	}
	
	void TrapMark(){
		// Only destroys markers whose trap is gone; trap markers are never moved.
		if (m_trapTable.Count > 0) {
            foreach (DictionaryEntry entry in m_trapTable) {
				if(entry.Key as GameObject == null){
					Destroy(entry.Value as GameObject);
				}
			}			
		}
	}
	
	void DropMark(){
		if (m_dropTable.Count > 0) {
            foreach (DictionaryEntry entry in m_dropTable) {
				if(entry.Key as GameObject == null){
					Destroy(entry.Value as GameObject);
				}
			}			
		}
	}
	

    /// <summary>
    /// 标记.
    /// </summary>
    /// <param name="go">标记目标.</param>
    /// <param name="camp">阵营(伤害颜色).</param>
    public void signMark(GameObject go,PlayerCamp.playerCamp camp)
    {
        // go must have been marked with MapMark.Sign, because the animated sign is looked up in
        // m_SignTable.
        singPrefabAnim sa = (m_SignTable[go]  as GameObject ).GetComponent<singPrefabAnim>();
        switch (camp)
        {
            case PlayerCamp.playerCamp.PC_Blue:
                sa.m_Circular.color = m_Color[(int)colorTeam.m_blue];
                sa.m_Triangle.color = m_Color[(int)colorTeam.m_blue];
                break;
            case PlayerCamp.playerCamp.PC_Red:
                sa.m_Circular.color = m_Color[(int)colorTeam.m_red];
                sa.m_Triangle.color = m_Color[(int)colorTeam.m_red];
                break;
            // Camps other than blue and red get white.
            default:
                sa.m_Circular.color = Color.white;
                sa.m_Triangle.color = Color.white;
                break;
        }
    }
}
