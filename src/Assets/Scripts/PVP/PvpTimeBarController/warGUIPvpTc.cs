/*
 * Top bar for PVP. It shows the red and blue scores, a lead flag with effects for the leading
 * side, the match time as text or sprite digits, and a time background that steps through sprites
 * as time passes. scoreRefresh takes the scores and redraws the flags only when the leader
 * changes. updataPvpTop separately ranks all players by score and hands the list to warGUIcentre.
 * Awake registers the object in warGUI.GuiObj and starts with all flags shown and a 0:0 score.
 */
using UnityEngine;


public class warGUIPvpTc : warGUI
{
    static warGUIPvpTc inst;
    public UILabel timeSpan;
    public SpriteNumbers timeSecond;
    public UILabel redValue;
    public UILabel blueValue;
    public GameObject[] flags;
    
    public UISprite timeBg;
    public string[] timeBgSpriteNames;
    
     /// <summary>
     /// The side currently shown as leading: 0 is a tie, 1 is red and 2 is blue.
     /// </summary>
     private int curFlag = 0;
     private float time = 0;
 
     public ParticleSystem[] redEffects;
     
     public ParticleSystem[] blueEffects;

     public Animator[] redAnimators;

     public Animator[] blueAnimators;

    public static warGUIPvpTc Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {  
        inst = this;
        warGUI.GuiObj.Add(myKey, this.gameObject);

        if(flags!=null && flags.Length>0)
         {
         	foreach(GameObject go in flags)
         	{
         	    go.SetActive(true);
         	} 
         }
    	// curFlag is already 0, so this 0:0 refresh does not call ShowFlag and both flags stay
    	// visible.
    	scoreRefresh(0, 0);
    }

    public void scoreRefresh(int redNum, int blueNum)
    {
        string debugKey = "debugKey" + Time.time;
        redValue.text = redNum.ToString();

        blueValue.text = blueNum.ToString();
     
            // Works out the lead code. Red 5 against blue 3 gives 1, 3 against 5 gives 2, and
            // equal scores give 0. ShowFlag runs only when this differs from curFlag, so the
            // effects play again once per change of leader.
            int flag = 0;
            if(redNum>blueNum)
            {
               flag = 1;
            }
            else if(redNum<blueNum)
            {
               flag = 2;
            }
            else
            {
               flag = 0; 
            }

        if (flags != null && flags.Length > 1 && curFlag != flag)
         {
            ShowFlag(flag);
         }
    }

    public void updataPvpTop(string debugKey)
    {
        #region 更新PVP排名
        if (Netbase.Singleton.m_IsPvPMode != GameValueDefine.PVP_PVE.PVP)
        {
            return;
        }
        PlayerInfo[] PlayerInformation = null;
        PlayerInformation = integralJiFen();
        // The array is sorted in ascending order, so the last entry is the top scorer. No ranking
        // is sent when there are no players or the best score is below 1.
        if (PlayerInformation.Length < 1 || PlayerInformation[PlayerInformation.Length - 1].Score < 1)
        {
            return;
        }
        if (warGUIInPut.Instance && warGUIInPut.Instance.gameObject.activeSelf)
        {
            
            // The ranking coroutine belongs to warGUIcentre but runs on this component, and it is
            // started only while the input UI is active.
            StartCoroutine(warGUIcentre.Instance.topPvp(PlayerInformation));
        }
        #endregion
    }
    public PlayerInfo[] integralJiFen()
    {
        #region 积分计算
        // Copies every player from the spawn manager's dictionary values into an array, then sorts
        // it by ascending score.
        PlayerInfo[] playerInfoList = new PlayerInfo[SpawnPlayerInGroup.Instance.m_PlayerInfo.Count];
        int n=0;
        foreach (PlayerInfo p in SpawnPlayerInGroup.Instance.m_PlayerInfo.Values)
        {
            playerInfoList[n++] = p;
        }

        SelectSort(playerInfoList);
        return playerInfoList;
        #endregion
    }

    /// <summary>
    /// Sorts by ascending Score in place using selection sort. It is not stable, so players with
    /// equal scores may swap places. For example, scores 30, 10, 20 become 10, 30, 20 after the
    /// first pass and 10, 20, 30 after the second.
    /// </summary>
    static void SelectSort(PlayerInfo[] arr)
    {
        int k;
        for (int i = 0; i < arr.Length - 1; i++)
        {
            k = i;
            for (int j = i + 1; j < arr.Length; j++)
            {
                if (arr[j].Score < arr[k].Score)
                {
                    k = j;
                }
            }
            if (k != i)
            {
                PlayerInfo tmp = arr[i];
                arr[i] = arr[k];
                arr[k] = tmp;
            }
        }
    }

    public void SetTimeBg(float cur, float total)
    {
        // Splits total into equal slices, one per sprite name. With a total of 300 and three names
        // each slice is 100, so cur 250 picks index 2. A cur at or above total gives an index past
        // the end and leaves the sprite unchanged.
        float per = total / (timeBgSpriteNames.Length);
        int index = (int)(cur / per);
        if (index >= 0 && index < timeBgSpriteNames.Length)
        {
            timeBg.spriteName = timeBgSpriteNames[index];
        }
    }

    private void ShowFlag(int flag)
    {
        if(flags!=null && flags.Length>1)
         {
         	// All flags are turned back on first, then the trailing side's flag is hidden: index 1
         	// when red leads and index 0 when blue leads. A tie leaves both visible and plays
         	// nothing.
         	foreach(GameObject go in flags)
         	{
         	    go.SetActive(true);
         	} 
         	
         	curFlag = flag;
         	
         	switch (flag)
                {
                    case 1:
                        flags[1].SetActive(false);
                        
                        if(redEffects!=null && redEffects.Length>0)
                        {
                            foreach(ParticleSystem effect in redEffects)
                            {
                                effect.Play();
                            }
                        }
                        
                        if(redAnimators!=null && redAnimators.Length>0)
                        {
                            foreach(Animator ani in redAnimators)
                            {
                                ani.Play(0);
                            }
                        }
                        break;
                    case 2:
                        flags[0].SetActive(false);
                        if(blueEffects!=null && blueEffects.Length>0)
                        {
                            foreach(ParticleSystem effect in blueEffects)
                            {
                                effect.Play();
                            }
                        }
                        
                        if(blueAnimators!=null && blueAnimators.Length>0)
                        {
                            foreach(Animator ani in blueAnimators)
                            {
                                ani.Play(0);
                            }
                        }
                        
                        break;
                    default:
                        break;
                }
         } 
    }

    public void timeNumRefresh(string MyTime)
    {
        timeSpan.text = MyTime;
	}


    public void ShowSecond(int sec)
    {
        if (timeSecond)
        {
            timeSecond.ShowNumber(sec);

            // Reaching zero hides the sprite digits, and no method in this class turns them back
            // on.
            if (sec == 0)
            {
                HideSecond();
            }
        }
           
    }

    public void HideSecond()
    {
        if (timeSecond)
        {
            timeSecond.gameObject.SetActive(false);
        }
    }

    public void format(string time)
    {
        // Has the same effect as timeNumRefresh.
        timeSpan.text = time;
    }
}
