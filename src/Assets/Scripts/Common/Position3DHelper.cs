/*
 * Holds 3D display placement vectors loaded from config text. Each entry maps a Position3D kind to
 * a Vector3, keyed by a RoleAct when the id parses as an int and by the id string otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class Position3DHelper
{
    private static Dictionary<object, Dictionary<GameValueDefine.Position3D, Vector3>> avator3d = new Dictionary<object, Dictionary<GameValueDefine.Position3D, Vector3>>();

    /// <summary>
    /// Returned by GetTrap3DPostion when the key has no entry.
    /// </summary>
    public static Vector3 NullVector = new Vector3(-10000f, -10000f, -10000f);

    public static void Init3DShowPosition(string id, string position, string scale)
    {
        // Position needs three comma-separated invariant-culture floats, such as "0,1.5,-2"; scale
        // is optional and stored only when non-empty. An id like "2" is stored under (RoleAct)2,
        // so GetTrap3DPostion("2") will not find it, and a repeated id throws from Dictionary.Add.
        Dictionary<GameValueDefine.Position3D, Vector3> dictionary = new Dictionary<GameValueDefine.Position3D, Vector3>();
        string[] array = StringUtil.Split(position, ',', true);
        dictionary.Add(GameValueDefine.Position3D.Position, new Vector3(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture), float.Parse(array[2], CultureInfo.InvariantCulture)));
        if (!string.IsNullOrEmpty(scale))
        {
            array = StringUtil.Split(scale, ',', true);
            dictionary.Add(GameValueDefine.Position3D.Scale, new Vector3(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture), float.Parse(array[2], CultureInfo.InvariantCulture)));
        }
        int result;
        if (int.TryParse(id, out result))
        {
            avator3d.Add((StaticData.RoleAct)result, dictionary);
        }
        else
        {
            avator3d.Add(id, dictionary);
        }
    }

    public static Vector3 GetAvator3DPostion(StaticData.RoleAct hero, GameValueDefine.Position3D pos)
    {
        // Throws KeyNotFoundException if the role, or the requested kind such as an unset Scale,
        // is absent.
        return avator3d[hero][pos];
    }

    public static Vector3 GetTrap3DPostion(string key, GameValueDefine.Position3D pos)
    {
        // Only a missing key yields NullVector; a present key without the requested kind still
        // throws.
        return avator3d.ContainsKey(key) ? avator3d[key][pos] : NullVector;
    }
}
