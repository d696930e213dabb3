/*
 * One buff slot in a warGUIBuffItem row. myBuff sets the sprite from the IconInfo table and runs a
 * per-second countdown. When the countdown ends, the slot hands itself back through
 * m_BuffItem.deltBuff. Clear stops the countdown so that a restart never runs two countdowns at
 * once.
 */
using UnityEngine;
using System.Collections;
using static StaticData;

public class warGUIBuffIcon : warGUI 
{
    public UIFilledSprite icon;
    public warGUIBuffItem m_BuffItem; 
    public UILabel number;
    public UISprite icon1;
    public BuffIDs buffId;

    public void myBuff( int buffKindId , float buffTime , int buffId)
    {
        // Only buff kind 17 is shown; any other kind returns before anything changes.
        if(buffKindId != 17)
        {
            return;
        }

        //从IconInfo表获取图标信息
        IconInfo info = IconInfoHelper.GetIconList(1, buffKindId);
        if (info != null)
        {
            if (icon)
                icon.spriteName = info.iconName;
        }
        else
        {
            Debug.LogWarning("There is no buff" + buffKindId);
        }

        // A time of zero clears the number and starts no countdown, so the slot stays until it is
        // removed some other way.
        if(buffTime == 0)
        {
            if(number)
                number.text = "";
        }

        if (buffTime > 0)
        {
            StartCoroutine(theTimeValue(buffTime,buffId));
        }
    }


    IEnumerator theTimeValue(float buffTime ,int buffId )
    {
        // Example: a buffTime of 3 shows 3, 2, 1 over three seconds, while 2.5 runs three steps
        // showing 2, 1, 0.
        for(int iii = 0 ; iii < buffTime ; iii ++)
        {
            if(number)
            {
                number.text = "" + ((int)buffTime - iii);     
                // The number is tweened toward scale 16 and set back to 32 after each second.
                TweenScale.Begin(number.gameObject, 0.8f, new Vector3(16 , 16, 16));
            }            
            yield return new WaitForSeconds(1);
            if (number)
            {
                //恢复正常（由于文字未用NGUI 的Label）
                number.transform.localScale = new Vector3(32, 32, 32);
            } 
        }
        // Frees this slot in the owning row; m_BuffItem must be assigned.
        m_BuffItem.deltBuff(buffId,gameObject );
    }

    public void SetBuffIcon(BuffIDs buffId)
    {
        switch (buffId)
        {
            case BuffIDs.Buff_ScoreRewardHPMPUp30:
                break;
            case BuffIDs.Buff_ScoreRewardHPMPUp100:
                break;
            case BuffIDs.Buff_ScoreRewardPowerUpForever4:
                break;
            case BuffIDs.Buff_ScoreRewardPowerUpForever6:
                break;
            case BuffIDs.Buff_ScoreRewardPowerUpForever8:
                break;
        }
    }

    public void Clear()
    {
        StopAllCoroutines();
        if (number)
        { 
            number.text = ""; 
        }
    }
}
