/*
 * Starting the step shows an award panel filled with the configured type, id and count, and the
 * step completes when the effect calls back GetAwardOk. With type None the step completes at once.
 */
using UnityEngine;
/// <summary>
/// 用于推荐奖励功能
/// </summary>
public class GuideAwardTrigger : GuideClickObjectDelayOkTrigger
{
    public int id;
    public int count;
    public EffectEnum.ParticleSystemType awardType = EffectEnum.ParticleSystemType.Award_Exp;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);

        if (awardType != EffectEnum.ParticleSystemType.None)
        {
            EffectPools.Play(delegate(IEffect effect)
            {
                AwardPanelEffect aEffect = effect as AwardPanelEffect;
                aEffect.data.getType.Add(awardType);
                aEffect.data.id.Add(id);
                aEffect.data.count.Add(count);
                aEffect.showGetBtn = true;
            }, GetAwardOk, EffectEnum.ParticleSystemType.GetTipPanel);
        }
        else
        {
            GetAwardOk();
        }
    }

    public void GetAwardOk()
    {
        // Goes through the inherited completion, which applies any delay and removes the click
        // handlers.
        OnGuideStepOk();
    }


}
