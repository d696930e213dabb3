// Stand-in server: the game's own tables (src/Resources/Config/GUI/*.xml) read for the economy calls: items, skills,
// traps, tasks, activity, achievements, drops, keys, gems, item cooldowns, VIP amounts, level unlocks, sign-in awards.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Linq;

    public static class EconomyTables
    {
        private static readonly Dictionary<string, List<XElement>> cache = new Dictionary<string, List<XElement>>();

        /// <summary>The rows (elements named row) of a table file.</summary>
        public static List<XElement> Rows(string file, string row)
        {
            lock (cache)
            {
                List<XElement> rows;
                if (!cache.TryGetValue(file + "/" + row, out rows))
                {
                    rows = new List<XElement>(XElement.Load(MapTable.Locate(file)).Descendants(row));
                    cache[file + "/" + row] = rows;
                }
                return rows;
            }
        }

        /// <summary>A field of a row: its child element or its attribute of that name, or "" when it has none.</summary>
        public static string Str(XElement row, string field)
        {
            XElement e = row.Element(field);
            if (e != null)
            {
                return e.Value;
            }
            XAttribute a = row.Attribute(field);
            return a == null ? string.Empty : a.Value;
        }

        public static int Int(XElement row, string field)
        {
            int v;
            return int.TryParse(Str(row, field), out v) ? v : 0;
        }

        public static int[] Ints(XElement row, string field, char separator)
        {
            string s = Str(row, field);
            return s.Length == 0 ? new int[0] : Array.ConvertAll(s.Split(separator), v => (int)float.Parse(v, CultureInfo.InvariantCulture));
        }

        /// <summary>The row whose field holds the value, or null.</summary>
        public static XElement Find(string file, string row, string field, int value)
        {
            return Rows(file, row).Find(r => Str(r, field) == value.ToString());
        }

        public static XElement Prop(int propId)
        {
            return Find("prop.xml", "prop", "Id", propId);
        }

        /// <summary>An item flag of prop.xml's Operation (0 bound, 1 discard, 2 use, 3 synthesis, 4 melting, 6 used up).</summary>
        public static bool Can(XElement prop, int flag)
        {
            string op = Str(prop, "Operation");
            return flag < op.Length && op[flag] == '1';
        }

        public static XElement Skill(int skillId)
        {
            return Find("skills.xml", "skill", "id", skillId);
        }

        public static XElement Trap(int trapId)
        {
            return Find("trap.xml", "trap", "Id", trapId);
        }

        public static XElement Hero(int hero)
        {
            return Find("hero_attr.xml", "hero", "Id", hero);
        }
    }
}
