// Stand-in server: the battle's heroes, the calls a hero's client sends to the server (RoleSkillControl, RoleAttribute,
// RoleAttributeBase, SpawnPlayerInGroup), answered on the object of the call (the caster's, the user's) unless named. A
// hero's figures are the game's tables at its level: hero_attr.xml init_data + level x inc_data, paired as LoadHeroAttrInfo
// reads them (0 attack, 1 armor, 2 magic attack, 3 resistance, 4 HP, 5 MP), and the pieces the account wears on it
// (equip.xml), RSBase its speed; a skill's are skills.xml's at the caster's skill level (the up* lists by level). The server
// keeps each hero's HP, MP and life, and each caster's cooldowns.
//   RPC_IncantSkill(skill), RPC_OnFireDownTarget(skill, pos, rot)   RPC_IncantSkill(skill, incantTime) to every fighter,
//                                   after incantTime RPC_IncantSkillOk(skill)
//   RPC_CreatePiece(skill, pos, rot), RPC_CreateTargetPiece(skill, point, target)   a piece of the cast under way, or the
//                                   first of a new cast of a skill off its cooldown (cdtime - upcd; a hero's default skill,
//                                   hero_attr DefaultSkill, 1 / attack speed and no MP, as RS_ArtilleryShell/RS_ArrowShoot;
//                                   another skill costs the hero mp x (0.5 + level / 20) as RS_SkillBase.InitSkillMP:
//                                   RPC_SyncMP(mp)): the same call with a new piece id to every fighter; else (a second
//                                   request of the cast) ignored
//   RPC_DischargeSkill(skill)       a new cast of pieceCount pieces: RPC_DischargeSkill(skill) to the caller (its client
//                                   makes the piece) every dischargeTime / pieceCount, then RPC_DischargeOk(skill) to every
//                                   fighter, as SkillDischarge does stand-alone
//   RPC_DischargeOk(skill)          RPC_DischargeOk(skill) to every fighter
//   RPC_AccontSkillHit(skill, target, rp, piece)   a living hero hit by a hero or a monster (its client judged the hit and
//                                   its falloff rp): hurt = (hurtp (1 + uphurt%) attack (1 - armor) + hurtm (1 - upmp%) magic
//                                   (1 - resistance)) (1 - rp), as RS_SkillBase.DefaultSkillHurt; RPC_SyncOnHurtHP(hp, hurt,
//                                   caster, false) to every fighter on the target's object; at 0 HP it turns beast:
//                                   RPC_OnWaitDead(caster, false), its death comes with RPC_GoDead (BattleService.cs). A
//                                   trap's hits, and hits on a monster or the crystal: BattleServiceField.cs
//   RPC_GoLive(saver)               a beast touched by its camp lives with a third of its HP in PvP, all in PvE, and all
//                                   its MP (RoleAttribute.RPC_OnGoLive stand-alone): RPC_OnGoLive(saver),
//                                   RPC_ResumeHPMP(hp, mp)
//   after a death                   RPC_Relive(RELIVE_SECONDS, deaths: the diamonds of an at-once relive) to the dead one's
//                                   client (an AI's: the client that reported the death), RPC_OnRelive() when the wait is
//                                   over (none in a dungeon)
//   RPC_ReliveLocalPlayer(objid, hero, promptly)   a dead hero, or one that changes hero, at once for its price if
//                                   promptly; RPC_SelectRace(hero) the player's: full HP and MP, RPC_SyncPlayerRole to every
//                                   fighter
//   RPC_GetSyncAttribute(objid)     RPC_SyncAttribute(hp, mp, hpMax, mpMax, speed, speed, attack speed, 0) to the caller
//                                   (speed: RSBase with the hero's speed buff, as RoleAttribute.UpdateAttribute makes it,
//                                   (1 + per) (RSBase + add); attack speed: Attack_Spd raised by strongstar.xml's AttackSpdT,
//                                   as InitAttackSpdT)
//   RPC_SyncPropUse(prop)           a battle item (battle_items.xml) in the account's bag, its group (prop.xml CdId) cool:
//                                   one used up if disposable, an HP/MP item (type 2, 10, 11: effects "hp,mp", each N or
//                                   N%) heals (RPC_ResumeHPMP(hp, mp) to every fighter), a buff item (type 8: effects
//                                   "buff,values") gives the user the buff for the item's time: RPC_AddBuff(buff, time,
//                                   user) to every fighter, RPC_DelBuff(buff) when the time is over (online the client ends
//                                   a buff only when told); RPC_SyncUsePropRlt(0, prop, count left, cooldown) to the caller;
//                                   none: RPC_SyncUsePropRlt(1, prop, 0, 0), cooling: (2, ...)
//   a speed buff's start and end    RPC_SyncServerWalkSpd(speed, speed) to every fighter on the hero's object (the client's
//                                   buff reckons the hero's speed, but the hero moves at the speed SendSpeedChange passes on)
//   RPC_AddBackPackItem(uid, item, count)   a drop picked up goes into the account's bag: RPC_SyncDropInfos(its
//                                   dropinfo.xml droptype, count, item, count) to the caller
// Every second a living hero short of MP regains MP_RESUME: RPC_ResumeMP(mp) to every fighter.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    public enum Life { Live, Beast, Dead }

    public partial class Fighter
    {
        public float hp, mp, hpMax, mpMax;
        public Life life;
        public int killer = -1;                                                  // the hero that made it a beast
        public readonly Dictionary<int, DateTime> itemReady = new Dictionary<int, DateTime>(); // by cooldown group
        public readonly Dictionary<int, int> buffs = new Dictionary<int, int>(); // the buffs on the hero: by id, its start
        public int buffStarts;
    }

    public partial class Battle
    {
        // by caster objid << 32 | skill: when the skill is off cooldown, and the pieces left of its cast
        public readonly Dictionary<long, DateTime> ready = new Dictionary<long, DateTime>();
        public readonly Dictionary<long, int> pieces = new Dictionary<long, int>();
    }

    public static partial class BattleService
    {
        public const float RELIVE_SECONDS = 10f; // RoleAttribute.m_WaitReliveTime: a hero's wait under the stand-alone rules
        public const float MP_RESUME = 60f;      // RoleAttributeBase.m_MPResumeBase: MP a second under the stand-alone rules
        private const int ATTACK = 0, ARMOR = 1, MAGIC = 2, RESIST = 3, HP = 4, MP = 5, PVE_FB = 100;
        private const int BUFF_ITEM = 8;         // BattleItemEffect.EffectType.BIE_ET_ADDBUFF
        private const int MOVE_SPD_BUFF = 38;    // StaticData.BuffIDs.Buff_ChangeMoveSpd: its own m_MS and m_MSPer, which it
        private const float MOVE_SPD = 0f, MOVE_SPD_PER = 0.5f;   // takes when RPC_AddBuff starts it (no values come with it)
        private static int lastPiece;
        private static readonly Timer resume = new Timer(_ => Resume(), null, 1000, 1000);

        // RPC_IncantSkill(skill) from RoleSkillControl.IncantSkill
        private static void RPC_IncantSkill(BattlePeer peer, int skill)
        {
            Battle b = Of(peer);
            XElement row = b == null ? null : SkillRow(b, peer.objid, skill);
            if (b != null && row != null)
            {
                int caster = peer.objid;
                b.SendAll(caster, Call.RPC_IncantSkill, skill, Float(row, "incantTime"));
                Later(b, Float(row, "incantTime"), () => b.SendAll(caster, Call.RPC_IncantSkillOk, skill));
            }
        }

        // RPC_OnFireDownTarget(skill, pos, rot) from RoleSkillControl.FireDown(skill, target): as stand-alone, the incant
        private static void RPC_OnFireDownTarget(BattlePeer peer, int skill, Vec3 pos, Quat rot)
        {
            RPC_IncantSkill(peer, skill);
        }

        // RPC_CreatePiece(skill, pos, rot) from RoleSkillControl.CreatePiece
        private static void RPC_CreatePiece(BattlePeer peer, int skill, Vec3 pos, Quat rot)
        {
            Piece(peer, skill, Call.RPC_CreatePiece, pos, rot);
        }

        // RPC_CreateTargetPiece(skill, point, target objid) from RoleSkillControl.DischargeSkill2 (a following skill)
        private static void RPC_CreateTargetPiece(BattlePeer peer, int skill, Vec3 point, int target)
        {
            Piece(peer, skill, Call.RPC_CreateTargetPiece, point, target);
        }

        // RPC_DischargeSkill(skill) from RoleSkillControl.OnDischargeSkill (a skill of several pieces)
        private static void RPC_DischargeSkill(BattlePeer peer, int skill)
        {
            Battle b = Of(peer);
            XElement row = EconomyTables.Skill(skill);
            int caster = peer.objid, n = row == null ? 0 : Math.Max(1, (int)Float(row, "pieceCount"));
            if (b == null || n == 0)
            {
                return;
            }
            lock (b)
            {
                if (!Cast(b, caster, skill, n))
                {
                    return;
                }
            }
            float each = Float(row, "dischargeTime") / n;
            for (int i = 0; i < n; i++)
            {
                Later(b, i * each, () => peer.Send(caster, Call.RPC_DischargeSkill, skill));
            }
            Later(b, n * each, () => b.SendAll(caster, Call.RPC_DischargeOk, skill));
        }

        // RPC_DischargeOk(skill) from RoleSkillControl.FireUp and SendFollowSkillEnd
        private static void RPC_DischargeOk(BattlePeer peer, int skill)
        {
            Battle b = Of(peer);
            if (b != null)
            {
                b.SendAll(peer.objid, Call.RPC_DischargeOk, skill);
            }
        }

        // a piece of the caster's cast under way, or the first of a new cast: the call back with a new piece id to every fighter
        private static void Piece(BattlePeer peer, int skill, Call call, object at, object aim)
        {
            Battle b = Of(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                long key = (long)peer.objid << 32 | (uint)skill;
                int left;
                DateTime ready;
                bool underWay = b.pieces.TryGetValue(key, out left) && left > 0 && b.ready.TryGetValue(key, out ready) && ready > DateTime.UtcNow;
                if (underWay || Cast(b, peer.objid, skill, 1))
                {
                    b.pieces[key]--;
                    b.SendAll(peer.objid, call, skill, at, aim, Interlocked.Increment(ref lastPiece));
                }
            }
        }

        // a new cast of a skill off its cooldown; a hero pays its MP
        private static bool Cast(Battle b, int caster, int skill, int pieces)
        {
            long key = (long)caster << 32 | (uint)skill;
            XElement row = SkillRow(b, caster, skill);
            DateTime now = DateTime.UtcNow, ready;
            if (row == null || b.ready.TryGetValue(key, out ready) && ready > now)
            {
                return false;
            }
            Fighter f = Hero(b, caster);
            bool main = f != null && Float(EconomyTables.Hero(f.hero), "DefaultSkill") == skill;
            b.ready[key] = now.AddSeconds(main ? 1 / AttackSpeed(f) : Float(row, "cdtime") - Up(row, "upcd", SkillLevel(f, skill)));
            b.pieces[key] = pieces;
            if (f != null && !main)
            {
                f.mp = Math.Max(0f, f.mp - Float(row, "mp") * (0.5f + Level(f) / 20f));
                b.SendAll(caster, Call.RPC_SyncMP, f.mp);
            }
            return true;
        }

        // RPC_AccontSkillHit(skill, target objid, rp, piece) from RoleSkillControl.AccountSkillHit of a hero, a monster or a trap
        private static void RPC_AccontSkillHit(BattlePeer peer, int skill, int target, float rp, int piece)
        {
            Battle b = Of(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                Fighter t = Hero(b, target);
                float? hurt = SkillHurt(b, peer.objid, skill, target, rp);
                if (hurt == null || t != null && t.life != Life.Live)
                {
                    return;
                }
                if (t == null)
                {
                    FieldHurt(b, peer.objid, target, hurt.Value);
                    return;
                }
                t.hp = Math.Max(0f, t.hp - hurt.Value);
                b.SendAll(target, Call.RPC_SyncOnHurtHP, t.hp, hurt.Value, peer.objid, false);
                if (t.hp == 0)
                {
                    t.life = Life.Beast;
                    t.killer = peer.objid;
                    b.SendAll(target, Call.RPC_OnWaitDead, peer.objid, false);
                }
            }
        }

        // RPC_GoLive(saver objid) from the beast's RoleAttribute.GoLive
        private static void RPC_GoLive(BattlePeer peer, int saver)
        {
            Battle b = Of(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                Fighter f = Hero(b, peer.objid);
                if (f != null && f.life == Life.Beast)
                {
                    f.life = Life.Live;
                    f.killer = -1;
                    f.hp = b.IsPvp ? f.hpMax / 3 : f.hpMax;
                    f.mp = f.mpMax;
                    b.SendAll(f.objid, Call.RPC_OnGoLive, saver);
                    b.SendAll(f.objid, Call.RPC_ResumeHPMP, f.hp, f.mp);
                }
            }
        }

        // a death as the clients report it (each one that sees it): the first counts; gives the hero that made it a beast, or
        // the dead itself (RoleAttribute.RPC_GoDead's roleKiller)
        private static bool Dies(Fighter dead, out int maker)
        {
            maker = dead.killer >= 0 ? dead.killer : dead.objid;
            if (dead.life == Life.Dead)
            {
                return false;
            }
            dead.life = Life.Dead;
            dead.hp = 0f;
            return true;
        }

        // after a death: the relive countdown to the dead hero's client, and its relive when the wait is over
        private static void Relive(Fighter dead, BattlePeer reporter)
        {
            BattlePeer owner = dead.peer ?? reporter;
            int death = dead.deaths;
            owner.Send(dead.objid, Call.RPC_Relive, RELIVE_SECONDS, death);
            if (dead.battle.pvpPveFb != PVE_FB)
            {
                Later(dead.battle, RELIVE_SECONDS, () =>
                {
                    if (dead.life == Life.Dead && dead.deaths == death)   // still this death's
                    {
                        owner.Send(dead.objid, Call.RPC_OnRelive);
                    }
                });
            }
        }

        // RPC_ReliveLocalPlayer(objid, hero, promptly) from SpawnPlayerInGroup.ReliveLocalPlayer
        private static void RPC_ReliveLocalPlayer(BattlePeer peer, int objid, int hero, bool promptly)
        {
            Battle b = Of(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                Fighter f = Hero(b, objid);
                if (f != null && (f.life == Life.Dead || hero != f.hero) && (!promptly || Pay(f.account, f.deaths)))
                {
                    Respawn(f, hero);
                }
            }
        }

        // RPC_SelectRace(hero) from SpawnPlayerInGroup.SelectRace, the player's hero
        private static void RPC_SelectRace(BattlePeer peer, int hero)
        {
            Battle b = Of(peer);
            if (b != null && EconomyTables.Hero(hero) != null)
            {
                lock (b)
                {
                    Respawn(peer.fighter, hero);
                }
            }
        }

        private static bool Pay(Account a, int diamonds)
        {
            if (a == null)
            {
                return false;
            }
            lock (a)
            {
                if (a.rmb < diamonds)
                {
                    return false;
                }
                a.rmb -= diamonds;
                return true;
            }
        }

        // the hero at its camp's start, its HP and MP full and its skills cool
        private static void Respawn(Fighter f, int hero)
        {
            Battle b = f.battle;
            f.hero = hero;
            Reset(f);
            new List<long>(b.ready.Keys).FindAll(k => (int)(k >> 32) == f.objid).ForEach(k => b.ready.Remove(k));
            foreach (Fighter to in b.fighters)
            {
                SyncRole(to, f);
            }
        }

        // RPC_GetSyncAttribute(objid) from RoleAttributeBase.SyncAttribute
        private static void RPC_GetSyncAttribute(BattlePeer peer, int objid)
        {
            Battle b = Of(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                Fighter f = Hero(b, objid);
                if (f != null)
                {
                    peer.Send(objid, Call.RPC_SyncAttribute, f.hp, f.mp, f.hpMax, f.mpMax, Speed(f), Speed(f), AttackSpeed(f), 0f);
                }
            }
        }

        // RPC_SyncPropUse(prop) from RoleAttributeBase.UseProp
        private static void RPC_SyncPropUse(BattlePeer peer, int prop)
        {
            Battle b = Of(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                Fighter f = Hero(b, peer.objid);
                XElement row = EconomyTables.Find("battle_items.xml", "item", "id", prop);
                Item owned = null;
                if (f != null && f.account != null && row != null)
                {
                    lock (f.account)
                    {
                        owned = new List<Item>(f.account.bag.Values).Find(it => it.propId == prop && it.count > 0);
                    }
                }
                DateTime now = DateTime.UtcNow, ready;
                XElement item = EconomyTables.Prop(prop);
                int group = item == null ? 0 : EconomyTables.Int(item, "CdId");
                if (owned == null || f.itemReady.TryGetValue(group, out ready) && ready > now)
                {
                    peer.Send(peer.objid, Call.RPC_SyncUsePropRlt, owned == null ? 1 : 2, prop, owned == null ? 0 : owned.count, 0f);
                    return;
                }
                float cooldown = Float(row, "cooldown");
                f.itemReady[group] = now.AddSeconds(cooldown);
                if (EconomyTables.Str(row, "disposable") == "True")
                {
                    lock (f.account)
                    {
                        f.account.TakeItem(owned, 1);
                    }
                }
                Heal(f, row);
                AddBuff(f, row);
                peer.Send(peer.objid, Call.RPC_SyncUsePropRlt, 0, prop, owned.count, cooldown);
            }
        }

        // an HP/MP item's effects "hp,mp" (HP only for type 11, MP only for type 10), each N or N% of the maximum
        private static void Heal(Fighter f, XElement item)
        {
            int type = EconomyTables.Int(item, "type");
            string[] effects = EconomyTables.Str(item, "effects").Split(',');
            if (type != 2 && type != 10 && type != 11)
            {
                return;
            }
            f.hp = Math.Min(f.hpMax, f.hp + (type != 10 ? Amount(effects[0], f.hpMax) : 0f));
            f.mp = Math.Min(f.mpMax, f.mp + (type != 11 && effects.Length > 1 ? Amount(effects[1], f.mpMax) : 0f));
            f.battle.SendAll(f.objid, Call.RPC_ResumeHPMP, f.hp, f.mp);
        }

        // a buff item's buff (BattleItemEffect_AddBuff) on the user for the item's time; a speed buff's speed as it starts and
        // ends
        private static void AddBuff(Fighter f, XElement item)
        {
            if (EconomyTables.Int(item, "type") != BUFF_ITEM)
            {
                return;
            }
            Battle b = f.battle;
            int buff = int.Parse(EconomyTables.Str(item, "effects").Split(',')[0]), start = ++f.buffStarts;
            f.buffs[buff] = start;
            b.SendAll(f.objid, Call.RPC_AddBuff, buff, Float(item, "time"), f.objid);
            SyncSpeed(f, buff);
            Later(b, Float(item, "time"), () =>
            {
                int latest;
                if (f.buffs.TryGetValue(buff, out latest) && latest == start)   // not started anew since
                {
                    f.buffs.Remove(buff);
                    b.SendAll(f.objid, Call.RPC_DelBuff, buff);
                    SyncSpeed(f, buff);
                }
            });
        }

        private static void SyncSpeed(Fighter f, int buff)
        {
            if (buff == MOVE_SPD_BUFF)
            {
                f.battle.SendAll(f.objid, Call.RPC_SyncServerWalkSpd, Speed(f), Speed(f));
            }
        }

        // the hero's walk (and run) speed as RoleAttribute.UpdateAttribute makes it: (1 + per) (RSBase + add), per and add
        // its speed buff's
        private static float Speed(Fighter f)
        {
            bool fast = f.buffs.ContainsKey(MOVE_SPD_BUFF);
            return (1 + (fast ? MOVE_SPD_PER : 0f)) * (Float(EconomyTables.Hero(f.hero), "RSBase") + (fast ? MOVE_SPD : 0f));
        }

        private static float Amount(string effect, float max)
        {
            return effect.EndsWith("%", StringComparison.Ordinal)
                ? max * float.Parse(effect.TrimEnd('%'), CultureInfo.InvariantCulture) / 100f
                : float.Parse(effect, CultureInfo.InvariantCulture);
        }

        // RPC_AddBackPackItem(uid, item, count) from RoleAttribute.OnGetDropInfo
        private static void RPC_AddBackPackItem(BattlePeer peer, int uid, int item, int count)
        {
            Battle b = Of(peer);
            Fighter f = b == null ? null : b.ByUid(uid);
            if (f == null || EconomyTables.Prop(item) == null)
            {
                return;
            }
            lock (f.account)
            {
                f.account.AddItem(item, count);
            }
            XElement drop = EconomyTables.Rows("dropinfo.xml", "item").Find(r => Array.IndexOf(EconomyTables.Ints(r, "itemid", ','), item) >= 0);
            peer.Send(peer.objid, Call.RPC_SyncDropInfos, drop == null ? 0 : EconomyTables.Int(drop, "droptype"), count, item, count);
        }

        // every second: MP_RESUME more to each living hero short of MP
        private static void Resume()
        {
            List<Battle> all;
            lock (battles)
            {
                all = new List<Battle>(battles.Values);
            }
            foreach (Battle b in all)
            {
                lock (b)
                {
                    foreach (Fighter f in b.started && !b.over ? b.fighters : new List<Fighter>())
                    {
                        if (f.life == Life.Live && f.mp < f.mpMax)
                        {
                            f.mp = Math.Min(f.mpMax, f.mp + MP_RESUME);
                            b.SendAll(f.objid, Call.RPC_ResumeMP, f.mp);
                        }
                    }
                }
            }
        }

        // the battle of the call's client while it lasts
        private static Battle Of(BattlePeer peer)
        {
            Fighter me = peer.fighter;
            return me == null || me.battle.over ? null : me.battle;
        }

        // the fighter whose hero is that object (its figures set at the first call), or null
        private static Fighter Hero(Battle b, int objid)
        {
            Fighter f = b.fighters.Find(o => o.objid == objid);
            if (f != null && f.hpMax == 0f)
            {
                Reset(f);
            }
            return f;
        }

        private static void Reset(Fighter f)
        {
            f.hp = f.hpMax = Attr(f, HP);
            f.mp = f.mpMax = Attr(f, MP);
            f.life = Life.Live;
            f.killer = -1;
        }

        private static int Level(Fighter f)
        {
            return f.account != null ? f.account.level : 1;
        }

        // a hero figure at its level with what the account wears on the hero, as RoleAttribute.UpdateEquipValue adds it:
        // equip.xml's HP, MP, SkillDg (to attack) and Attack (to magic attack) × (1 + the piece's level / 10)
        private static float Attr(Fighter f, int figure)
        {
            float value = HeroFigure(EconomyTables.Hero(f.hero), figure, Level(f));
            string field = figure == HP ? "HP" : figure == MP ? "MP" : figure == ATTACK ? "SkillDg" : figure == MAGIC ? "Attack" : null;
            List<Item> worn;
            if (field != null && f.account != null && f.account.worn.TryGetValue(f.hero, out worn))
            {
                foreach (Item it in worn.ToArray())
                {
                    XElement equip = EconomyTables.Find("equip.xml", "equip", "Id", it.propId);
                    value += equip == null ? 0f : Float(equip, field) * (1 + it.level / 10f);
                }
            }
            return value;
        }

        // a hero_attr.xml figure at a level, as the client's LoadHeroAttrXml reads it: init_data[i] + level x inc_data[i]
        private static float HeroFigure(XElement row, int figure, int level)
        {
            return Floats(row, "init_data")[figure] + level * Floats(row, "inc_data")[figure];
        }

        // Attack_Spd raised by strongstar.xml's AttackSpdT at the hero's level, as RoleAttribute.InitAttackSpdT
        private static float AttackSpeed(Fighter f)
        {
            XElement star = EconomyTables.Find("strongstar.xml", "star", "StarLvl", Math.Min(Level(f), 9));
            return Float(EconomyTables.Hero(f.hero), "Attack_Spd") * (1 + (star == null ? 0f : Float(star, "AttackSpdT")));
        }

        private static int SkillLevel(Fighter f, int skill)
        {
            int lvl = 0;
            if (f != null && f.account != null)
            {
                f.account.skillLevels.TryGetValue(skill, out lvl);
            }
            return lvl;
        }

        // a skill's up* list at that level (a monster's skill has none)
        private static float Up(XElement skill, string field, int lvl)
        {
            float[] up = EconomyTables.Str(skill, field).Length == 0 ? new float[0] : Floats(skill, field);
            return lvl < up.Length ? up[lvl] : 0f;
        }

        private static float Float(XElement row, string field)
        {
            return Floats(row, field)[0];
        }

        private static float[] Floats(XElement row, string field)
        {
            return Array.ConvertAll(EconomyTables.Str(row, field).Split(','), v => float.Parse(v, CultureInfo.InvariantCulture));
        }

        // the action after that many seconds, unless the battle is over by then
        private static void Later(Battle b, float seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(Math.Max(0f, seconds))).ContinueWith(_ =>
            {
                lock (b)
                {
                    if (!b.over)
                    {
                        action();
                    }
                }
            });
        }
    }
}
