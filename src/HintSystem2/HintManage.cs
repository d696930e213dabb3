/*
 * Places the guide hint panels. Each panel in hintPanel is found by using the warGuiHint value as
 * its index. It is shown by moving it to a screen-relative local position at depth 498 and hidden
 * by moving it back to the origin; nothing is destroyed. AddHintOther keeps one other hint visible
 * at a time through oldObj, AddHintGv shows without replacing, and both can hide after a delay.
 * CoolHint deactivates a panel so later show and hide calls for it are ignored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 提示管理器
/// </summary>
public class HintManage : warGUI {

    /// <summary>
    /// Set in Awake; the last HintManage to wake is the one returned.
    /// </summary>
    private static HintManage inst = null;
    public static HintManage Instance { get { return inst; } }

    /// <summary>
    /// Indexed by the integer value of warGuiHint, so the inspector order must follow that enum,
    /// from nullHint at 0 to AwardTrapHint at 18.
    /// </summary>
    public GameObject[] hintPanel;

    /// <summary>
    /// Last panel shown through ShowTarget with addSwidch true; AddHintOther hides it before
    /// showing the next one.
    /// </summary>
    private GameObject oldObj;

    /// <summary>
    /// The origin counts as hidden; shown panels sit at z 498, which the z &gt; 100 check in
    /// AddHintOther(bool) relies on.
    /// </summary>
    private Vector3 hideV3 = new Vector3(0, 0, 0);

    // Use this for initialization
    void Awake()
    {
        inst = this;
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }

    public void AddHintOther(warGuiHint type,bool onOff,int hideTime = 0)
    {
        // The timer starts regardless of onOff, and a later show of the same type can still be
        // hidden by this earlier timer.
        if (hideTime > 0)
        {
            StartCoroutine(hidePanel(type, hideTime));
        }

        // Only showing displaces the previous panel; hiding leaves oldObj as it is.
        if (onOff && oldObj != null)
        {
            oldObj.transform.localPosition = hideV3;
        }
        ShowTarget(type,onOff);
    }

    /// <summary>
    /// Shortcut for the E-key hint. Showing also switches the front sight to the sellTrap type.
    /// Hiding resets the panel only if it is currently shown, judged by z above 100, and then
    /// clears oldObj.
    /// </summary>
    public void AddHintOther(bool onOff) 
    {
        if (onOff)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.sellTrap);
            AddHintOther(warGuiHint.KeyEHint, true, 0);
        }
        else
        {
            // Index 2 is the KeyEHint panel.
            if(hintPanel[2].transform.localPosition.z > 100.0f){
                hintPanel[2].transform.localPosition = hideV3;
                oldObj = null;
            }
            
        }
    }

    public void AddHintGv(warGuiHint type, bool onOff, int hideTime = 0)
    {
        // addSwidch false keeps oldObj unchanged, so this hint neither replaces nor is replaced by
        // AddHintOther.
        ShowTarget(type, onOff,false);
        if (hideTime > 0)
        {
            StartCoroutine(hidePanel(type, hideTime));
        }
    }
    /// <summary>
    /// 取消引导，方便替换提示
    /// </summary>
    /// <param name="type"></param>
    /// <param name="onOff"></param>
    public void CoolHint(warGuiHint type, bool onOff)
    {
        // An inactive panel makes ShowTarget return at once, so after CoolHint(type, false) even
        // hide requests for that type do nothing until the panel is reactivated.
        hintPanel[(int)type].SetActive(onOff);
    }

    /// <summary>
    /// Placement presets read by showHint; hide has no case there, so a panel shown with it keeps
    /// its current position.
    /// </summary>
    enum hintV3 
    {
        hide,
        tt,
        tc,
        tf,
        fc,
        ff,
        cc,
        rc,
        lf
    }

    /// <summary>
    /// The order defines the hintPanel indices; ArrowHint, at 17, has no case in ShowTarget.
    /// </summary>
    public enum warGuiHint
    {
        nullHint,
        KeyQHint,
        KeyEHint,
        KeyVHint,
        KeyCHint,
        KeyGHint,
        SkillHint,
        MouseClick,
        MouseMoive,
        GoodHint,
        NumberHint,
        TextHint,
        PicTextHint,
        Resultion,
        oldCat,
        wasdHint,
        spaceHint,
        ArrowHint,
        AwardTrapHint
    }

    void ShowTarget(warGuiHint type,bool onOff,bool addSwidch = true)
    {
        // Default for nullHint, ArrowHint and unmatched values. With scope hide, a show leaves it
        // in place but still records it in oldObj, and a hide moves hintPanel[0] to the origin.
        GameObject l_Obj = hintPanel[0];
        // The check uses the panel at the type's index, which for every listed case is the same
        // panel chosen as l_Obj below.
        if (hintPanel[(int)type].active == false) return;

        hintV3 l_scope = hintV3.hide;

        // Each case picks the panel at the index equal to the type's value, plays its animation
        // for some keys, and chooses a placement.
        switch (type)
        {
            case warGuiHint.nullHint:
                break;

            case warGuiHint.GoodHint:
                l_Obj = hintPanel[9];
                PlayerAnim(l_Obj, onOff);
                l_scope = hintV3.tf;
                break;

            case warGuiHint.KeyCHint:
                l_Obj = hintPanel[4];
                PlayerAnim(l_Obj, onOff);
                l_scope = hintV3.rc;
                break;

            case warGuiHint.KeyEHint:
                l_Obj = hintPanel[2];
                l_scope = hintV3.tf;
                break;

            case warGuiHint.KeyGHint:
                l_Obj = hintPanel[5];
                PlayerAnim(l_Obj, onOff);
                l_scope = hintV3.tt;
                break;

            case warGuiHint.KeyQHint:
                l_Obj = hintPanel[1];
                PlayerAnim(l_Obj, onOff);
                l_scope = hintV3.rc;

                break;

            case warGuiHint.KeyVHint:
                l_Obj = hintPanel[3];
                PlayerAnim(l_Obj, onOff);
                l_scope = hintV3.rc;
                break;

            case warGuiHint.MouseClick:
                l_Obj = hintPanel[7];
                l_scope = hintV3.tf;
                break;

            case warGuiHint.MouseMoive:
                l_Obj = hintPanel[8];
                l_scope = hintV3.tf;
                break;

            case warGuiHint.NumberHint:
                l_Obj = hintPanel[10];
                l_scope = hintV3.tt;
                break;

            case warGuiHint.PicTextHint:
                l_Obj = hintPanel[12];
                l_scope = hintV3.tf;
                break;

            case warGuiHint.SkillHint:
                l_Obj = hintPanel[6];
                l_scope = hintV3.tc;
                break;

            case warGuiHint.TextHint:
                l_Obj = hintPanel[11];
                l_scope = hintV3.tf;
                break;

            case warGuiHint.oldCat:
                l_Obj = hintPanel[14];
                l_scope = hintV3.lf;
                break;

            case warGuiHint.Resultion:
                l_Obj = hintPanel[13];
                l_scope = hintV3.tc;
                break;
            case warGuiHint.wasdHint:
                l_Obj = hintPanel[15];
                l_scope = hintV3.tf;
                break;
            case warGuiHint.spaceHint:
                l_Obj = hintPanel[16];
                l_scope = hintV3.tf;
                break;
            case warGuiHint.AwardTrapHint:
                l_Obj = hintPanel[18];
                l_scope = hintV3.cc;
                break;


            default:
                break;
        }

        if (onOff)
        {
            showHint(l_Obj, true, l_scope);
            if(addSwidch){
                oldObj = l_Obj;
            }
        }
        else
        {
            // Hiding only moves the panel; animations and active state are untouched.
            l_Obj.transform.localPosition = hideV3;
        }

    }

    /// <summary>
    /// Positions are integer screen fractions: at height 720, tt is y 215, tc 180, tf 145, fc and
    /// rc -180, ff -360 and cc 0. lf is the bottom-left corner at (-width/2, -height/2). onOff is
    /// not read.
    /// </summary>
    void showHint(GameObject obj,bool onOff,hintV3 scope)
    {
        switch(scope){
            case hintV3.tt:
                obj.transform.localPosition = new Vector3(0, Screen.height / 4 + 35, 498);
                break;

            case hintV3.tc:
                obj.transform.localPosition = new Vector3(0, Screen.height / 4, 498);
                break;

            case hintV3.tf:
                obj.transform.localPosition = new Vector3(0, Screen.height / 4 - 35, 498);
                break;

            case hintV3.fc:
                obj.transform.localPosition = new Vector3(0, -Screen.height / 4, 498);
                break;

            case hintV3.rc:
                obj.transform.localPosition = new Vector3(0, -Screen.height / 4, 498);
                break;

            case hintV3.ff:
                obj.transform.localPosition = new Vector3(0, -Screen.height / 2, 498);
                break;

            case hintV3.cc:
                obj.transform.localPosition = new Vector3(0, 0, 498);
                break;

            case hintV3.lf:
                obj.transform.localPosition = new Vector3(-Screen.width / 2, -Screen.height / 2, 498);
                break;

        }
    }

    /// <summary>
    /// Plays the GameObject's legacy Animation only when showing.
    /// </summary>
    void PlayerAnim(GameObject obj, bool onOff)
    {
        if (onOff)
        {
            obj.animation.Play();
        }
    }

    /// <summary>
    /// Resolves to the three-argument AddHintOther with hideTime 0, so the hide does not restart
    /// the timer.
    /// </summary>
    IEnumerator hidePanel(warGuiHint type, int hindtime)
    {
        yield return new WaitForSeconds(hindtime);
        AddHintOther(type, false);
    }
}
