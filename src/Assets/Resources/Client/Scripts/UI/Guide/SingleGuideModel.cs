/*
 * A guide model tied to one GuideID bit in the guideId flags of the private user data. OnStart
 * begins the guide only while that bit is clear, and every completed step reports its index to the
 * server. When the sendCompleteGuide trigger completes in single-step mode, the guide is marked
 * complete, sent and logged as an event. When the guide ends, nextGuide is started.
 */
using UnityEngine;
using Lobby;
using JALMENO.RPC;
using System.Collections.Generic;

public class SingleGuideModel : GuideModel
{
    public GuideTrigger sendCompleteGuide;
    public GameEnum.GuideID guideId = GameEnum.GuideID.GUIDE_BATTLE_OPERATE;
    public GuideModel nextGuide;

    public override void OnStart()
    {
        LobbyUserInfo ui = UserDataHelper.GetPrivateUserData();
        if ((ui.guideId & (int)guideId) == 0)
        {
            StartGuide();
        }
    }

    public override void OnGuideOver()
    {
        base.OnGuideOver();
        if (isSingleStep)
        {
            LobbyUserInfo ui = UserDataHelper.GetPrivateUserData();
            GuideAction.SendCompleteGuide(ui.SetGuideComplete(guideId));
        }

        if (null != nextGuide)
        {
            nextGuide.OnStart();
        }
    }

    public override void OnGuideStepOk(GuideTrigger trigger)
    {
        base.OnGuideStepOk(trigger);
        GuideAction.SendCompleteGuideStep((int)guideId, GetCurStep());
        if (trigger == sendCompleteGuide && isSingleStep)
        {
            var ui = UserDataHelper.GetPrivateUserData();
            // For the battle-operation guide, the AI-operation bit is set as well, and the result
            // of that second call is what gets sent.
            if (guideId == GameEnum.GuideID.GUIDE_BATTLE_OPERATE)
            {
                ui.SetGuideComplete(guideId);
                GuideAction.SendCompleteGuide(ui.SetGuideComplete(GameEnum.GuideID.GUIDE_AI_OPERATE));
            }
            else
            {
                GuideAction.SendCompleteGuide(ui.SetGuideComplete(guideId));
            }

            // The event name is the tip text looked up by the guide ID's name, and the ID is
            // attached as data.
            Dictionary<string, object> datas = new Dictionary<string, object>();
            datas.Add("GuideId", guideId.ToString());
            LogData.LogEvent(GameTip.GetTip(guideId.ToString()), datas);
        }
    }
}
