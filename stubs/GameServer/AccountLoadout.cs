// Stand-in server: what an account takes into a battle with a hero: the battle items put into the hero's slots, its worn
// pieces and the skills of its chosen suite, in the forms the client's lobby and RPC_SyncPlayerCamp read.
namespace GameServer
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public partial class Account
    {
        // hero -> slot -> the bag item's uuid
        public readonly Dictionary<int, SortedDictionary<int, long>> fightProps = new Dictionary<int, SortedDictionary<int, long>>();

        /// <summary>Puts a bag item into a hero's battle item slot (uuid 0 empties it); false for an item not in the bag.</summary>
        public bool SetFightProp(int hero, int slot, long uuid)
        {
            if (uuid != 0 && !bag.ContainsKey(uuid))
            {
                return false;
            }
            if (!fightProps.ContainsKey(hero))
            {
                fightProps[hero] = new SortedDictionary<int, long>();
            }
            fightProps[hero][slot] = uuid;
            return true;
        }

        // the hero's slots from the first to the last used, each its bag item (null: empty, or gone from the bag)
        private List<Item> FightItems(int hero)
        {
            List<Item> items = new List<Item>();
            SortedDictionary<int, long> slots;
            if (fightProps.TryGetValue(hero, out slots))
            {
                foreach (KeyValuePair<int, long> slot in slots)
                {
                    while (items.Count < slot.Key)
                    {
                        items.Add(null);
                    }
                    Item it;
                    bag.TryGetValue(slot.Value, out it);
                    items.Add(it);
                }
            }
            return items;
        }

        /// <summary>The battle items of every hero as RpcGetPacketItemBack's second part reads them:
        /// "hero,slot,uuid,propId,count,slot,...;hero,...".</summary>
        public string FightPropRows()
        {
            List<string> rows = new List<string>();
            foreach (int hero in fightProps.Keys)
            {
                List<string> row = new List<string> { hero.ToString() };
                List<Item> items = FightItems(hero);
                for (int slot = 0; slot < items.Count; slot++)
                {
                    Item it = items[slot];
                    row.Add(slot + "," + (it == null ? "0,0,0" : it.uuid + "," + it.propId + "," + it.count));
                }
                rows.Add(string.Join(",", row));
            }
            return string.Join(";", rows);
        }

        /// <summary>The hero's battle items as PlayerInfo.GetPropList reads them: "propId,uuid,count,level" a slot.</summary>
        public string BattleItems(int hero)
        {
            return string.Join(",", FightItems(hero).ConvertAll(it => it == null ? "0,0,0,0" : it.propId + "," + it.uuid + "," + it.count + "," + it.level));
        }

        /// <summary>The hero's worn pieces as AvatorItemHelper.GetAvatorEquipOtherFormat reads them: a piece
        /// "propId,bound,level,-,count,5 gems,position,role,4 time-limit parts,equip position", ';' between pieces.</summary>
        public string BattleEquips(int hero)
        {
            List<string> pieces = new List<string>();
            List<Item> wearing;
            if (worn.TryGetValue(hero, out wearing))
            {
                foreach (Item it in wearing)
                {
                    pieces.Add(string.Join(",", it.propId, 0, it.level, 0, it.count, 0, 0, 0, 0, 0, 0, hero, 0, 0, 0, 0, EquipPos(it.propId)));
                }
            }
            return string.Join(";", pieces);
        }

        /// <summary>The levels of the hero's skills (skills.xml's own skills of the hero, in its order, as the client's
        /// SkillItemHelper.GetGameSkillList lists them): those of the chosen suite the account has opened, 0 the others.</summary>
        public string SkillList(int hero, int suite)
        {
            List<string> levels = new List<string>();
            foreach (XElement skill in EconomyTables.Rows("skills.xml", "skill"))
            {
                int lvl;
                if (EconomyTables.Int(skill, "role") == hero && !bool.Parse(EconomyTables.Str(skill, "defaultskill")))
                {
                    levels.Add(EconomyTables.Int(skill, "suite") == suite && skillLevels.TryGetValue(EconomyTables.Int(skill, "id"), out lvl)
                        ? lvl.ToString() : "0");
                }
            }
            return string.Join(",", levels);
        }
    }
}
