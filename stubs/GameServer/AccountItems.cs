// Stand-in server: what an account owns: its head image, bag, worn equipment, gem pages, skill levels, traps, item
// cooldowns and recharged amount (its VIP value), in the packed forms the client's PacketItemHelper reads.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Linq;

    public class Item
    {
        public long uuid;
        public int propId;
        public int count;
        public int level;
        public int role = -1;
    }

    public partial class Account
    {
        public const int GEM_PAGES = 3;
        public const int GEM_SLOTS = 5;

        // a new account's bag: propId, count, level (the head piece is for hero 2, whose other pieces it wears)
        private static readonly int[,] STARTER_BAG =
        {
            { 1203, 1, 2 }, { 5001, 5, 1 }, { 5002, 3, 1 }, { 5003, 2, 1 }, { 7001, 3, 1 }, { 7002, 1, 1 },
            { 11001, 10, 1 }, { 14001, 3, 1 }, { 16001, 1, 1 }, { 1, 2, 1 },
        };
        private const int STARTER_NO_WEAR = 3; // the head slot: heroes start without a head piece
        private static readonly int[] STARTER_TRAPS = { 1, 10 }; // trap.xml's "初始拥有" traps
        private static long lastItem = 100000;

        public string headImg = "1";
        public int recharged;
        public readonly Dictionary<long, Item> bag = new Dictionary<long, Item>();
        public readonly Dictionary<int, List<Item>> worn = new Dictionary<int, List<Item>>();
        public readonly int[][] gemPages = new int[GEM_PAGES][];
        public readonly Dictionary<int, int> skillLevels = new Dictionary<int, int>();
        public readonly SortedDictionary<int, int> traps = new SortedDictionary<int, int>();
        public readonly Dictionary<int, DateTime> cooldowns = new Dictionary<int, DateTime>();
        public readonly Dictionary<int, int> shopBought = new Dictionary<int, int>();
        private bool stocked;

        /// <summary>Gives a new account its starting bag, gem pages and traps (once), and each hero it has opened its
        /// starting equipment and skills.</summary>
        public void Stock()
        {
            lock (this)
            {
                foreach (int hero in Heroes())
                {
                    if (!worn.ContainsKey(hero))
                    {
                        OpenHero(hero);
                    }
                }
                if (stocked)
                {
                    return;
                }
                stocked = true;
                for (int i = 0; i < STARTER_BAG.GetLength(0); i++)
                {
                    Item it = AddItem(STARTER_BAG[i, 0], STARTER_BAG[i, 1]);
                    it.level = STARTER_BAG[i, 2];
                }
                for (int p = 0; p < GEM_PAGES; p++)
                {
                    gemPages[p] = new int[GEM_SLOTS];
                }
                foreach (int trap in STARTER_TRAPS)
                {
                    traps[trap] = EconomyTables.Ints(EconomyTables.Trap(trap), "Lev", '|')[0];
                }
            }
        }

        public List<int> Heroes()
        {
            List<int> heroes = new List<int>();
            foreach (string avator in (openAvator ?? string.Empty).Split(':', StringSplitOptions.RemoveEmptyEntries))
            {
                heroes.Add(int.Parse(avator.Split(',')[0]));
            }
            return heroes;
        }

        /// <summary>Opens a hero (bought) with its starting equipment and skills; gives the skills it opened.</summary>
        public string OpenAvatar(int hero)
        {
            openAvator += (openAvator.Length > 0 ? ":" : string.Empty) + hero + ",1";
            return OpenHero(hero);
        }

        // the hero's starting equipment (hero_attr.xml Equip: "pos,propId,...") and its skills open at the account's level;
        // gives the skills opened
        private string OpenHero(int hero)
        {
            XElement row = EconomyTables.Hero(hero);
            List<Item> wearing = new List<Item>();
            int[] equip = EconomyTables.Ints(row, "Equip", ',');
            for (int i = 0; i + 1 < equip.Length; i += 2)
            {
                if (equip[i] != STARTER_NO_WEAR)
                {
                    wearing.Add(new Item { uuid = System.Threading.Interlocked.Increment(ref lastItem), propId = equip[i + 1], count = 1, level = 1, role = hero });
                }
            }
            worn[hero] = wearing;
            return OpenSkills();
        }

        /// <summary>Opens the skills of the account's heroes that its level reaches; gives the newly opened ones
        /// ("role,skillId:lvl" pairs, RpcOpenSkillPush's form).</summary>
        public string OpenSkills()
        {
            List<string> opened = new List<string>();
            foreach (int hero in Heroes())
            {
                foreach (int skillId in EconomyTables.Ints(EconomyTables.Hero(hero), "Skill", ','))
                {
                    if (!skillLevels.ContainsKey(skillId) && EconomyTables.Int(EconomyTables.Skill(skillId), "uselvl") <= level)
                    {
                        skillLevels[skillId] = 0;
                        opened.Add(hero + "," + skillId + ":0");
                    }
                }
            }
            return string.Join(",", opened);
        }

        /// <summary>Adds to the stack of that prop, or a new bag item; gives the item.</summary>
        public Item AddItem(int propId, int count)
        {
            foreach (Item it in bag.Values)
            {
                if (it.propId == propId && EconomyTables.Int(EconomyTables.Prop(propId), "Stacked") > 1)
                {
                    it.count += count;
                    return it;
                }
            }
            Item item = new Item { uuid = System.Threading.Interlocked.Increment(ref lastItem), propId = propId, count = count, level = 1 };
            item.role = EconomyTables.Int(EconomyTables.Prop(propId), "UseRole");
            bag[item.uuid] = item;
            return item;
        }

        /// <summary>Takes count from a bag item (gone at 0).</summary>
        public void TakeItem(Item it, int count)
        {
            it.count -= count;
            if (it.count <= 0)
            {
                it.count = 0;
                bag.Remove(it.uuid);
            }
        }

        /// <summary>An item in PacketItemHelper's 16-char form: each value + 128 as a char (propId, bound, level, -,
        /// count, 5 gems, position, role, 4 time-limit parts).</summary>
        public static string Pack(Item it)
        {
            char[] c = new char[16];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = (char)128;
            }
            c[0] = (char)(it.propId + 128);
            c[2] = (char)(it.level + 128);
            c[4] = (char)(it.count + 128);
            c[11] = (char)(it.role + 128);
            return new string(c);
        }

        /// <summary>A bag row of RpcGetPacketItemBack / RpcPushPacketItemBack: "uuid,packed,16,gained".</summary>
        public static string BagRow(Item it, int gained)
        {
            return it.uuid + "," + Pack(it) + ",16," + gained;
        }

        public string BagRows()
        {
            List<string> rows = new List<string>();
            foreach (Item it in bag.Values)
            {
                rows.Add(BagRow(it, 0));
            }
            return string.Join(";", rows);
        }

        /// <summary>Worn equipment as AvatorItemHelper.InitAvatorEquip reads it: per hero a 3-char head, then 17 chars
        /// an equip (the packed item and its equip position).</summary>
        public string WornRows()
        {
            List<string> roles = new List<string>();
            foreach (int hero in worn.Keys)
            {
                roles.Add(WornRow(hero));
            }
            return string.Join(";", roles);
        }

        /// <summary>One hero's worn equipment in that form (AvatorItemHelper.UpdateEquip's).</summary>
        public string WornRow(int hero)
        {
            StringBuilder s = new StringBuilder();
            s.Append((char)(hero + 128)).Append((char)(worn[hero].Count + 128)).Append((char)128);
            foreach (Item it in worn[hero])
            {
                s.Append(Pack(it)).Append((char)(EquipPos(it.propId) + 128));
            }
            return s.ToString();
        }

        public static int EquipPos(int propId)
        {
            return EconomyTables.Int(EconomyTables.Prop(propId), "EquipType");
        }

        public string GemPageSet()
        {
            return string.Join(":", Array.ConvertAll(gemPages, page => string.Join(",", page)));
        }

        /// <summary>The gem page of the hero in use: its openAvator flag is the page (1..3).</summary>
        public int[] GemPage()
        {
            foreach (string avator in (openAvator ?? string.Empty).Split(':', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] a = avator.Split(',');
                if (a[0] == selectAvator.ToString())
                {
                    return gemPages[Math.Clamp(int.Parse(a[1]), 1, GEM_PAGES) - 1];
                }
            }
            return gemPages[0];
        }

        public string TrapRows()
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<int, int> kv in traps)
            {
                rows.Add(kv.Key + "," + kv.Value);
            }
            return string.Join(":", rows);
        }

        /// <summary>Running item cooldowns as RpcPropCDTime reads them: "cdId,leftMs,cdMs;...".</summary>
        public string CooldownRows(DateTime now)
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<int, DateTime> kv in cooldowns)
            {
                long left = (long)(kv.Value - now).TotalMilliseconds;
                if (left > 0)
                {
                    rows.Add(kv.Key + "," + left + "," + CooldownMs(kv.Key));
                }
            }
            return string.Join(";", rows);
        }

        /// <summary>An item cooldown group's length: battle_items.xml's cooldown of the props in that group (CdId).</summary>
        public static long CooldownMs(int cdId)
        {
            foreach (XElement row in EconomyTables.Rows("battle_items.xml", "item"))
            {
                XElement prop = EconomyTables.Prop(EconomyTables.Int(row, "id"));
                if (prop != null && EconomyTables.Int(prop, "CdId") == cdId)
                {
                    return (long)(float.Parse(EconomyTables.Str(row, "cooldown"), System.Globalization.CultureInfo.InvariantCulture) * 1000);
                }
            }
            return 0;
        }

        /// <summary>The VIP level of the recharged amount: how many of vip.xml's order amounts it reaches.</summary>
        public int VipLevel()
        {
            int lvl = 0;
            foreach (int amount in EconomyTables.Ints(EconomyTables.Rows("vip.xml", "order")[0], "amount", ','))
            {
                lvl += recharged >= amount ? 1 : 0;
            }
            return lvl;
        }
    }
}
