/*
 * Animation action codes: negative values are control markers (stay still, finish, no action), 0
 * is idle, and the rest name movement, attack, skill and state clips.
 */
using UnityEngine;

public enum Actions
{
    motionless = -3,         //保持不动
    end = -2,         //完成整个动作
    nul = -1,         //空动作
    //空闲
    idle = 0,
    //翻滚
    roll_f = 1,
    roll_b,
    roll_l,
    roll_r,
    //跳跃
    jump_u,
    jump_l,
    jump_d,
    jump_t,
    //跑动
    run_f,
    run_b,
    run_r,
    run_fl,
    run_fr,
    run_l,
    run_br,
    run_bl,
    //转动
    turn_r,
    turn_l,
    //攻击
    attack,
    attack01,
    attack02,
    attack03,
    attack01_a,
    attack02_a,
    attack03_a,
    skill01,
    skill02,
    skill03,
    skill04,
    //攻击技能动画
    skill01_a = 30,
    skill02_a,
    skill03_a,
    skill04_a,
    skill05_a,
    skill06_a,
    skill07_a,
    skill08_a,
    skill09_a,
    skill10_a,

    skill01_d = 40,
    skill02_d,
    skill03_d,

    dizzy,
    injured,
    die,
    //死亡动作
    dead,
    ready,
    fight,
    //PVE攻击
    PVE_attack,
    //PVE被击中
    PVE_injured,

    skate_idle,

    attack_idle,
    attack_ready,
    attack_realse,

    PVE_attack_d,
    skill05,
}
