using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// J39, J40, J41, J47: heroes in a PvP battle with an AI, through the game's Netbase against the stand-in battle server,
// played in real time (the server's waits are real seconds)
public class HeroNetTests
{
    const int PVP = (int)GameValueDefine.PVP_PVE.PVP;

    // J40: the held fire button casts the shell again each time it cools down (1 / attack speed), each shell hurting the AI
    // by the skill's damage (skills.xml 10 at level 0, hero_attr 1 at level 1 on both sides)
    [Fact]
    public void HeldFireCastsAgainAndHurtsEachTime()
    {
        Fighter me = BattleNetTests.Enter("hnet40", 10000, PVP, 1);
        try
        {
            Assert.True(BattleNetTests.Started(me));
            RoleAttribute robot = Role(me.battle.fighters[1]);
            List<float> hp = new List<float>();
            robot.OnRoleUpdateHP += (go, cur, max) => hp.Add(cur);
            FireButtonInit.SetFireButtonActive(true);
            Assert.True(Play(() => hp.Count == 3, 30f));
            FireButtonInit.SetFireButtonActive(false);
            // Each shell takes 1.2 × physical damage base × (1 − physical resist base) at level 1.
            // The expected HP runs 630 − hurt, 630 − 2 × hurt, 630 − 3 × hurt.
            float hurt = 1.2f * Hero.GetPDBase(1) * (1 - Hero.GetPRBase(1));
            Assert.Equal(new[] { 630 - hurt, 630 - 2 * hurt, 630 - 3 * hurt }, hp.ToArray(), (a, b) => Math.Abs(a - b) < 1e-3);
        }
        finally
        {
            BattleNetTests.Leave();
        }
    }

    // J39, J47: the hero's HP and MP are hero_attr 1's at level 1 with its worn pieces' (equip.xml 1104, 1105 × 1.1):
    // 630 + 176, 210 + 22; the chain's MP (20 × (0.5 + 1/20)) comes back on the HUD; the HUD's potion (put in the hero's
    // slot in the lobby) heals 30% of the HP the server keeps, a second one within its cooldown is refused. The AI hero
    // takes the player who comes within its range, behind it, as its target, turns its aim to him and casts at it; its hit
    // on the player's last HP makes the player a beast, then dead: the relive window names the AI and offers the relive
    // at once for a diamond, which brings the hero back with full HP
    [Fact]
    public void AiHeroFightsBackAndTheDeadPlayerComesBack()
    {
        string error;
        // One diamond pays for exactly one relive, which leaves 0 for the check at the end.
        Account.Login("hnet39", "pw", out error).rmb = 1;
        Fighter me = BattleNetTests.Enter("hnet39", 10000, PVP, 2, 0, 5001);
        try
        {
            Assert.True(BattleNetTests.Started(me));
            RoleAttribute mine = Role(me), robot = Role(me.battle.fighters[1]);
            List<string> mp = new List<string>();
            UILabel bar = warGUIBlueenergyUpdate.Instance.mpValue;
            Input.buttonsDown.Add("ShortCut2");
            // Adds the label text only when it changes, so three entries are full, spent and full
            // again.
            Assert.True(Play(() => { if (mp.Count == 0 || mp[mp.Count - 1] != bar.text) mp.Add(bar.text); return mp.Count == 3; }, 30f));
            // The chain costs 20 × 0.55 = 11 MP, so 232 drops to 221 before it refills.
            Assert.Equal(new[] { "232/232", "221/232", "232/232" }, mp.ToArray());

            GameObject potion = warGUIPropIcon.Instance.propIconList[0].gameObject;
            UILabel count = warGUIPropIcon.Instance.propIconList[0].NumElement;
            // Taken under the battle's lock, since the server thread reads the fighter's HP while
            // it works.
            lock (me.battle) me.hp = 315f;
            potion.SendMessage("OnClick");
            // The heal is 30% of the 806 max HP: 315 + 241.8 = 556.8.
            Assert.True(Play(() => mine.HPCur == 315f + 0.3f * 806f && count.text == "4", 10f));   // 4 left in the bag
            potion.SendMessage("OnClick");
            Assert.True(Play(() => Hint() == "战斗道具cd中，请稍后再使用", 10f));

            // At 1 HP the AI's first hit is the last one.
            lock (me.battle) me.hp = 1f;
            mine.transform.position = robot.transform.position + new Vector3(0, 0, -12);  // behind the AI, in its range
            // Fires the AI's range trigger by hand so it takes the player as its target.
            robot.transform.FindChild("MidTrans").SendMessage("OnTriggerEnter", mine.collider);
            Assert.True(Play(() => mine.GetLifeState() == LifeState.LS_WaitDead, 30f));
            Assert.Equal(AIOfCharacter.Strategy.fighting, robot.GetComponent<AIOfCharacter>().CurrentDecision);
            Assert.True(Play(() => warGUIPromptlyRelive.Instance.gameObject.activeSelf, 30f));
            Assert.Equal(LifeState.LS_Dead, mine.GetLifeState());
            Assert.Equal(robot.m_Player.m_Nick, warGUIPromptlyRelive.Instance.killerName.text);
            Assert.Equal("1", warGUIPromptlyRelive.Instance.promptlyReliveCostLabel.text);
            warGUIPromptlyRelive.Instance.promptlyReliveBtn.SendMessage("OnClick");
            Assert.True(Play(() => mine.GetLifeState() == LifeState.LS_Live, 30f));
            Assert.Equal(806f, mine.HPCur);
            Assert.Equal(0, me.account.rmb);
        }
        finally
        {
            BattleNetTests.Leave();
        }
    }

    // J41: the speed potion the player put in the hero's slot in the lobby (battle_items.xml 5003: Buff_ChangeMoveSpd, +50%,
    // for 5 s) moves the hero at 1.5 × its run speed (hero_attr RSBase) while the buff lasts, then at its run speed again
    [Fact]
    public void SpeedPotionMovesTheHeroFasterForItsTime()
    {
        Fighter me = BattleNetTests.Enter("hnet41", 10000, PVP, 0, 0, 5003);
        try
        {
            Assert.True(BattleNetTests.Started(me));
            RoleAttribute mine = Role(me);
            Input.axes["Vertical"] = 1f;
            Assert.Equal(Hero.rsBase, Pace(mine), 3);
            warGUIPropIcon.Instance.propIconList[0].gameObject.SendMessage("OnClick");
            Assert.True(Play(() => Buffed(mine) && Math.Abs(Pace(mine) - 1.5f * Hero.rsBase) < 1e-3, 4f));
            // The buff lasts 5 s, within this 10 s limit.
            Assert.True(Play(() => !Buffed(mine) && Math.Abs(Pace(mine) - Hero.rsBase) < 1e-3, 10f));
        }
        finally
        {
            // Clears the held axis so later tests don't start with the hero moving.
            Input.axes.Remove("Vertical");
            BattleNetTests.Leave();
        }
    }

    static bool Buffed(RoleAttribute role)
    {
        return role.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_ChangeMoveSpd);
    }

    // metres a second the hero moves over half a second of frames
    internal static float Pace(RoleAttribute role)
    {
        // The first frame settles the move before the start point is read.
        PlayerLoop.Step(1f / 30f);
        Vector3 from = role.transform.position;
        for (int i = 0; i < 15; i++) PlayerLoop.Step(1f / 30f);
        // 15 frames of 1/30 s make half a second, so the distance doubles to metres a second.
        return Vector3.Distance(from, role.transform.position) * 2f;
    }

    static HeroAttrDefault Hero { get { return HeroAttrHelper.GetHeroAttr(1); } }

    static RoleAttribute Role(Fighter f)
    {
        return (RoleAttribute)SpawnPlayerInGroup.Instance.GetRole(f.objid);
    }

    static string Hint()
    {
        return warGUIcentre.Instance.userHint.messageItem[0].label.text;
    }

    // the frame loop at the pace of real time until the condition holds
    static bool Play(Func<bool> done, float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            PlayerLoop.Step(1f / 30f);
            // Sleeps one frame's length, so the server's real-second waits line up with the
            // frames.
            Thread.Sleep(33);
        }
        // Checks again after the time runs out, so a condition met on the last frame still counts.
        return done();
    }
}
