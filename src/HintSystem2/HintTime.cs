/*
 * Countdown made of number objects and registered in warGUI.GuiObj under myKey. numberTeam[i] is
 * the object for i, and all of them are hidden in Start. updateInf plays them from newTime down to
 * 0, one second apart, and can run an OnTimingEnd callback after newTime seconds.
 */
using UnityEngine;
using System.Collections;
//对战读条提示
public class HintTime : warGUI {
    
    private delegate bool TimeClear();
    public GameObject[] numberTeam;
    OnTimingEnd TimingEnd = null;
    void Awake()
    {
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }
    void Start()
    {
        for ( int i = 0; i < numberTeam.Length; i++ )
        {
            numberTeam[i].SetActive(false);
        }
    }
    public void updateInf(int newTime)
    {
        StartCoroutine(timeing(newTime));
    }
    /// <summary>
    /// 倒计时结束后触发一个函数
    /// </summary>
    /// <param name="newTime">倒计时间</param>
    /// <param name="OTimingEnd">结束之后要触发的指定操作</param>
    public void updateInf( int newTime, OnTimingEnd OTimingEnd )
    {
        StartCoroutine(timeing(newTime));
        TimingEnd = OTimingEnd;
        StartCoroutine( runTimeEnd(newTime) );
    }

    IEnumerator timeing( int newTime )
    {
        // newTime must be below numberTeam.Length. With 4 objects and newTime 3, it shows 3, then
        // hides 3 and shows 2, and so on down to 0. After one more second it hides the NumberHint
        // panel and object 0.
        for ( int i = newTime; i >= 0; i-- )
        {
            // Guards the i + 1 index; the top object has no larger one to hide.
            if ( i < numberTeam.Length - 1 )
            {
                numberTeam[i + 1].gameObject.SetActive(false);
            }
            numberTeam[i].SetActive(true);
            numberTeam[i].animation.Play();
            
            yield return new WaitForSeconds(1.0f);
        }
        HintManage.Instance.AddHintGv(HintManage.warGuiHint.NumberHint, false);
        numberTeam[0].gameObject.SetActive(false);

    }

    IEnumerator runTimeEnd( int newtime )
    {
        // Fires after newTime seconds, as object 0 appears, one second before the countdown hides
        // the panel.
        yield return new WaitForSeconds( newtime );
        if ( TimingEnd != null )
            TimingEnd();
    }
}
