/*
 * Shows the on-screen hit marks in two ways. Strike flashes them once: they fade to white, hold,
 * then fade out and hide. ValueChang switches them into a steady display that blocks further
 * strikes. m_isShow stops flashes from overlapping, and enabledEffect stops a running flash from
 * hiding a steady display. The marks are scaled to the screen in Awake and on every display-mode
 * change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///  受击效果 
/// ValueChang函数切换常驻显示，Strike通过启动showStrike协同程序显示一次受击效果
/// </summary>
public class warGUIStrikeMark : warGUIScreenChange
{
    private static warGUIStrikeMark inst;

    public static warGUIStrikeMark Instance
    {
        get
        {
            return inst;
        }
    }

    public UITexture[] marks;
    bool m_isShow = false;
    float[] marksx;
    float[] marksy;
    /// <summary>
    /// 初始化StrikeMark
    /// </summary>
    public override void Awake()
    {
        inst = this;
        // Starts hidden, and Strike or ValueChang(true) makes it visible.
        this.gameObject.SetActive(false);
        ScrChang();
    }

    public override void ScreenChangeUpdate(SetUpModel.displayModel mode)
    {
        ScrChang();
    }

    /// <summary>
    /// 打击
    /// </summary>
    bool enabledEffect = true;
    public void Strike()
    {
        if (!enabledEffect)
        {
            return;
        }

        //m_isShow判断是否正在显示受击效果，若没有，就设为true并启动showStrike协同程序。
        //当协同程序完成，再将它设为false，进行下一次受击。这样一次受击不会重复显示效果。
        if (!m_isShow)//如果没有显示效果，就进入这段代码
        {

            m_isShow = true;
            warGUI.showGameObj(this.gameObject, true);//显示这个gameObject
            if (marks != null && marks.Length > 0)//如果有组件
            {
                foreach (UITexture go in marks)
                {
                    TweenColor.Begin(go.gameObject, 0.1f, Color.white);//渐变为白色
                }
            }
            //开启协同程序
            StartCoroutine(showStrike());
        }
    }

    /// <summary>
    /// Passing true keeps the marks on in white and blocks Strike. Passing false fades them to
    /// clear, hides the object and lets Strike work again.
    /// </summary>
    public void ValueChang(bool valueLow)
    {
        m_isShow = valueLow;
        enabledEffect = !valueLow;


        ScrChang();
        warGUI.showGameObj(this.gameObject, valueLow);
        Color c = Color.clear;
        if (valueLow)
        {
            c = Color.white;
        }

        if (marks != null && marks.Length > 0)
        {
            foreach (UITexture go in marks)
            {
                TweenColor.Begin(go.gameObject, 0.05f, c);
            }
        }
    }
    //标记渐隐为透明
    IEnumerator showStrike()
    {
        // One flash takes 0.8 s: a 0.1 s fade to white started by Strike, a hold until 0.5 s, a
        // 0.3 s fade to clear, then the object hides at 0.8 s. The fade-out and hide are skipped
        // if ValueChang(true) ran in the meantime.
        yield return new WaitForSeconds(0.5f);
        if (enabledEffect && marks != null && marks.Length > 0)
        {
            foreach (UITexture uif in marks)
            {
                TweenColor.Begin(uif.gameObject, 0.3f, Color.clear);
            }
        }

        yield return new WaitForSeconds(0.3f);
        if (enabledEffect)
        {
            warGUI.showGameObj(this.gameObject, false);//隐藏Marks组件
            m_isShow = false;// 代表受击效果完成，下次受击可以重新打开受击效果
        }
    }

    //根据屏幕尺寸缩放标记
    void ScrChang()
    {
        for (int i = 0; i < marks.Length; i++)
        {
            // Width follows the screen width and height is 65% of the screen height, so 1280×720
            // gives a scale of (1280, 468, 0).
            marks[i].transform.localScale = new Vector3(Screen.width, Screen.height * 0.65f);
		}
		
    }
}
