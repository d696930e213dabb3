/*
 * Holds per-map crystal score values loaded from an XML bundle and answers lookups by map id and
 * difficulty. InitMapCrystalInfos is a coroutine that downloads the XML and hands its text to
 * Load, which fills the shared static dictionary. GetMapCrystalInfos only reads that dictionary,
 * so a lookup made before any entries are loaded returns -1. Each map's list is read by index as
 * easy, normal and hard, and a shorter list falls back to its highest index present.
 */
using System;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using Mono.Xml;
using UnityEngine;
using System.Globalization;

public class LoadMapCrystalInfo
{
    /// <summary>
    /// Keyed by map id; a null value marks a map whose Crystal text was empty, and lookups report
    /// such a map as 0.
    /// </summary>
    private static Dictionary<int, List<float>> m_MapCrystalInfos = new Dictionary<int, List<float>>();

    /// <summary>
    /// 获取某个地图水晶分数信息
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="difficultyMode"></param>
    /// <returns></returns>
    public static float GetMapCrystalInfos(int mapId, GameValueDefine.PVE_DIFFICULTY_MODE difficultyMode)
    {
        // An empty dictionary is signalled with -1, so callers can tell "nothing loaded" apart
        // from the 0 returned for unknown maps.
        if (m_MapCrystalInfos.Count <= 0)
        {
            return -1;
        }
        if (m_MapCrystalInfos.ContainsKey(mapId))
        {
            List<float> mapCrystalInfo = m_MapCrystalInfos[mapId];
            if (mapCrystalInfo == null)
            {
                return 0;
            }
            // Example: with the list [10, 20], HARD has no index 2 and returns 20, NORMAL returns
            // 20 and EASY returns 10; an empty list falls through to the final return 0.
            switch (difficultyMode)
            {
                case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                    {
                        if (mapCrystalInfo.Count > 2)
                        {
                            return (mapCrystalInfo[2]);
                        }
                        else
                        {
                            if (mapCrystalInfo.Count > 1)
                            {
                                return (mapCrystalInfo[1]);
                            }
                            else
                            {
                                if (mapCrystalInfo.Count > 0)
                                {
                                    return (mapCrystalInfo[0]);
                                }
                            }
                        }
                        break;
                    }
                case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                    {
                        if (mapCrystalInfo.Count > 1)
                        {
                            return (mapCrystalInfo[1]);
                        }
                        else
                        {
                            if (mapCrystalInfo.Count > 0)
                            {
                                return (mapCrystalInfo[0]);
                            }
                        }
                        break;
                    }
                case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                    {
                        if (mapCrystalInfo.Count > 0)
                        {
                            return (mapCrystalInfo[0]);
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        // Reached for unknown map ids, empty lists and difficulty values outside the three handled
        // cases.
        return 0;
    }

    /// <summary>
    /// 读取地图信息
    /// </summary>
    /// <returns></returns>
    public static IEnumerator InitMapCrystalInfos()
    {
        // yield return suspends the coroutine until the download finishes, and
        // ServerConfig.Instance.version is passed through with the request.
        WWW www = BundleLoad.GetAssetBundle("mapinfo/mapinfo.xml", ServerConfig.Instance.version, false);
        yield return www;
        if (www.error == null)
        {
            Load(www.text);
        }
        else
        {
            // On a download error the dictionary is left unchanged, so lookups keep their earlier
            // results.
            Debug.LogError(www.error);
        }
    }

    private static bool Load(string txt)
    {
        try
        {
            // Each child of the root element is one map. Its Id text must parse as an int, and
            // each comma-separated Crystal value must parse as an invariant-culture float; for
            // example "1.5,2,3" gives [1.5, 2, 3].
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(txt);

            foreach (SecurityElement se in sp.ToXml().Children)
            {
                int var_id = int.Parse(se.SearchForTextOfTag("Id"));

                string var_CrystalArrStr = se.SearchForTextOfTag("Crystal");
                if (!string.IsNullOrEmpty(var_CrystalArrStr))
                {
                    List<float> crystalList = new List<float>();
                    string[] crystalArr = var_CrystalArrStr.Split(',');
                    for (int i = 0; i < crystalArr.Length; i++)
                    {
                        crystalList.Add(float.Parse(crystalArr[i], CultureInfo.InvariantCulture));
                    }

                    // The first entry for an id wins; later duplicates are skipped instead of
                    // making Add throw.
                    if (!m_MapCrystalInfos.ContainsKey(var_id))
                    {
                        m_MapCrystalInfos.Add(var_id, crystalList);
                    }
                }
                else
                {
                    if (!m_MapCrystalInfos.ContainsKey(var_id))
                    {
                        m_MapCrystalInfos.Add(var_id, null);
                    }
                }
            }

            return true;
        }
        catch (Exception e)
        {
            // A parse error stops the loop, so entries read before the bad element stay in the
            // dictionary and the later ones are never read.
            Debug.LogError(e);
            return false;
        }
    }
}
