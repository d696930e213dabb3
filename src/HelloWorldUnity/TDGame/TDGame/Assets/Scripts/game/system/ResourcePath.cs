/// <summary>
/// 定义资源全路径
/// </summary>
public class ResourcePath
{
    /// <summary>
    /// The GU i_ SCENES.
    /// </summary>
    public const string GUI_SCENES = "GUI/";

    /// <summary>
    /// The GU i_ PREFAB s_ PATH.
    /// </summary>
    public const string GUI_PREFABS = "GUI/Prefabs/";
    /// <summary>
    /// Shader.Find runs the first time a static field here is read. Consts are compiled into
    /// callers and do not trigger it. Shader.Find returns null when the shader is not included in
    /// the build.
    /// </summary>
    public static UnityEngine.Shader Shader_Gray = UnityEngine.Shader.Find("Unlit/Transparent Colored (Gray)");
    public static UnityEngine.Shader Shader_Normal = UnityEngine.Shader.Find("Unlit/Transparent Colored");

    /// <summary>
    /// The GM_ ICO n_ USERHEAD_ PATH.
    /// </summary>
    public const string ICON_USER_HEAD = "GUI/Icon/Summoner/";

    /// <summary>
    /// The GM_ I c o n_ GEM_ path.
    /// </summary>
    public const string ICON_GEM_PATH = "GUI/Icon/";

    /// <summary>
    /// The G m_ I c o n_ PROP.
    /// </summary>
    public const string ICON_PROP = "GUI/Icon/";

    /// <summary>
    /// The G m_ I c o n_ AWARD_ MONEY.
    /// </summary>
    public const string ICON_AWARD_MONEY = "GUI/Icon/Prop/Icon_award_money";

    /// <summary>
    /// The G m_ I c o n_ AWARD_ EXP.
    /// </summary>
    public const string ICON_AWARD_EXP = "GUI/Icon/Prop/Icon_award_exp";

    /// <summary>
    /// The G m_ I c o n_ AWARD_ RMB.
    /// </summary>
    public const string ICON_AWARD_RMB = "GUI/Icon/Prop/Icon_award_RMB";


    /// <summary>
    /// The GM_ ICO n_ SKILL.
    /// </summary>
    public const string ICON_SKILL = "GUI/Icon/skill/";

    /// <summary>
    /// The GM_ I c o n_ HERO.
    /// </summary>
    public const string ICON_HERO_ROLE_PATH = "GUI/Icon/";

    /// <summary>
    /// The GM_ I c o n_ SERVERLIST.
    /// </summary>
    public const string ICON_SERVERLIST = "GUI/Icon/ServerList/";

    /// <summary>
    /// The c o n f i g_ gur.
    /// </summary>
    public const string CONFIG_GUI = "Config/GUI";

    /// <summary>
    /// The MA p_ PATH.
    /// </summary>
    public const string MAP_PATH = "GUI/Map/";

    /// <summary>
    /// The GM_ SPAW n_ MONSTER.
    /// </summary>
    public const string GM_SPAWN_MONSTER = "Config/monster/";

    /// <summary>
    /// The CHARACTER.
    /// </summary>
    public const string CHARACTER = "characters/";
    /// <summary>
    /// GEM_PREFABS lacks the "assetbundles/" prefix that the GM_ paths below carry.
    /// </summary>
    public const string GEM_PREFABS = "gemPrefabs/";
    /// <summary>
    /// Paths starting with assetbundles/ have no leading "/", so joining them to a folder needs a
    /// separator.
    /// </summary>
    public const string GM_TRAP_PREFABS = "assetbundles/TrapPrefabs/_Final/";
    public const string GM_MON_PREFABS = "assetbundles/MonPrefabs/";
    //player
    public const string GM_CHARACTERS = "assetbundles/characters/";
    public const string GM_DROP_PREFABS = "assetbundles/DropSceneObj/";
    public const string FIREPIECE_PREFABS = "assetbundles/FirePiecePrefabs/";

    //2.0
    /// <summary>
    /// 战斗的PrefabGUI包
    /// </summary>
    public const string WAR_GUI_TRAP = "GUI/Icon/Trap/";


    /// <summary>
    /// The W a r_ G u i PROP.
    /// </summary>
    public const string WAR_GUI_PROP = "GUI/Icon/prop/";

    /// <summary>
    /// The W a r_ G 
    /// </summary>
    public const string WAR_GUI_ROOT = "GUI/Icon/";

    /// <summary>
    /// 选择英雄
    /// </summary>
    public const string WAR_GUI_SELECTHERO = "GUI/Icon/Hero/";

    // GUI 3D
    public const string GUI_3D = "GUI/Texture/";

    public const string ShiedldingWordPath = "ShieldingWord";

    /// <summary>
    /// 英雄成就
    /// </summary>
    public const string WAR_GUI_ACHIEVEMENT = "GUI/Icon/achievement/";
    /// <summary>
    /// No trailing "/", unlike ICON_USER_HEAD. USER_HEAD_PATH + "/" + USER_HEAD_PREFIX + "3" gives
    /// "GUI/Icon/Summoner/summoner_head_3".
    /// </summary>
    public const string USER_HEAD_PATH = "GUI/Icon/Summoner";
    public const string USER_HEAD_PREFIX = "summoner_head_";

    /// <summary>
    /// 默认角色头像
    /// </summary>
    public const string DEFAULT_HERO_CIRCLE_ICON = "_head_red";
}
