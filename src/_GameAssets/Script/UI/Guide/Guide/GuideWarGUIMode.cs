/*
 * Starts this guide step with its stored model when OnNetworkLoadedLevel is called, and completes
 * it when warGUIcentre raises GameStart, first switching warGUIcentre into guide mode. The war
 * mode string is not used.
 */
using UnityEngine;

/// <summary>
/// 游戏PVP，PVE模式
/// </summary>
public class GuideWarGUIMode : GuideTrigger
{
    public void OnNetworkLoadedLevel()
    {
        StartTrigger(m_GuideModel);
        warGUIcentre.Instance.GameStart += new gameStart(gameFinishStart);
    }

    private void gameFinishStart(string warMode)
    {
        warGUIcentre.Instance.m_GuideMode = true;
        OnGuideStepOk();
    }
   
}
