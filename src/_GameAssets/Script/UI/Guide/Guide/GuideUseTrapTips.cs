/*
 * Guides the player to set a trap. On start it shows a picture-and-text hint and places flashing
 * outline copies over the fund display and the trap button. The step finishes through OnSetATrap,
 * which runs at once if the local player already set a trap, or otherwise from the trap control's
 * OnSetATrapEvent. OnSetATrap unhooks the event, removes both outlines, hides the hint and
 * completes the step m_InvokeTime seconds later.
 */
using UnityEngine;
using GameProtocol;


/// <summary>
/// 使用捕兽夹提示
/// </summary>
public class GuideUseTrapTips : GuideTrigger
{
    //捕兽夹图片激活开关
    public bool m_imgSwicth = false;

    /// <summary>
    /// 头像名字
    /// </summary>
    public string m_iconName;

    public string hintTitle;
    public string hintContent;
    public string iconName;

    public float m_InvokeTime;
    public Vector3 iconScale;
    public Vector3 moneyLineV3;
    public Vector3 moneyLineScaleV3;
    public Vector3 trapLineV3;
    public Vector3 trapLineScaleV3;
    private GameObject moneyOutLine;
    private GameObject trapOutLine;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        //基金提示激活
        warGUI.GuiObj["Hint_PicText"].GetComponent<HintPicText>().updateInf(hintContent, iconName);//头像加文字提示
        HintManage.Instance.AddHintGv(HintManage.warGuiHint.PicTextHint, true);
        GameObject go = warGUI.GuiObj["Hint_Arrow"].transform.FindChild("flashOutLine").gameObject;//获取高亮外框
        // Both outlines are copies of the flashOutLine child under Hint_Arrow; the spawn position
        // given here is overwritten after reparenting.
        this.moneyOutLine = UnityEngine.GameObject.Instantiate(go, this.transform.localPosition, this.transform.localRotation) as GameObject;//基金实例化
        this.trapOutLine = UnityEngine.GameObject.Instantiate(go, this.transform.localPosition, this.transform.localRotation) as GameObject;//捕兽夹实例化
        this.moneyOutLine.transform.parent = (warGUIPveTc.Instance.transform);//基金外框挂父节点
        // Set after the parent is assigned, so moneyLineV3 and trapLineV3 are offsets in the new
        // parent's space.
        this.moneyOutLine.transform.localPosition = moneyLineV3;
        this.moneyOutLine.transform.localScale = moneyLineScaleV3;
        this.trapOutLine.transform.parent = (warGUITrap.Instance.transform); //捕兽夹外框挂父节点
        this.trapOutLine.transform.localPosition = trapLineV3;
        this.trapOutLine.transform.localScale = trapLineScaleV3;
        // A trap placed before this step started counts: any m_TrapSetCount above zero finishes
        // straight away instead of waiting for the event.
        if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.m_TrapSetCount > 0)
        {
            OnSetATrap(null);
        }
        else
        {
            try
            {
                SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnSetATrapEvent += this.OnSetATrap;
            }
            catch
            {
                Debug.LogWarning("The local Player info err!");
            }


        }
    }

    public void OnSetATrap(TrapAttributeComponent trap)
    {
        // Unhooking first means later trap events no longer reach this teardown.
        SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnSetATrapEvent -= this.OnSetATrap;
        Destroy(this.trapOutLine);
        Destroy(this.moneyOutLine);
        HintManage.Instance.AddHintGv(HintManage.warGuiHint.PicTextHint, false);
        Invoke("OnGuideStepOk", m_InvokeTime);
    }
}
