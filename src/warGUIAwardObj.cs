/*
 * Post-match award wheel. startFlow fills the icons from the drop list for the local player's
 * level plus 4, then a highlight cycles through the icons until stopped. The stop is timed so the
 * highlight lands on the player's m_PVPDropIndex, after which the panel hides and raises
 * AwardObjKo(true). The start button toggles the spin, and autoFlow starts it after 2 seconds and
 * stops it 4 seconds later if the player has not.
 */
using UnityEngine;
using System.Collections;

public class warGUIAwardObj : warGUIFloat
{
    public warGUIIcon[] iconItem;
    public GameObject startButt;
    public Color DefaultColor;
    public Color selectColor;
    public GameObject Backdrop;

    private static warGUIAwardObj inst;
    public static warGUIAwardObj Instance { get { return inst; } }

    /// <summary>
    /// True while the highlight is cycling; autoFlow reads it to decide whether to act.
    /// </summary>
    private bool moveSwitch;
    /// <summary>
    /// Count of highlight moves; Num modulo the icon count is the highlighted index.
    /// </summary>
    private int Num;

    public delegate void warGUIAwardObjKo( bool ko );
    public static event warGUIAwardObjKo AwardObjKo;

    void Awake()
    {
        inst = this;
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }

    public override void ShowPanel()
    {
        EscPanel.LockCursor(false);
    }

    public void startFlow()
    {
        stopRole();
        // Stretches the backdrop to the screen size in pixels.
        Backdrop.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
        DropInfo l_DropInfo = Drop.GetDropListInfo(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_PlayerLev + 4);
        for ( int i = 0; i < iconItem.Length; i++ )
        {
            // Icons beyond the drop list keep their previous contents; only each entry's
            // dropNumMin is shown as its count.
            if ( i < l_DropInfo.dropList.Count )
            {
                string l_IconName = null;
                switch ( l_DropInfo.dropList[i].dropType )
                {
                    case Drop.GoodsType.GT_Gold:
                        l_IconName = "MONEYicon";
                        break;
                    case Drop.GoodsType.GT_Exp:
                        l_IconName = "EXPicon";
                        break;
                    case Drop.GoodsType.GT_Gem:
                        l_IconName = PropItemHelper.GetGamePropItem(l_DropInfo.dropList[i].itemId[0]).iconName;
                        break;
                    default:
                        l_IconName = "Null";
                        break;
                }
                iconItem[i].NumElement.text = "" + l_DropInfo.dropList[i].dropNumMin;
                iconItem[i].iconElement.spriteName = l_IconName;
            }
        }
        StartCoroutine(autoFlow());
        // The button's first click starts the spin, and rotateSwitch then swaps the handler to
        // stopFlow for the second click.
        UIEventListener.Get(startButt).onClick += rotateSwitch;
    }

    void rotateSwitch( GameObject obj )
    {
        moveSwitch = true;
        UIEventListener.Get(startButt).onClick -= rotateSwitch;
        UIEventListener.Get(startButt).onClick += stopFlow;
        // Moves the highlight every 0.1 seconds, starting immediately.
        InvokeRepeating("awardChangPosition", 0, 0.1f);
    }

    void awardChangPosition()
    {
        iconItem[Num % iconItem.Length].outLineElement.color = DefaultColor;
        Num++;
        iconItem[Num % iconItem.Length].outLineElement.color = selectColor;
    }

    void stopFlow( GameObject obj )
    {
        moveSwitch = false;
        UIEventListener.Get(startButt).onClick -= stopFlow;
        int l_Steps;
        int l_DropIndex = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_PVPDropIndex;
        // Steps needed to reach the drop index from the current highlight. With 8 icons and the
        // highlight at 5, drop index 7 gives 2, drop index 2 gives 8 - 5 + 2 = 5, and drop index 5
        // gives a full lap of 8.
        if ( l_DropIndex > Num % iconItem.Length )
        {
            l_Steps = l_DropIndex - Num % iconItem.Length;
        }
        else
        {
            l_Steps = iconItem.Length - Num % iconItem.Length + l_DropIndex;
        }
        StartCoroutine(HidePanel(l_Steps));
        CancelInvoke("awardChangPosition");
    }

    IEnumerator autoFlow()
    {
        yield return new WaitForSeconds(2.0f);
        // If the player already clicked, the automatic start is skipped; the second check stops
        // the spin only if it is still running.
        if ( !moveSwitch )
        {
            rotateSwitch(startButt);
        }
        yield return new WaitForSeconds(4.0f);
        if ( moveSwitch )
        {
            stopFlow(startButt);
        }
    }

    /// <summary>
    /// Num here is the step count and hides the field. Waits grow by 0.1 seconds per step (0, 0.1,
    /// 0.2 and so on), slowing the highlight before it lands; after 2 more seconds the panel hides.
    /// </summary>
    IEnumerator HidePanel( int Num )
    {
        for ( int i = 0; i < Num; i++ )
        {
            yield return new WaitForSeconds(i * 0.1f);
            awardChangPosition();
        }
        yield return new WaitForSeconds(2.0f);
        warGUI.showGameObj(this.gameObject, false);
        AwardObjKo(true);
    }
}
