/*
 * Loads gem fusion data from configuration rows and answers fusion lookups. Key "1" rows map every
 * gem id in a range to one group entry. Key "2" rows give, per group key, the resulting gem id and
 * its money costs. Two gems can fuse when the product of their groups is a key of that result
 * table.
 */
using System;
using System.Collections.Generic;

    public class MeltingGemItemHelper
    {
        public MeltingGemItemHelper()
        {
        }

        private readonly Dictionary<string, MeltingGemItem> items = new Dictionary<string, MeltingGemItem>();


        /// <summary>
        /// 把相同种类的分到一组,表示他们相互融合后的融合GemId
        /// </summary>
        private readonly Dictionary<int,MeltingGemItem> itemGroup= new Dictionary<int, MeltingGemItem>(); 

        private static readonly MeltingGemItemHelper inst = new MeltingGemItemHelper();


        public static void InitXml(string  gemId,string group,string key,string needMoney)
        {
            MeltingGemItem item = new MeltingGemItem();
            switch (key) 
            {
                case "1":
                    // gemId is "from-to"; for example, "101-103" puts "101", "102" and "103" under
                    // one shared item. A repeated gem id throws in Dictionary.Add.
                    int begin = gemId.IndexOf("-");
                    int _begin = int.Parse(gemId.Substring(0, begin));
                    int _end = int.Parse(gemId.Substring(begin + 1));

                    item.group = int.Parse(group);
                    for (int i = _begin; i <= _end; i++)
                    {
                        inst.items.Add(i.ToString(), item);
                    }
                    break;

                case "2":
                    item.meltingGemId = int.Parse(gemId);
                    item.group = int.Parse(group);
                    // needMoney is a comma list of ints, and a repeated group throws in
                    // Dictionary.Add.
                    item.needMoney = Array.ConvertAll(needMoney.Split(','), s => { return int.Parse(s); });
                    inst.itemGroup.Add(item.group, item);
                    break;
            }
        }
        public static MeltingGemItem GetMeltingGemByGemId(string gemId)
        {
            return inst.items[gemId];
        }

        public static MeltingGemItem GetMeltingGemByGroup(int group)
        {
            return inst.itemGroup[group];

        }

        public static bool HasMeltingGemByGroup(string gemId1,string gemId2)
        {
            // Groups 2 and 3 give key 6. An unknown gem id throws KeyNotFoundException.
            return  HasMeltingGemByGroup(inst.items[gemId1].group * inst.items[gemId2].group);
               
        }

        public static bool HasMeltingGemByGroup(int group)
        {
            return inst.itemGroup.ContainsKey(group);
        }
    }
