/*
 * Builds nicknames by joining one random entry from each of three comma-separated lists held by
 * one shared static instance. Init must run before either GetARandomNick, and each Init call
 * appends to the lists rather than replacing them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomNick
{
    public RandomNick()
    { }
    static readonly RandomNick inst = new RandomNick();
    static bool initSeed = false;

    private List<string> firstNames = new List<string>();
    private List<string> middleNames = new List<string>();
    private List<string> secondNames = new List<string>();

    public static void Init(string firstNames, string middleNames, string endNames)
    {
        // Split keeps empty entries, so "a,,b" yields three items, one of them an empty string.
        inst.firstNames.AddRange(firstNames.Split(','));
        inst.middleNames.AddRange(middleNames.Split(','));
        inst.secondNames.AddRange(endNames.Split(','));
    }

    public static string GetARandomNick()
    {
        string a = inst.firstNames[StringUtil.randomInt(inst.firstNames.Count - 1)];
        string b = inst.middleNames[StringUtil.randomInt(inst.middleNames.Count - 1)];
        string c = inst.secondNames[StringUtil.randomInt(inst.secondNames.Count - 1)];

        string name = a + b + c;
        return name;
    }

    public static string GetARandomNick(int seed)
    {
        // Only the first seeded call reseeds Unity's global Random, so seeds passed later are
        // ignored, and the reseed also affects every other user of Random.
        if (!initSeed)
        {
            initSeed = true;
            UnityEngine.Random.seed = seed;
        }

        // The int max of Range is exclusive, so every index from 0 to Count-1 can be chosen.
        string a = inst.firstNames[Random.Range(0, inst.firstNames.Count)];
        string b = inst.middleNames[Random.Range(0, inst.middleNames.Count)];
        string c = inst.secondNames[Random.Range(0, inst.secondNames.Count)];

        string name = a + b + c;
        return name;
    }
}
