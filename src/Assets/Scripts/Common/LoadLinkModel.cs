/*
 * Maps panel enum values to prefab names and scene enum values to GUI prefab names, then creates
 * them. Scenes are instantiated from Resources under "GUI/". Panels are taken from ModelPools and
 * parented under the registered MODEL-type instance. That instance (modelModel) must have run
 * Awake before any panel loads, because loading uses its transform, its coroutines and its Invoke.
 * Static fields track the current panel name and one saved panel to return to. They also hold the
 * flags that decide whether the main UI is rebuilt when that panel is resumed.
 */
using GameProtocol;
using JALMENO.RPC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadLinkModel : MonoBehaviour
{
    public enum LOAD_SCENES
    {
        LOADING_UI, MAIN_UI, WAR_GUI
    }

    public enum LOAD_MODEL
    {
        LOBBY, PERSON_PANEL, PVE_PANEL, FB_ROOM_PANEL, PVP_PANEL, INVOKE_PANEL, TEAM_MATCH_PANEL, PVP_ROOM_PANEL,
        HERO_PANEL, CHAT_PANEL, SHOP_PANEL, TRAP_PANEL, PACKET_PANEL, VIP_PANEL, ACTIVITY_PANEL, MRT_PANEL, SOCIAL_PANEL,
        OTHER_USER_INFO_PANEL, GEM_BOX, EVENT_PANEL, SET_NICK_PANEL, EVENT_TOPS_PANEL, MISSION_PANEL, TEAM_PANEL, CJ_PANEL,
        SIGN_IN_PANEL, START_GUIDE_PANEL, CREATE_CHANGE_ROOM_PANEL, AWARD_PANEL, GIFT_PANEL, SELECT_FB_MAP_PANEL,
        VIEW_PANEL, PVP_SELECT, STRENGTH_PANEL, LEVUP_PANEL,
        /// <summary>
        /// Aliases share values with earlier members, so they resolve to the same linkModel entry;
        /// e.g. LOAD_CREATE equals PVP_ROOM_PANEL and maps to "PVPRoom".
        /// </summary>
        LOAD_CREATE = PVP_ROOM_PANEL, LOAD_CREATE_TEST = FB_ROOM_PANEL, LOBBY_PANEL = PVP_PANEL, MAIN_UI_PANEL = LOBBY
    }

    public enum Load_Type
    {
        SCENES, MODEL
    }

    public Load_Type type = Load_Type.SCENES;
    public bool isLobbyLoad = false;
    /// <summary>
    /// Every lookup below uses the indexer, so a key missing from this map throws
    /// KeyNotFoundException.
    /// </summary>
    public static IDictionary<LOAD_MODEL, string> linkModel = new Dictionary<LOAD_MODEL, string>(){
        {LOAD_MODEL.SET_NICK_PANEL, "SetNamenew"},{LOAD_MODEL.START_GUIDE_PANEL, "Start"},
        {LOAD_MODEL.LOBBY, "MobileLobby"},{LOAD_MODEL.PERSON_PANEL, "Summoner"},{LOAD_MODEL.PVE_PANEL, "PveFBMap"},{LOAD_MODEL.FB_ROOM_PANEL, "PVEFBRoom"},
        {LOAD_MODEL.INVOKE_PANEL, "InvitePanel"},{LOAD_MODEL.PVP_PANEL, "PvpLobby"},{LOAD_MODEL.TEAM_MATCH_PANEL, "Matching"},{LOAD_MODEL.PVP_ROOM_PANEL, "PVPRoom"},
        {LOAD_MODEL.HERO_PANEL, "HeroWnd"},{LOAD_MODEL.CHAT_PANEL, "TalkPanel"},{LOAD_MODEL.SHOP_PANEL, "ShopPanel"},{LOAD_MODEL.TRAP_PANEL, "TrapPanel"},
        {LOAD_MODEL.PACKET_PANEL, "PacketPanel"},{LOAD_MODEL.VIP_PANEL, "VIPMain"},{LOAD_MODEL.ACTIVITY_PANEL, "VitalityMain"},{LOAD_MODEL.MRT_PANEL, "Rankinglist"},
        {LOAD_MODEL.SOCIAL_PANEL, "SocialMain"},{LOAD_MODEL.OTHER_USER_INFO_PANEL, "ReviewFriendInfoWnd"},{LOAD_MODEL.GEM_BOX, "GemBoxGroup"},
        {LOAD_MODEL.EVENT_PANEL, "GameEventsWnd"},
        {LOAD_MODEL.EVENT_TOPS_PANEL, "ActivityResults"},{LOAD_MODEL.MISSION_PANEL, "Task"},
        {LOAD_MODEL.TEAM_PANEL, "Union"},{LOAD_MODEL.CJ_PANEL, "Achievement"},{LOAD_MODEL.SIGN_IN_PANEL, "Signin"},
        {LOAD_MODEL.CREATE_CHANGE_ROOM_PANEL, "CreateChangeRoom"},{LOAD_MODEL.AWARD_PANEL, "Award"},{LOAD_MODEL.GIFT_PANEL, "Gift"},
        {LOAD_MODEL.SELECT_FB_MAP_PANEL, "PveFBChangeMap"},{LOAD_MODEL.VIEW_PANEL, "ViewDetail"},{LOAD_MODEL.PVP_SELECT, "PVPselect"},{LOAD_MODEL.STRENGTH_PANEL, "Strength"},
        {LOAD_MODEL.LEVUP_PANEL, "LevUpPanel"}
    };

    public static IDictionary<LOAD_SCENES, string> linkScenes = new Dictionary<LOAD_SCENES, string>(){
        {LOAD_SCENES.LOADING_UI, "UILoading"}, {LOAD_SCENES.MAIN_UI, "UI_Phone_Main"}, {LOAD_SCENES.WAR_GUI, "War_UI_Phone_Main"}
    };

    /// <summary>
    /// Set true when a lobby loader is destroyed; ResumeModel then rebuilds the main UI scene, and
    /// Reset clears the flag one second after a resume.
    /// </summary>
    public static bool loadMainUI = false;
    public static bool noMainUI = false;
    public static string savePanelName = string.Empty;
    private static string currentPanelName = string.Empty;

    private static LoadLinkModel modelModel;
    /// <summary>
    /// Only a MODEL-type instance registers itself as modelModel, and a later MODEL instance
    /// replaces the earlier one.
    /// </summary>
    private void Awake()
    {
        if (type == Load_Type.MODEL)
        {
            modelModel = this;
        }
        if (isLobbyLoad)
        {
            ModelPools.LoadModelAssets();
        }
    }

    void Start()
    {
        if (isLobbyLoad)
        {
            noMainUI = false;
        }
    }

    void OnDestroy()
    {
        if (isLobbyLoad)
        {
            // Destroying the lobby loader marks the main UI as gone, so a later resume knows to
            // rebuild it.
            loadMainUI = noMainUI = true;
            ModelPools.UnloadAssets();
        }
    }

    public static void Clear()
    {
        UWindow.isPlayEffect = noMainUI = loadMainUI = false;
        savePanelName = currentPanelName = string.Empty;
    }

    /// <summary>
    /// 判断当前面板是不是我们要加载的面板
    /// model :要判断的面板
    /// return true 是
    /// false 不是
    /// </summary>
    public static bool isCurrentPanel(LOAD_MODEL model)
    {
        // Compares by prefab name, so an alias and the member it equals count as the same panel.
        return currentPanelName == linkModel[model];
    }


    public static bool hasPanel()
    {
        return currentPanelName.Length > 0;
    }
    public static void LoadScenes(LOAD_SCENES scenes)
    {
        // E.g. MAIN_UI instantiates "GUI/UI_Phone_Main" and puts it at the origin.
        GameObject load = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("GUI/" + linkScenes[scenes])) as GameObject;
        load.transform.localPosition = Vector3.zero;
        load.SetActive(true);
    }

    public static void LoadWarGUI(LOAD_SCENES scenes)
    {
        // Same as LoadScenes, but the instance keeps the position it was instantiated with.
        GameObject load = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("GUI/" + linkScenes[scenes])) as GameObject;
        load.SetActive(true);
    }

    public static GameObject LoadModel(LOAD_MODEL model, Action<GameObject> action = null, bool isActive = true, bool destroyOldPanel = true)
    {
        if (destroyOldPanel)
        {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);
        }

        // A saved panel takes priority: while savePanelName is set, the requested model is
        // ignored, the saved panel is restored and null is returned.
        if (savePanelName.Length > 0)
        {
            ResumeModel();
            return null;
        }
        // Cleared here and set again by the private LoadModel once the panel is ready, so
        // isCurrentPanel reports false in the meantime.
        currentPanelName = string.Empty;
        return LoadModel(linkModel[model], action, isActive);
    }

    public static GameObject LoadModelAndSaveBeforePanel(LOAD_MODEL model, Transform nodeTrans)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);
        // Unity names instances "<prefab>(Clone)". Stripping that suffix turns e.g.
        // "ShopPanel(Clone)" into "ShopPanel", the pool name ResumeModel later loads.
        savePanelName = nodeTrans.name.Replace("(Clone)", string.Empty);
        // Unlike LoadModel, this path records the new panel's name before loading it.
        currentPanelName = linkModel[model];
        return LoadModel(linkModel[model], null);
    }

    public static void ResumeModel()
    {
        if (savePanelName.Length > 0)
        {
            // loadMainUI is set only after the lobby loader was destroyed, so the main UI scene is
            // rebuilt only in that case.
            if (loadMainUI)
            {
                LoadScenes(LOAD_SCENES.MAIN_UI);
            }
            LoadModel(savePanelName, obj =>
            {
                // Runs after any opening effect ends; DontRequireReceiver lets panels without an
                // OnResumeNotify handler be resumed without an error.
                obj.SendMessage("OnResumeNotify", SendMessageOptions.DontRequireReceiver);
            });
            // Cleared after the load, so the next LoadModel call takes the normal path again.
            savePanelName = string.Empty;
            // Calls the private Reset by name on modelModel one second later, clearing loadMainUI.
            modelModel.Invoke("Reset", 1f);
        }
    }

    private void Reset()
    {
        loadMainUI = false;
    }

    private static GameObject LoadModel(string modelName, Action<GameObject> action, bool isActive = true)
    {

        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, false);
        GameObject obj = ModelPools.GetPoolObject(modelName);
        // Resets local position and scale after reparenting, so the panel sits at the holder's
        // origin at unit scale.
        obj.transform.parent = modelModel.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(isActive);
        // currentPanelName is set only after the callback has run; when the object has a UWindow,
        // both wait until its opening effect ends.
        if (action != null)
        {
            UWindow w = obj.GetComponent<UWindow>();
            if (w)
            {
                modelModel.StartCoroutine(WaitEffect(w, action, obj, modelName));
            }
            else
            {
                action.Invoke(obj);
                currentPanelName = modelName;
            }
        }
        else
        {
            currentPanelName = modelName;
        }
        return obj;
    }

    private static IEnumerator WaitEffect(UWindow window, Action<GameObject> action, GameObject obj, string modelName)
    {
        // Polls every 0.1 s while the window reports its OPEN effect; a window that stays in that
        // state never runs the callback.
        while (window.effect == AnimationTarget.EFFECT_STATE.OPEN)
        {
            yield return new WaitForSeconds(0.1f);
        }
        action(obj);
        currentPanelName = modelName;
    }
}
