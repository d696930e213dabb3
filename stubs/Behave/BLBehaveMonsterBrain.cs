// Stands in for the library the Behave tool generated from the MonsterBrain designer asset (not in the repo):
// the tree, action and decorator ids the monster agents use, and each tree's layout as the agents' handlers imply.
using System;
using Behave.Runtime;

public static class BLBehaveMonsterBrain
{
    public enum TreeType
    {
        Behave_SW_FollowAttackNormal,
        Behave_SW_FollowAttack,
        Behave_SW_HPAndFollowAttack,
        Behave_SW_ExplosionAndFollowAttack,
        MonsterAttackWithGroupCaptain,
        MonsterPatrolOnce,
        HelpSkillAndFollowAttack,
        BossAround,
        Boss2Around,
        Slim_Brain,
        Test_around_follow_and_attack,
        BossFinal,
        Boss3FlameSkill
    }

    public enum ActionType
    {
        LookAround = 1,
        AttackTarget,
        MoveToDestination,
        FollowAndAttackTarget,
        AlongThePath,
        CheckSteps,
        SelectTargetByHP,
        CheckUseHealthSkill,
        CheckAttackPlayer,
        MoveToTarget
    }

    public enum DecoratorType
    {
        SelectATarget = 101,
        SelectATar,
        GetAPathTarget
    }

    private const float kFrequency = 5f;

    public static bool IsAction(int id)
    {
        return Enum.IsDefined(typeof(ActionType), id);
    }

    public static Tree InstantiateTree(TreeType type, IAgent agent)
    {
        return new Tree(agent, Build(type), kFrequency);
    }

    public static Tree InstantiateTree(int type, IAgent agent)
    {
        return InstantiateTree((TreeType)type, agent);
    }

    private static Node Build(TreeType type)
    {
        switch (type)
        {
            // look around, then attack the chosen target or walk on
            case TreeType.Behave_SW_FollowAttackNormal:
                return Seq(Act(ActionType.LookAround), Sel(Dec(DecoratorType.SelectATarget, Act(ActionType.AttackTarget)), Act(ActionType.MoveToDestination)));
            case TreeType.Behave_SW_FollowAttack:
            case TreeType.Behave_SW_ExplosionAndFollowAttack:
                return Seq(Act(ActionType.LookAround), Sel(Dec(DecoratorType.SelectATarget, Act(ActionType.FollowAndAttackTarget)), Act(ActionType.MoveToDestination)));
            // LookAround succeeds only when it cast a special skill, which ends the tick
            case TreeType.Behave_SW_HPAndFollowAttack:
            case TreeType.Slim_Brain:
                return Sel(Act(ActionType.LookAround), Act(ActionType.FollowAndAttackTarget), Act(ActionType.AlongThePath));
            case TreeType.HelpSkillAndFollowAttack:
                return Sel(Act(ActionType.LookAround), Dec(DecoratorType.SelectATarget, Act(ActionType.FollowAndAttackTarget)), Act(ActionType.AlongThePath));
            // LookAround fails only when it cast the anger skill, which ends the tick
            case TreeType.Boss2Around:
            case TreeType.Boss3FlameSkill:
                return Seq(Act(ActionType.LookAround), Sel(Act(ActionType.FollowAndAttackTarget), Act(ActionType.AlongThePath)));
            // the two agents of this tree disagree on what LookAround returns, so its result is not used
            case TreeType.Test_around_follow_and_attack:
                return Seq(new SucceedNode(Act(ActionType.LookAround)), Sel(Act(ActionType.FollowAndAttackTarget), Act(ActionType.AlongThePath)));
            case TreeType.BossAround:
                return Seq(Act(ActionType.LookAround), Dec(DecoratorType.SelectATarget, Act(ActionType.CheckSteps)));
            case TreeType.BossFinal:
                return Seq(Act(ActionType.LookAround), Sel(Dec(DecoratorType.SelectATar, Act(ActionType.CheckSteps)), Act(ActionType.SelectTargetByHP), Act(ActionType.MoveToDestination)));
            case TreeType.MonsterAttackWithGroupCaptain:
                return Sel(Act(ActionType.CheckUseHealthSkill), Dec(DecoratorType.GetAPathTarget, Act(ActionType.MoveToTarget)));
            case TreeType.MonsterPatrolOnce:
                return Sel(Act(ActionType.CheckAttackPlayer), Dec(DecoratorType.GetAPathTarget, Act(ActionType.MoveToTarget)));
        }
        throw new ArgumentException("No behaviour tree " + type);
    }

    private static Node Act(ActionType action)
    {
        return new HandlerNode((int)action, "Tick" + action + "Action", null);
    }

    private static Node Dec(DecoratorType decorator, Node child)
    {
        return new HandlerNode((int)decorator, "Tick" + decorator + "Decorator", child);
    }

    private static Node Seq(params Node[] children)
    {
        return new CompositeNode(BehaveResult.Failure, children);
    }

    private static Node Sel(params Node[] children)
    {
        return new CompositeNode(BehaveResult.Success, children);
    }
}
