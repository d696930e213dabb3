// Stand-in server: the battle's field, its traps, monster waves, crystal, capture points, springs and drops. The
// client runs the monsters' brains on the client that hosts them (the roomer's) and judges the hits; the server places,
// paces, keeps the monsters' HP and the crystal's, and relays. Objects it creates are numbered from FIRST_FIELD_OBJID.
//   RPC_GetDifficultyMode(objid)        RPC_OnGetDifficultyMode(room's difficulty) to object 0 of the caller; PvE: the
//                                       crystal's health RPC_SyncGuardHp(hp, GUARD_HP) to it, object 1
//   RPC_SetATrap(grid, trap, idx, part, rotate)  a trap of trap.xml on a free grid place, at the setter's trap level:
//                                       RPC_OnSetATrap(setter, grid, trap, idx, part, rotate, objid, objid) to every fighter,
//                                       object 1. Its skill (RS_TrapSting and the others, not in skills.xml) is cast at once
//                                       and cools down for its trap.xml CDTime at that level (BattleServiceHeroes.cs casts)
//   RPC_SellTrap() on a trap            its owner's: RPC_OnSellTrap() to every fighter on the trap's object
//   RPC_StartSpawnMonster(objid)        PvE: RPC_SyncFightState(objid, ready, players) to every fighter; all ready: the
//                                       map's next wave at the room's difficulty (Config/monster/spawnmonster_<map>_<spawn>
//                                       .xml), RPC_SyncMonster(host, spawn, 0, objid, wave, monster camp, prefab,
//                                       difficulty, position, 0, brain, path) to every fighter, object 1, Time / (Count *
//                                       prefabs) seconds apart; each with the HP of its monster_attr row at the row's Lv
//   RPC_AccontSkillHit(skill, target, rp, piece) of a trap, or on a monster or the crystal (BattleServiceHeroes.cs)
//                                       hurt: a trap's its trap.xml Effect1 at its level (the slow trap's: none), a skill's
//                                       as a hero's (a monster's figures: monster_attr at its level, the crystal's: none).
//                                       A monster: RPC_SyncOnHurtHP(hp, hurt, caster, false) to every fighter on it; at 0 HP
//                                       RPC_MonsterGoDead(the hero that killed it, a trap's owner). The crystal (PvE):
//                                       RPC_SyncGuardHp(hp, GUARD_HP) to every fighter, object 1; at 0 the client ends
//                                       the battle lost (RPC_PVEGameOver)
//   RPC_OnMonsterCross(monster)         RPC_OnDoMonsterCross(monster) to every fighter, object 1; the crystal loses the
//                                       monster's monster_attr consumechickenhp: RPC_SyncGuardHp(hp, GUARD_HP)
//   RPC_MA_AutoDead() on a monster      RPC_MA_AutoDead() to every fighter on the monster's object
//   a wave out and its monsters dead, the crystal standing: RPC_NoticeSpawnNextWave(the next wave's NextTime, its number,
//                                       difficulty) to every fighter, object 1, and that wave when the time is out (or
//                                       all are ready sooner); after the last wave the battle is won (RPC_SyncPveResult,
//                                       BattleService.cs)
//   RPC_OnTriggerCharacterDead() on a role  a monster as RPC_MA_AutoDead, a hero as its RPC_GoDead(-1)
//   RPC_OnPlayerCarrier(down)           RPC_OnPlayerCarrierBack(!down) to every fighter on the hero's object
//   RPC_OnTriggerEnter/Exit(point, objid)  occupy rooms: the fighter stands on the capture point or leaves it; each
//                                       second the point moves OCCUPY_SPEED toward the camp with more fighters on it (red
//                                       to -OCCUPY_MAX, blue to +OCCUPY_MAX): RPC_OnSyncOccupyProgress(point, progress) to
//                                       every fighter, object 1; past OCCUPY_LINE the point is the camp's and scores it a
//                                       point a second, RPC_SyncGroupScore("1,red,2,blue")
//   RPC_SOC_DoEffect(spring, objid)     a spring standing by: RPC_SOC_OnDoEffect(spring) to every fighter, object 1, the
//                                       hero filled to its HP and MP with the pieces it wears (BattleServiceHeroes.cs),
//                                       RPC_ResumeHPMP(hp, mp) on its object; SpringCooldown seconds later
//                                       RPC_OnScenesObjCoolDown(spring)
//   RPC_SyncGetDropInfo(uuid) on a hero a drop not picked yet: RPC_SyncGetDropInfo(uuid) to every fighter on the hero
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Xml.Linq;

    // what a battle's field holds
    public class Field
    {
        public int nextObjid = BattleService.FIRST_FIELD_OBJID;
        public readonly Dictionary<int, int[]> traps = new Dictionary<int, int[]>();    // objid: owner, grid, idx, part, trap, level
        public readonly Dictionary<int, Monster> monsters = new Dictionary<int, Monster>(); // objid: a living monster
        public readonly HashSet<int> ready = new HashSet<int>();
        public readonly HashSet<long> picked = new HashSet<long>();
        public readonly HashSet<int> cooling = new HashSet<int>();
        public readonly Dictionary<int, float> points = new Dictionary<int, float>();     // capture point: progress
        public readonly Dictionary<int, int> standing = new Dictionary<int, int>();       // fighter objid: point
        public int wave, killed, guardHp = BattleService.GUARD_HP;
        public bool spawning;
        public Timer occupy;
    }

    // a monster of the waves: its monster_attr row, its level (its spawn row's Lv), its HP
    public class Monster
    {
        public XElement attr;
        public int level;
        public float hp;
        public bool crossed;
    }

    public static partial class BattleService
    {
        public const int FIRST_FIELD_OBJID = 1000, GUARD_HP = 100, MONSTER_CAMP = 8;
        public const int CRYSTAL = 51;          // the crystal's objid, as RPC_SyncGuardHp registers it (CampCrystalAttribute)
        private const int TRAP_SLOW = 10009;    // StaticData.RoleSkills.RS_TrapSlow: its hit slows (a buff), it hurts nothing
        public static int SpringCooldown = 50;    // seconds, as ScenesObjControl.m_CDTime
        public const float OCCUPY_LINE = 5f, OCCUPY_MAX = 10f, OCCUPY_SPEED = 1f;
        private const int OCCUPY = 1;   // PVP_MODE.OCCUPY
        private static readonly ConditionalWeakTable<Battle, Field> fields = new ConditionalWeakTable<Battle, Field>();

        private static Field FieldOf(Battle b)
        {
            return fields.GetValue(b, _ => new Field());
        }

        // the caller's battle while it runs, else null
        private static Battle Running(BattlePeer peer)
        {
            Fighter me = peer.fighter;
            return me != null && me.battle.started && !me.battle.over ? me.battle : null;
        }

        // RPC_GetDifficultyMode(objid) from MonsterSpawnTF once the group is in
        private static void RPC_GetDifficultyMode(BattlePeer peer, int objid)
        {
            Fighter me = peer.fighter;
            if (me == null)
            {
                return;
            }
            me.Send(0, Call.RPC_OnGetDifficultyMode, me.battle.gameMode);
            if (!me.battle.IsPvp)
            {
                me.Send(1, Call.RPC_SyncGuardHp, FieldOf(me.battle).guardHp, GUARD_HP);
            }
        }

        // RPC_SetATrap(grid id, trap id, cell, corner, rotation) from TrapGridComponent
        private static void RPC_SetATrap(BattlePeer peer, int grid, int trap, int idx, int part, int rotate)
        {
            Battle b = Running(peer);
            if (b == null || EconomyTables.Trap(trap) == null)
            {
                return;
            }
            lock (b)
            {
                Field field = FieldOf(b);
                foreach (int[] t in field.traps.Values)
                {
                    if (t[1] == grid && t[2] == idx && t[3] == part)
                    {
                        return;
                    }
                }
                int objid = field.nextObjid++, level;
                lock (peer.fighter.account)
                {
                    peer.fighter.account.traps.TryGetValue(trap, out level);
                }
                field.traps[objid] = new[] { peer.fighter.objid, grid, idx, part, trap, level };
                b.SendAll(1, Call.RPC_OnSetATrap, peer.fighter.objid, grid, trap, idx, part, rotate, objid, objid);
            }
        }

        // RPC_SellTrap() from the trap's owner, on the trap
        private static void RPC_SellTrap(BattlePeer peer)
        {
            Battle b = Running(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                int[] t;
                Field field = FieldOf(b);
                if (field.traps.TryGetValue(peer.objid, out t) && t[0] == peer.fighter.objid)
                {
                    field.traps.Remove(peer.objid);
                    b.SendAll(peer.objid, Call.RPC_OnSellTrap);
                }
            }
        }

        // RPC_StartSpawnMonster(objid): the fighter is ready for the next wave (its start button or its countdown)
        private static void RPC_StartSpawnMonster(BattlePeer peer, int objid)
        {
            Battle b = Running(peer);
            if (b == null || b.IsPvp)
            {
                return;
            }
            lock (b)
            {
                Field field = FieldOf(b);
                List<Fighter> players = b.fighters.FindAll(f => f.account != null && !f.left);
                field.ready.Add(peer.fighter.objid);
                int ready = players.FindAll(f => field.ready.Contains(f.objid)).Count;
                b.SendAll(1, Call.RPC_SyncFightState, peer.fighter.objid, ready, players.Count);
                if (ready == players.Count)
                {
                    NextWave(b, field);
                }
            }
        }

        // the field's next wave, unless one is coming out, its monsters hosted by the first player's client
        private static void NextWave(Battle b, Field field)
        {
            Fighter host = b.fighters.Find(f => f.account != null && !f.left);
            List<Tuple<int, XElement>> wave = field.spawning || host == null ? null : Wave(b, field.wave);
            if (wave != null)
            {
                field.ready.Clear();
                field.spawning = true;
                new Thread(() => Spawn(b, field, host.objid, wave)) { IsBackground = true }.Start();
            }
        }

        // a wave's rows at the room's difficulty, each with its spawn point's id; null past the last wave
        private static List<Tuple<int, XElement>> Wave(Battle b, int wave)
        {
            string mode = ((Difficulty)Math.Clamp(b.gameMode, 0, 2)).ToString(), prefix = "spawnmonster_" + b.mapId + "_";
            List<Tuple<int, XElement>> rows = new List<Tuple<int, XElement>>();
            string folder = Path.Combine(Path.GetDirectoryName(MapTable.Locate("mapinfo.xml")), "..", "monster");
            foreach (string file in Directory.GetFiles(folder, prefix + "*.xml"))
            {
                int spawn = int.Parse(Path.GetFileNameWithoutExtension(file).Substring(prefix.Length));
                List<string> waves = new List<string>();
                foreach (XElement row in EconomyTables.Rows(Path.Combine("..", "monster", Path.GetFileName(file)), "spawn"))
                {
                    string id = EconomyTables.Str(row, "WavId");
                    if (EconomyTables.Str(row, "Mode") == mode && !waves.Contains(id))
                    {
                        waves.Add(id);
                    }
                    if (EconomyTables.Str(row, "Mode") == mode && waves.IndexOf(id) == wave)
                    {
                        rows.Add(Tuple.Create(spawn, row));
                    }
                }
            }
            return rows.Count > 0 ? rows : null;
        }

        private enum Difficulty { Easy, Normal, Hard }

        // the wave's monsters, one after another, its rows' monsters hosted by the host's client
        private static void Spawn(Battle b, Field field, int host, List<Tuple<int, XElement>> rows)
        {
            int wave = field.wave;
            foreach (Tuple<int, XElement> spawnRow in rows)
            {
                XElement row = spawnRow.Item2;
                string[] names = EconomyTables.Str(row, "MonsterPrefabName").Split(',');
                string[] brains = EconomyTables.Str(row, "BrainID").Split(',');
                string[] paths = EconomyTables.Str(row, "PathId").Split(',');
                string[] at = EconomyTables.Str(row, "Position").Split(':');
                int count = EconomyTables.Int(row, "Count");
                float time = float.Parse(EconomyTables.Str(row, "Time"), CultureInfo.InvariantCulture);
                for (int n = 0; n < count * names.Length && !b.over; n++)
                {
                    int k = n % names.Length;
                    float[] p = Array.ConvertAll(at[n % at.Length].Split(','), v => float.Parse(v, CultureInfo.InvariantCulture));
                    lock (b)
                    {
                        int objid = field.nextObjid++;
                        field.monsters[objid] = NewMonster(names[k], EconomyTables.Int(row, "Lv"));
                        b.SendAll(1, Call.RPC_SyncMonster, host, spawnRow.Item1, 0, objid, wave, MONSTER_CAMP, names[k],
                            b.gameMode, new Vec3(p[0], p[1], p[2]), 0f, int.Parse(brains[brains.Length == names.Length ? k : 0]),
                            int.Parse(paths[paths.Length == names.Length ? k : 0]));
                    }
                    Thread.Sleep((int)(time * 1000 / (count * names.Length)));
                }
            }
            lock (b)
            {
                field.wave++;
                field.spawning = false;
                Cleared(b, field);
            }
        }

        // a monster of a spawn row at its level (MonsterAttribute.InitMonsterAttribute), its HP full
        private static Monster NewMonster(string prefab, int level)
        {
            Monster m = new Monster();
            m.attr = EconomyTables.Rows("monster_attr.xml", "monster").Find(r => EconomyTables.Str(r, "name") == prefab);
            m.level = level;
            m.hp = Figure(m, HP);
            return m;
        }

        // a monster's figure (ATTACK, ARMOR, MAGIC, RESIST, HP) at its level as MonsterItem gives it from monster_attr: base +
        // level x upgrade (the magic attack, skillap, does not grow)
        private static float Figure(Monster m, int figure)
        {
            string[] bases = { "apbase", "armor", "skillap", "res", "hpbase" }, ups = { "apupgrade", "armorupgrade", null, "resupgrade", "hpupgrade" };
            return m.attr == null ? 0f : Float(m.attr, bases[figure]) + (ups[figure] == null ? 0f : m.level * Float(m.attr, ups[figure]));
        }

        // a role's figure: a hero's (Attr), a monster's, none for another (the crystal)
        private static float Figure(Battle b, int objid, int figure)
        {
            Monster m;
            Fighter f = Hero(b, objid);
            return f != null ? Attr(f, figure) : FieldOf(b).monsters.TryGetValue(objid, out m) ? Figure(m, figure) : 0f;
        }

        // a trap's trap.xml figure ("a|b|c": Effect1, CDTime) at its owner's trap level, as TrapItemHelper.GetTrapCDTime and
        // RS_TrapWallSting read it; none below level 1
        private static float TrapFigure(int[] trap, string field)
        {
            string[] values = EconomyTables.Str(EconomyTables.Trap(trap[4]), field).Split('|');
            int i = trap[5] > 0 ? (trap[5] - 1) % 3 : -1;
            return i >= 0 && i < values.Length ? float.Parse(values[i], CultureInfo.InvariantCulture) : 0f;
        }

        // a skill's row: skills.xml's, a trap's skill's its trap's: cast at once, cooling down for its CDTime
        private static XElement SkillRow(Battle b, int caster, int skill)
        {
            int[] trap;
            return FieldOf(b).traps.TryGetValue(caster, out trap)
                ? new XElement("skill", new XElement("incantTime", 0), new XElement("cdtime", TrapFigure(trap, "CDTime")))
                : EconomyTables.Skill(skill);
        }

        // a hit's hurt, null for no skill or a caster not on the field: a trap's its Effect1 (RS_TrapWallSting: no armor
        // relief), the slow trap's none; a skill's as RS_SkillBase.DefaultSkillHurt: (hurtp (1 + uphurt%) attack (1 - armor)
        // + hurtm (1 - upmp%) magic (1 - resistance)) (1 - rp), at the caster's skill level (a monster's: 0)
        private static float? SkillHurt(Battle b, int caster, int skill, int target, float rp)
        {
            int[] trap;
            Field field = FieldOf(b);
            XElement row = EconomyTables.Skill(skill);
            Fighter c = Hero(b, caster);
            if (field.traps.TryGetValue(caster, out trap))
            {
                return skill == TRAP_SLOW ? (float?)null : TrapFigure(trap, "Effect1");
            }
            if (row == null || c == null && !field.monsters.ContainsKey(caster))
            {
                return null;
            }
            int lvl = SkillLevel(c, skill);
            return (Float(row, "hurtp") * (1 + Up(row, "uphurt", lvl) / 100) * Figure(b, caster, ATTACK) * (1 - Figure(b, target, ARMOR))
                + Float(row, "hurtm") * (1 - Up(row, "upmp", lvl) / 100) * Figure(b, caster, MAGIC) * (1 - Figure(b, target, RESIST)))
                * (1 - Math.Clamp(rp, 0f, 1f));
        }

        // a hit on a monster or on the crystal (RPC_AccontSkillHit): the monster's HP or the crystal's goes down
        private static void FieldHurt(Battle b, int caster, int target, float hurt)
        {
            Monster m;
            int[] trap;
            Field field = FieldOf(b);
            if (field.monsters.TryGetValue(target, out m))
            {
                m.hp = Math.Max(0f, m.hp - hurt);
                b.SendAll(target, Call.RPC_SyncOnHurtHP, m.hp, hurt, caster, false);
                if (m.hp == 0)
                {
                    field.killed++;
                    field.monsters.Remove(target);
                    b.SendAll(target, Call.RPC_MonsterGoDead, field.traps.TryGetValue(caster, out trap) ? trap[0] : caster);
                    Cleared(b, field);
                }
            }
            else if (target == CRYSTAL && !b.IsPvp && field.guardHp > 0)
            {
                field.guardHp = Math.Max(0, field.guardHp - (int)Math.Round(hurt));
                b.SendAll(1, Call.RPC_SyncGuardHp, field.guardHp, GUARD_HP);
            }
        }

        // a wave out and none of its monsters left, the crystal standing: the next wave's countdown, its row's NextTime, told
        // to every fighter, and the wave when it ends (sooner if every player starts it); after the last wave the battle is
        // won (the client's MonsterSpawnTF.OnMonsterDead does both so stand-alone, where it spawns the waves itself), the
        // roomer reporting it
        private static void Cleared(Battle b, Field field)
        {
            if (field.spawning || field.monsters.Count > 0 || field.guardHp == 0)
            {
                return;
            }
            List<Tuple<int, XElement>> next = Wave(b, field.wave);
            if (next == null)
            {
                PveOver(b, b.fighters.Find(f => f.roomer), field.guardHp, field.killed);
                return;
            }
            int wave = field.wave, time = EconomyTables.Int(next[0].Item2, "NextTime");
            b.SendAll(1, Call.RPC_NoticeSpawnNextWave, time, wave, b.gameMode);
            Later(b, time, () => { if (field.wave == wave) NextWave(b, field); });
        }

        // RPC_OnMonsterCross(monster objid) from the crystal's MonsterTargetPosition
        private static void RPC_OnMonsterCross(BattlePeer peer, int monster)
        {
            Battle b = Running(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                Monster m;
                Field field = FieldOf(b);
                if (field.monsters.TryGetValue(monster, out m) && !m.crossed)
                {
                    m.crossed = true;            // it dies next (RPC_MA_AutoDead)
                    field.guardHp = Math.Max(0, field.guardHp - (m.attr == null ? 0 : EconomyTables.Int(m.attr, "consumechickenhp")));
                    b.SendAll(1, Call.RPC_OnDoMonsterCross, monster);
                    b.SendAll(1, Call.RPC_SyncGuardHp, field.guardHp, GUARD_HP);
                }
            }
        }

        // RPC_MA_AutoDead() from the monster's host, on the monster: it dies on every client
        private static void RPC_MA_AutoDead(BattlePeer peer)
        {
            Battle b = Running(peer);
            if (b != null)
            {
                lock (b)
                {
                    Field field = FieldOf(b);
                    if (field.monsters.Remove(peer.objid))
                    {
                        b.SendAll(peer.objid, Call.RPC_MA_AutoDead);
                        Cleared(b, field);
                    }
                }
            }
        }

        // RPC_OnTriggerCharacterDead() on a role that fell out of the field (CheckCharacterInside)
        private static void RPC_OnTriggerCharacterDead(BattlePeer peer)
        {
            Battle b = Running(peer);
            if (b == null)
            {
                return;
            }
            if (b.fighters.Exists(f => f.objid == peer.objid))
            {
                RPC_GoDead(peer, -1);
            }
            else
            {
                RPC_MA_AutoDead(peer);
            }
        }

        // RPC_OnPlayerCarrier(no carrier yet) from CharacterOperateDriving: on (true) or off it
        private static void RPC_OnPlayerCarrier(BattlePeer peer, bool up)
        {
            Battle b = Running(peer);
            if (b != null)
            {
                b.SendAll(peer.objid, Call.RPC_OnPlayerCarrierBack, up);
            }
        }

        // RPC_OnTriggerEnter(point id, role objid) from a ScenesNetObj_Collider
        private static void RPC_OnTriggerEnter(BattlePeer peer, int point, int role)
        {
            Stand(peer, role, point);
        }

        // RPC_OnTriggerExit(point id, role objid) from a ScenesNetObj_Collider or the crystal's MonsterTargetPosition (0)
        private static void RPC_OnTriggerExit(BattlePeer peer, int point, int role)
        {
            Stand(peer, role, -1);
        }

        // an occupy room's fighter on a capture point (-1: on none); the points' clock runs from the first
        private static void Stand(BattlePeer peer, int role, int point)
        {
            Battle b = Running(peer);
            if (b == null || !b.IsPvp || b.gameMode != OCCUPY || !b.fighters.Exists(f => f.objid == role))
            {
                return;
            }
            lock (b)
            {
                Field field = FieldOf(b);
                field.standing[role] = point;
                if (point >= 0 && !field.points.ContainsKey(point))
                {
                    field.points[point] = 0f;
                }
                if (field.occupy == null)
                {
                    field.occupy = new Timer(_ => Occupy(b, field), null, 1000, 1000);
                }
            }
        }

        // a second of the capture points: each moves toward the camp with more fighters on it, and scores its holder
        private static void Occupy(Battle b, Field field)
        {
            lock (b)
            {
                if (b.over)
                {
                    field.occupy.Dispose();
                    return;
                }
                bool scored = false;
                foreach (int point in new List<int>(field.points.Keys))
                {
                    int more = 0;
                    foreach (Fighter f in b.fighters)
                    {
                        int on;
                        if (!f.left && field.standing.TryGetValue(f.objid, out on) && on == point)
                        {
                            more += f.camp == 2 ? 1 : -1;
                        }
                    }
                    float was = field.points[point];
                    float now = Math.Clamp(was + more * OCCUPY_SPEED, -OCCUPY_MAX, OCCUPY_MAX);
                    field.points[point] = now;
                    if (now != was)
                    {
                        b.SendAll(1, Call.RPC_OnSyncOccupyProgress, point, now);
                    }
                    if (Math.Abs(now) > OCCUPY_LINE)
                    {
                        b.scores[now < 0 ? 1 : 2]++;
                        scored = true;
                    }
                }
                if (scored)
                {
                    b.SendAll(1, Call.RPC_SyncGroupScore, "1," + b.scores[1] + ",2," + b.scores[2]);
                }
            }
        }

        // RPC_SOC_DoEffect(spring id, role objid) from ScenesObjControl: the hero drinks from the spring
        private static void RPC_SOC_DoEffect(BattlePeer peer, int spring, int role)
        {
            Battle b = Running(peer);
            Fighter drinker = b == null ? null : Hero(b, role);
            if (drinker == null)
            {
                return;
            }
            lock (b)
            {
                Field field = FieldOf(b);
                if (!field.cooling.Add(spring))
                {
                    return;
                }
                b.SendAll(1, Call.RPC_SOC_OnDoEffect, spring);
                drinker.hp = drinker.hpMax;
                drinker.mp = drinker.mpMax;
                b.SendAll(role, Call.RPC_ResumeHPMP, drinker.hp, drinker.mp);
            }
            Later(b, SpringCooldown, () =>
            {
                FieldOf(b).cooling.Remove(spring);
                b.SendAll(1, Call.RPC_OnScenesObjCoolDown, spring);
            });
        }

        // RPC_SyncGetDropInfo(uuid) from the hero a drop flew to
        private static void RPC_SyncGetDropInfo(BattlePeer peer, long uuid)
        {
            Battle b = Running(peer);
            if (b == null)
            {
                return;
            }
            lock (b)
            {
                if (FieldOf(b).picked.Add(uuid))
                {
                    b.SendAll(peer.objid, Call.RPC_SyncGetDropInfo, uuid);
                }
            }
        }
    }
}
