/*
 * Maps an icon category and an index to a sprite name taken from fixed tables. Only the trap,
 * buff, map-sign and role categories have tables. Any other category returns "null", and so does
 * an index at or past a table's length, which also logs a warning.
 */
using UnityEngine;

public class warGUIIconLibrary : MonoBehaviour 
{
    /// <summary>
    /// skillIcon, ogreIcon and objIcon have no table here and fall to the default case.
    /// </summary>
    public enum iconType
    {
        skillIcon = 0,
        ogreIcon = 1,
        trapIcon = 2,
        buffIcon = 3,
        objIcon = 4,
        mapSign = 5,
        roleIcon = 6,
    }

    /// <summary>
    /// Indexed directly by order; repeated names mean several orders show the same sprite.
    /// </summary>
    static string[] trapIcon = { "icon_Trap_0", "icon_Trap_0", "icon_Trap_1", "icon_Trap_2", "icon_Trap_6", "icon_Trap_6", "icon_Trap_6", "icon_Trap_6", "icon_Trap_7", "icon_Trap_7", "icon_Trap_3", "icon_Trap_4", "icon_Trap_5" };
    static string[] buffIcon = { "Null", "Icon_Buff_Shield", "Icon_Buff_Silence", "Icon_Buff_Stop", "Icon_Buff_Decelerate", "Icon_Buff_Invincibility", "Icon_Buff_Strong", "Icon_Buff_Faint", "Icon_Buff_Fire" };
    static string[] mapSign = { "Null", "Map_Player", "Map_Player", "Map_Monster", "Map_Boss", "Null", "Map_Dorp", "Null", "Map_Trap", "Map_Circular", "Map_Triangle" };
    static string[] roleIcon = { "Null", "Icon_CannonMan", "Icon_CrossbowBoy", "Icon_FireGirl", "Icon_KungfuAnima", "Icon_ShooterQueen", "Icon_DoctorOldMan" };

    public static string getIconName(iconType type, int order)
    {
        string str = "null";
        switch (type)
        {
            case iconType.trapIcon:
                // Only the upper bound is checked, so order must not be negative.
                if (order < trapIcon.Length)
                {
                    str = trapIcon[order];
                }
                else
                {
                    Debug.LogWarning("The Icon order is out of trapIcon's range!" + type + ":" + order);
                }
                break;
            case iconType.buffIcon:
                if (order < buffIcon.Length)
                {
                    str = buffIcon[order];
                }
                else
                {
                    Debug.LogWarning("The Icon order is out of buffIcon's range!" + type + ":" + order);
                }
                break;
            case iconType.mapSign:
                if (order < mapSign.Length)
                {
                    str = mapSign[order];
                }
                else
                {
                    Debug.LogWarning("The Icon order is out of mapSign's range!" + type + ":" + order);
                }
                break;
            case iconType.roleIcon:
                if (order < roleIcon.Length)
                {
                    str = roleIcon[order];
                }
                else
                {
                    Debug.LogWarning("The Icon order is out of roleIcon's range!" + type + ":" + order);
                }
                break;
            default:
                str = "null";
                break;
        }
        return str;

    }
}
