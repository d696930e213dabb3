// Stand-in server: the lobby's item, equipment, gem, trap and skill calls, priced and ruled by the game's tables:
//   at hall login: worn equipment, open skills, gem pages, traps, the bag with the heroes' battle items, running item
//   cooldowns
//   RpcChangeHead(head); RpcChangeEquip(uuid, role) -> RpcChangeEquipBack; RpcUnEquipRing(role, uuid) -> RpcUnEquipRingBack
//   RpcFightUseProp(slot, uuid, role): a battle item into a hero's slot
//   RpcSell(uuid, group, count) -> money, RpcSellBack(succ, uuid, count sold); RpcUse(uuid, group) -> RpcUseBack,
//   RpcPropCDTime (while its group cools: the item unchanged, RpcPushPacketItemBack);
//   RpcPacketTreasureChest / RpcSynthesisKey -> bag changes; RpcMosaicGem, RpcMosaicUninstall, RpcMeltingGem -> gem
//   pages, bag, money; RpcStrengthSkill -> money, diamonds, RpcStrengthSkillBack; RpcStrongTrap -> RpcStrongTrapBack
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public static partial class LobbyService
    {
        // treasure boxes: box propId, the key that opens it, its dropinfo.xml drop list
        private static readonly int[,] BOXES = { { 16001, 14002, 2 } };
        private const int MOJIN = 12; // the item class of 墨晶, what traps are strengthened with

        private static void HallDataItems(Peer peer)
        {
            Account a = peer.account;
            a.Stock();
            lock (a)
            {
                peer.Send("RpcPushAvatorEquip", -1, a.WornRows());
                peer.Send("RpcOpenSkillPush", SkillRows(a), false);
                peer.Send("RpcPushPersonMosaicGem", a.GemPageSet());
                peer.Send("RpcUserTrapPush", a.TrapRows(), false);
                peer.Send("RpcGetPacketItemBack", a.BagRows() + "|" + a.FightPropRows());
                peer.Send("RpcPropCDTime", a.CooldownRows(DateTime.Now));
            }
        }

        private static string SkillRows(Account a)
        {
            List<string> rows = new List<string>();
            foreach (int hero in a.Heroes())
            {
                foreach (int skillId in EconomyTables.Ints(EconomyTables.Hero(hero), "Skill", ','))
                {
                    if (a.skillLevels.ContainsKey(skillId))
                    {
                        rows.Add(hero + "," + skillId + ":" + a.skillLevels[skillId]);
                    }
                }
            }
            return string.Join(",", rows);
        }

        /// <summary>The money bar: RpcNotifyPersonInfo with the account's money and diamonds.</summary>
        public static void SendMoney(Peer peer, Account a)
        {
            Tell(peer, "RpcNotifyPersonInfo", false, false, a.money, a.rmb, string.Empty, string.Empty, -1);
        }

        /// <summary>Bag changes: RpcPushPacketItemBack with the changed items (count 0 removes) and what each gained.</summary>
        public static void SendBag(Peer peer, Dictionary<Item, int> changed)
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<Item, int> kv in changed)
            {
                rows.Add(Account.BagRow(kv.Key, kv.Value));
            }
            peer.Send("RpcPushPacketItemBack", string.Join(";", rows), false, false, false, 0, 0, string.Empty);
        }

        private static Dictionary<Item, int> Changed(Item it, int gained)
        {
            Dictionary<Item, int> d = new Dictionary<Item, int>();
            d[it] = gained;
            return d;
        }

        // RpcChangeHead(head): the head image the player picked
        private static void RpcChangeHead(Peer peer, object[] args)
        {
            if (peer.account != null && Arg.Str(args, 0).Length > 0)
            {
                peer.account.headImg = Arg.Str(args, 0);
            }
        }

        // RpcChangeEquip(itemUUID, role): wear a bag piece on its hero; the piece worn there goes to the bag under
        // that uuid (as the client's PacketItemHelper.ChangeEquip swaps them)
        private static void RpcChangeEquip(Peer peer, object[] args)
        {
            Account a = peer.account;
            long uuid = EconomyArg.Long(args, 0);
            lock (a)
            {
                Item it;
                if (!a.bag.TryGetValue(uuid, out it) || Account.EquipPos(it.propId) == 0)
                {
                    return;
                }
                int hero = it.role > 0 ? it.role : EconomyArg.Int(args, 1);
                List<Item> wearing;
                if (!a.worn.TryGetValue(hero, out wearing))
                {
                    return;
                }
                Item old = wearing.Find(w => Account.EquipPos(w.propId) == Account.EquipPos(it.propId));
                a.bag.Remove(uuid);
                wearing.Remove(old);
                wearing.Add(it);
                it.role = hero;
                if (old != null)
                {
                    old.uuid = uuid;
                    a.bag[uuid] = old;
                }
                peer.Send("RpcChangeEquipBack", uuid, hero, 0, old == null ? 0 : 1, 0L);
            }
        }

        // RpcUnEquipRing(role, itemUUID): the worn piece back to the bag, under the uuid the client knows it by (its
        // AvatorItemHelper keys worn pieces by propId)
        private static void RpcUnEquipRing(Peer peer, object[] args)
        {
            Account a = peer.account;
            int hero = EconomyArg.Int(args, 0);
            long uuid = EconomyArg.Long(args, 1);
            lock (a)
            {
                List<Item> wearing;
                Item it = a.worn.TryGetValue(hero, out wearing) ? wearing.Find(w => w.uuid == uuid || w.propId == uuid) : null;
                if (it == null || a.bag.ContainsKey(uuid))
                {
                    return;
                }
                wearing.Remove(it);
                it.uuid = uuid;
                a.bag[uuid] = it;
                peer.Send("RpcUnEquipRingBack", hero, uuid);
            }
        }

        // RpcFightUseProp(position, itemUUID, role): a bag item into the hero's battle item slot, or the slot emptied (uuid 0);
        // the client sets its own slots (no answer)
        private static void RpcFightUseProp(Peer peer, object[] args)
        {
            lock (peer.account)
            {
                peer.account.SetFightProp(EconomyArg.Int(args, 2), EconomyArg.Int(args, 0), EconomyArg.Long(args, 1));
            }
        }

        // RpcSell(itemUUID, group, count): count -1 sells the stack; the price is prop.xml's SellPrice a piece
        private static void RpcSell(Peer peer, object[] args)
        {
            Account a = peer.account;
            long uuid = EconomyArg.Long(args, 0);
            int count = EconomyArg.Int(args, 2);
            lock (a)
            {
                Item it;
                if (!a.bag.TryGetValue(uuid, out it) || count == 0 || count > it.count)
                {
                    peer.Send("RpcSellBack", false, uuid, 0);
                    return;
                }
                count = count < 0 ? it.count : count;
                a.money += count * EconomyTables.Int(EconomyTables.Prop(it.propId), "SellPrice");
                a.TakeItem(it, count);
                SendMoney(peer, a);
                peer.Send("RpcSellBack", true, uuid, count);
            }
        }

        // RpcUse(itemUUID, group): a usable prop (Operation flag 2) not cooling down; its cooldown group starts; refused, the
        // item comes back as it is (the bag's buttons wait for an answer)
        private static void RpcUse(Peer peer, object[] args)
        {
            Account a = peer.account;
            long uuid = EconomyArg.Long(args, 0);
            lock (a)
            {
                Item it;
                if (!a.bag.TryGetValue(uuid, out it))
                {
                    return;
                }
                XElement prop = EconomyTables.Prop(it.propId);
                int cdId = EconomyTables.Int(prop, "CdId");
                DateTime now = DateTime.Now;
                DateTime end;
                if (!EconomyTables.Can(prop, 2) || (a.cooldowns.TryGetValue(cdId, out end) && end > now))
                {
                    SendBag(peer, Changed(it, 0));
                    return;
                }
                a.TakeItem(it, 1);
                peer.Send("RpcUseBack", string.Empty, uuid, EconomyArg.Int(args, 1));
                long cd = Account.CooldownMs(cdId);
                if (cdId > 0 && cd > 0)
                {
                    a.cooldowns[cdId] = now.AddMilliseconds(cd);
                    peer.Send("RpcPropCDTime", cdId + "," + cd + "," + cd);
                }
            }
        }

        // RpcPacketTreasureChest(boxType, boxUUID, keyType, keyUUID): the box's key opens it; its drop list is rolled
        private static void RpcPacketTreasureChest(Peer peer, object[] args)
        {
            Account a = peer.account;
            lock (a)
            {
                Item box, key;
                if (!a.bag.TryGetValue(EconomyArg.Long(args, 1), out box) || !a.bag.TryGetValue(EconomyArg.Long(args, 3), out key))
                {
                    return;
                }
                int dropId = 0;
                for (int i = 0; i < BOXES.GetLength(0); i++)
                {
                    dropId = BOXES[i, 0] == box.propId && BOXES[i, 1] == key.propId ? BOXES[i, 2] : dropId;
                }
                if (dropId == 0)
                {
                    return;
                }
                Dictionary<Item, int> changed = new Dictionary<Item, int>();
                a.TakeItem(box, 1);
                a.TakeItem(key, 1);
                changed[box] = 0;
                changed[key] = 0;
                int money = Drop(a, dropId, changed);
                if (money > 0)
                {
                    a.money += money;
                    SendMoney(peer, a);
                }
                SendBag(peer, changed);
            }
        }

        // dropinfo.xml: each row drops at its droprate one of its itemids, dropnum "min,max" of it (droptype 2: money)
        private static int Drop(Account a, int dropId, Dictionary<Item, int> changed)
        {
            int money = 0;
            Random random = new Random((int)a.uid + a.bag.Count);
            foreach (XElement drop in EconomyTables.Rows("dropinfo.xml", "drop"))
            {
                if (EconomyTables.Int(drop, "id") != dropId)
                {
                    continue;
                }
                foreach (XElement row in drop.Elements("item"))
                {
                    if (random.NextDouble() >= double.Parse(EconomyTables.Str(row, "droprate"), System.Globalization.CultureInfo.InvariantCulture))
                    {
                        continue;
                    }
                    int[] ids = EconomyTables.Ints(row, "itemid", ',');
                    int[] num = EconomyTables.Ints(row, "dropnum", ',');
                    int n = random.Next(num[0], num[num.Length - 1] + 1);
                    if (EconomyTables.Int(row, "droptype") == 2)
                    {
                        money += n;
                        continue;
                    }
                    Item it = a.AddItem(ids[random.Next(ids.Length)], n);
                    int before;
                    changed.TryGetValue(it, out before);
                    changed[it] = before + n;
                }
            }
            return money;
        }

        // RpcSynthesisKey(keyUUID): synthesisKey.xml's needAmount keys of that kind make one of its newKeyId
        private static void RpcSynthesisKey(Peer peer, object[] args)
        {
            Account a = peer.account;
            lock (a)
            {
                Item key;
                if (!a.bag.TryGetValue(EconomyArg.Long(args, 0), out key))
                {
                    return;
                }
                XElement row = EconomyTables.Find("synthesisKey.xml", "key", "keyId", key.propId);
                int need = row == null ? 0 : EconomyTables.Int(row, "needAmount");
                if (row == null || key.count < need)
                {
                    return;
                }
                a.TakeItem(key, need);
                Dictionary<Item, int> changed = Changed(key, 0);
                changed[a.AddItem(EconomyTables.Int(row, "newKeyId"), 1)] = 1;
                SendBag(peer, changed);
            }
        }

        // RpcMosaicGem(itemUUID, gemIdx): the gem goes into that slot of the page of the hero in use (the gem there
        // goes back to the bag)
        private static void RpcMosaicGem(Peer peer, object[] args)
        {
            Account a = peer.account;
            int slot = EconomyArg.Int(args, 1);
            lock (a)
            {
                Item gem;
                if (!a.bag.TryGetValue(EconomyArg.Long(args, 0), out gem) || slot < 0 || slot >= Account.GEM_SLOTS
                    || EconomyTables.Int(EconomyTables.Prop(gem.propId), "ItemClass") != 7)
                {
                    peer.Send("RpcMosaicGemBack", "FAIL");
                    return;
                }
                int[] page = a.GemPage();
                Dictionary<Item, int> changed = Changed(gem, 0);
                if (page[slot] != 0)
                {
                    changed[a.AddItem(page[slot], 1)] = 1;
                }
                page[slot] = gem.propId;
                a.TakeItem(gem, 1);
                peer.Send("RpcMosaicGemBack", string.Empty);
                peer.Send("RpcPushPersonMosaicGem", a.GemPageSet());
                SendBag(peer, changed);
            }
        }

        // RpcMosaicUninstall(idx): the gem of that slot back to the bag
        private static void RpcMosaicUninstall(Peer peer, object[] args)
        {
            Account a = peer.account;
            int slot = EconomyArg.Int(args, 0);
            lock (a)
            {
                int[] page = a.GemPage();
                if (slot < 0 || slot >= Account.GEM_SLOTS || page[slot] == 0)
                {
                    return;
                }
                Item it = a.AddItem(page[slot], 1);
                page[slot] = 0;
                peer.Send("RpcMosaicCancelGemBack");
                peer.Send("RpcPushPersonMosaicGem", a.GemPageSet());
                SendBag(peer, Changed(it, 1));
            }
        }

        // RpcMeltingGem(meltingCnt, gemUUID1, gemUUID2): two meltable gems whose meltingGem.xml groups multiply to a
        // melting group make that group's gem, meltingCnt times; each melt costs the group's NeedMoney at the gems' level
        private static void RpcMeltingGem(Peer peer, object[] args)
        {
            Account a = peer.account;
            int times = Math.Max(1, EconomyArg.Int(args, 0));
            lock (a)
            {
                Item g1, g2;
                if (!a.bag.TryGetValue(EconomyArg.Long(args, 1), out g1) || !a.bag.TryGetValue(EconomyArg.Long(args, 2), out g2))
                {
                    return;
                }
                XElement melt = EconomyTables.Rows("meltingGem.xml", "gem").Find(r => EconomyTables.Str(r, "Key") == "2"
                    && EconomyTables.Int(r, "Group") == GemGroup(g1.propId) * GemGroup(g2.propId));
                bool stack = g1 == g2;
                if (melt == null || g1.count < (stack ? 2 * times : times) || g2.count < times)
                {
                    return;
                }
                int[] prices = EconomyTables.Ints(melt, "NeedMoney", ',');
                int lvl = EconomyTables.Int(EconomyTables.Prop(g1.propId), "Level");
                int cost = prices[Math.Min(lvl, prices.Length) - 1] * times;
                if (a.money < cost)
                {
                    return;
                }
                a.money -= cost;
                a.TakeItem(g1, times);
                a.TakeItem(g2, times);
                Dictionary<Item, int> changed = Changed(g1, 0);
                changed[g2] = 0;
                changed[a.AddItem(EconomyTables.Int(melt, "GemId"), times)] = times;
                SendMoney(peer, a);
                SendBag(peer, changed);
                peer.Send("RpcMeltingGemBack");
            }
        }

        // meltingGem.xml Key 1 rows: a gem id range "a-b" and its group
        private static int GemGroup(int gemId)
        {
            foreach (XElement r in EconomyTables.Rows("meltingGem.xml", "gem"))
            {
                string[] range = EconomyTables.Str(r, "GemId").Split('-');
                if (EconomyTables.Str(r, "Key") == "1" && gemId >= int.Parse(range[0]) && gemId <= int.Parse(range[range.Length - 1]))
                {
                    return EconomyTables.Int(r, "Group");
                }
            }
            return 0;
        }

        // RpcStrengthSkill(hero, skillId): one level up, below the top level (uphurt has a value for each level from
        // 0); the next level n costs upNeedMny[n-1] money and upNeedRmb[n-1] diamonds
        private static void RpcStrengthSkill(Peer peer, object[] args)
        {
            Account a = peer.account;
            int hero = EconomyArg.Int(args, 0);
            int skillId = EconomyArg.Int(args, 1);
            lock (a)
            {
                XElement skill = EconomyTables.Skill(skillId);
                int lvl;
                bool ok = skill != null && EconomyTables.Int(skill, "role") == hero && a.skillLevels.TryGetValue(skillId, out lvl)
                    && lvl + 1 < EconomyTables.Ints(skill, "uphurt", ',').Length
                    && a.money >= EconomyTables.Ints(skill, "upNeedMny", ',')[lvl]
                    && a.rmb >= EconomyTables.Ints(skill, "upNeedRmb", ',')[lvl];
                if (ok)
                {
                    lvl = a.skillLevels[skillId];
                    a.money -= EconomyTables.Ints(skill, "upNeedMny", ',')[lvl];
                    a.rmb -= EconomyTables.Ints(skill, "upNeedRmb", ',')[lvl];
                    a.skillLevels[skillId] = lvl + 1;
                    SendMoney(peer, a);
                }
                peer.Send("RpcStrengthSkillBack", hero, skillId.ToString(), ok);
            }
        }

        // RpcStrongTrap(trapId): one level up within the trap's Lev list, or at its top into NextLvlId at that trap's
        // first level; the level reached costs its LevGold money and UseMoJin 墨晶 (MOJIN items), index (lvl - 1) % 3
        private static void RpcStrongTrap(Peer peer, object[] args)
        {
            Account a = peer.account;
            int trapId = EconomyArg.Int(args, 0);
            lock (a)
            {
                int lvl;
                XElement trap = EconomyTables.Trap(trapId);
                if (trap == null || !a.traps.TryGetValue(trapId, out lvl))
                {
                    peer.Send("RpcStrongTrapBack", "FAIL");
                    return;
                }
                int[] levs = EconomyTables.Ints(trap, "Lev", '|');
                int nextId = lvl < levs[levs.Length - 1] ? trapId : EconomyTables.Int(trap, "NextLvlId");
                XElement next = nextId == trapId ? trap : EconomyTables.Trap(nextId);
                int nextLvl = nextId == trapId ? lvl + 1 : next == null ? 0 : EconomyTables.Ints(next, "Lev", '|')[0];
                if (next == null)
                {
                    peer.Send("RpcStrongTrapBack", "FAIL");
                    return;
                }
                int gold = EconomyTables.Ints(next, "LevGold", '|')[(nextLvl - 1) % 3];
                int mojin = EconomyTables.Ints(next, "UseMoJin", '|')[(nextLvl - 1) % 3];
                Item stone = a.bag.Values.FirstOrDefault(it => EconomyTables.Int(EconomyTables.Prop(it.propId), "ItemClass") == MOJIN);
                if (a.money < gold || stone == null || stone.count < mojin)
                {
                    peer.Send("RpcStrongTrapBack", "FAIL");
                    return;
                }
                a.money -= gold;
                a.TakeItem(stone, mojin);
                a.traps.Remove(trapId);
                a.traps[nextId] = nextLvl;
                SendMoney(peer, a);
                SendBag(peer, Changed(stone, 0));
                peer.Send("RpcStrongTrapBack", "SUCC");
            }
        }
    }

    // the arguments of a call as numbers, whatever tag they came with
    public static class EconomyArg
    {
        public static int Int(object[] args, int i)
        {
            int v;
            return i < args.Length && args[i] != null && int.TryParse(Convert.ToString(args[i]), out v) ? v : 0;
        }

        public static long Long(object[] args, int i)
        {
            long v;
            return i < args.Length && args[i] != null && long.TryParse(Convert.ToString(args[i]), out v) ? v : 0;
        }
    }
}
