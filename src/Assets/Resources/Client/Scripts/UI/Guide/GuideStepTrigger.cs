/*
 * The base guide step. It clones a GuideArrow2D with a tip next to a named object and advances
 * when one of the named click objects is clicked. Awake resolves names through
 * GuideDisplayControl.names. StartTrigger applies the show and hide locks, may skip the step
 * depending on whether openObjectName is active, then builds the arrow and hooks NextStep on
 * clicks. NextStep unhooks the clicks and calls OnGuideStepOk, which destroys the arrow, sends
 * NotifyStepOK, runs the base completion and calls the detach control.
 */
using UnityEngine;
using Lobby;
using GUIPackage;
using JALMENO.RPC;

public class GuideStepTrigger : GuideTrigger
{

    public GuideArrow2D guideArrow;//安排的箭头指示找到的对象
    public string putArrowObjectName;//安排箭头指示的对象名称
    public string[] clickArrowToNextStep;//点击箭头进入下一步的对象名称（只要点击这些对象都可以进入下一步）
    /// <summary>
    /// Name of an object whose activeSelf, together with skipIfOpen, decides whether StartTrigger
    /// ends the step right away.
    /// </summary>
    public string openObjectName;

    public bool showArrow = true;
    /// <summary>
    /// When true, the step is skipped if openObjectName is active; when false, it is skipped if
    /// that object is inactive.
    /// </summary>
    public bool skipIfOpen;

    /// <summary>
    /// When set, Awake already flags a guide battle, before the step starts.
    /// </summary>
    public bool isBattleGuide = false;

    public string tip;

    public string[] showObjectName;
    public string[] hideObjectName;
    public Vector3 rotation = Vector3.zero;
    /// <summary>
    /// Local position for the arrow child; used only when showArrow is true.
    /// </summary>
    public Vector3 postion;

    public Vector3 arrowRotation = Vector3.zero;
    /// <summary>
    /// Local position applied to the parent of the tip label on the clone.
    /// </summary>
    public Vector3 tipPostion = Vector3.zero;


    protected GuideArrow2D clone;
    protected Transform putArrowTrans;
    /// <summary>
    /// Filled in Awake from clickArrowToNextStep; stays null when that array is empty.
    /// </summary>
    protected GameObject[] eventTrans;
    protected override void Awake()
    {
        base.Awake();
        if (!string.IsNullOrEmpty(putArrowObjectName))
        {
            putArrowTrans = GuideDisplayControl.names[putArrowObjectName].transform;

        }
        if (clickArrowToNextStep.Length > 0)
        {
            eventTrans=new GameObject[clickArrowToNextStep.Length];
            for (int i = 0; i < clickArrowToNextStep.Length;i++)
            {
                eventTrans[i] = GuideDisplayControl.names[clickArrowToNextStep[i]];
            }
        }
        if (isBattleGuide)
        {
            SetUpModel.isGuideBattle = true;
        }
    }

    
 

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        foreach (var item in showObjectName)
        {
            GuideStepModel.SetLock(item, true, false);//引导步骤加载打开碰撞
        }

        foreach (var item in hideObjectName)
        {
            GuideStepModel.SetLock(item, false, false);//引导步骤加载时关闭碰撞
        }

        if (!string.IsNullOrEmpty(openObjectName))
        {
            var isActiveSelf = GuideDisplayControl.names[openObjectName].activeSelf;
            // Example: skipIfOpen true with the object active, or skipIfOpen false with it
            // inactive, ends here. Completion runs only when showArrow is true; otherwise the
            // method returns with nothing hooked.
            if (skipIfOpen && isActiveSelf)
            {
                if (showArrow)
                {
                    OnGuideStepOk();
                }
                return;
            }

            if (!skipIfOpen && !isActiveSelf)
            {
                if (showArrow)
                {
                    OnGuideStepOk();
                }
                return;
            } 
        }//直接用openobjectname和引导名相同的对象判断是否应该忽略该步骤

        // The arrow and the click hooks exist only when both a target and an arrow prefab are set;
        // otherwise nothing here advances the step.
        if (putArrowTrans && guideArrow)
        {
            clone = Instantiate(guideArrow) as GuideArrow2D;
            // Parented next to the target, then set to zero position and unit scale so it sits at
            // the parent's origin.
            clone.transform.parent = putArrowTrans.parent;
            if (showArrow)
            {
                clone.arrow.transform.localPosition = postion;
                clone.arrow.transform.localEulerAngles = rotation;
            }
            else
            {
                clone.arrow.gameObject.SetActive(false);
            }
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.arrowRotation.localEulerAngles = arrowRotation;
            clone.tips.transform.parent.localPosition = tipPostion;
            clone.SetTip(tip);

            if (null != eventTrans)
            {
                foreach (var item in eventTrans)
                {
                    UIEventListener.Get(item.gameObject).onClick += NextStep;
                }
            }
        }
    }

    /// <summary>
    /// When the guide is skipped, only the show and hide locks are applied, with no arrow and no
    /// hooks.
    /// </summary>
    public override void SkipGuideTriggerOver()
    {
        foreach (var item in showObjectName)
        {
            GuideStepModel.SetLock(item, true, false);//引导步骤加载打开碰撞
        }

        foreach (var item in hideObjectName)
        {
            GuideStepModel.SetLock(item, false, false);//引导步骤加载时关闭碰撞
        }
    }

    /// <summary>
    /// Virtual so subclasses can change how the step advances; the obj argument is not used here.
    /// </summary>
    public virtual void NextStep(GameObject obj)
    {
        if (null != eventTrans && eventTrans.Length > 0)
        {
            foreach (var item in eventTrans)
            {
                UIEventListener.Get(item.gameObject).onClick -= NextStep;
            }
        }

        OnGuideStepOk();
    }
    public override void OnGuideStepOk()
    {

        if (clone) Destroy(clone.gameObject);
        // Runs before the base completion and the detach call. This component's own NotifyStepOK
        // also receives it, and DontRequireReceiver prevents an error when no method handles it.
        this.SendMessage("NotifyStepOK", SendMessageOptions.DontRequireReceiver);

        
        base.OnGuideStepOk();
        if (detachControl)
        {
            detachControl.DoDetach(null);
        }
    }

    /// <summary>
    /// Optional; DoDetach is called with null arguments after each completion.
    /// </summary>
    public IGuideDetachControl detachControl;
    public void OnDestroy()
    {
        if (null != eventTrans && eventTrans.Length > 0)
        {
            foreach (var item in eventTrans)
            {
                // Unity's overloaded null check skips objects that were already destroyed during
                // teardown.
                if (item.gameObject)
                {
                    UIEventListener.Get(item.gameObject).onClick -= NextStep;
                }
            }
        }
        if (clone) Destroy(clone.gameObject);
    }

    /// <summary>
    /// Empty hook reached through the SendMessage in OnGuideStepOk; subclasses override it.
    /// </summary>
    public virtual void NotifyStepOK()
    {

    }
}
