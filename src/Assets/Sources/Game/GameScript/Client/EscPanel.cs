using UnityEngine;

public class EscPanel : MonoBehaviour
{
    public Transform m_ColorFill;
    public UILabel   m_HintLabel;
    public GameObject m_OldPanel;
    public GameObject m_Cursor;
    public GameObject m_Border;
    
    private static EscPanel inst;
    public static EscPanel Instance
    {
        get { return inst; }
    }
    public static bool CursorState = false;
    
    void Awake()
    {
        inst = this;
        m_OldPanel.SetActive(false);
        HidePanel(false);
    }
    
    public static void LockCursor(bool isLock)
    {
        Screen.lockCursor=isLock;
    }
    
    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            if(SetUpModel.Instance.gameObject.activeSelf)
            {
                return;
            }
#if !UNITY_WEBPLAYER
            if(SetUpHelper.Instance.RealFullScreen&&UserDataHelper.GetPrivateUserData().isFight)//全屏模式下，且为战斗状态下，全屏才有效
			{
				SetUpHelper.Instance.SetFocusValue(true);
				return;
            }
#endif
            SetUpHelper.Instance.SetFocusValue(false);
            //判断是否已进入选择角色界面
            if(string.IsNullOrEmpty(UserDataHelper.GetPrivateUserData().nickName))
            {
                return;
            }
            HidePanel(true);
            m_ColorFill.localScale = new Vector3(Screen.width, Screen.height, 1);
            m_HintLabel.transform.localPosition = new Vector3(0, 0, 0);
            UIEventListener.Get(m_ColorFill.gameObject).onClick += BgClick;
            if (warGUIFrontSight.Instance)
                warGUIFrontSight.showSight(false);
        }
        else
        {
            SetUpHelper.Instance.SetFocusValue(true);
        }
    }

    void BgClick(GameObject obj)
    {
        UIEventListener.Get(m_ColorFill.gameObject).onClick -= BgClick;
        HidePanel(false);
        SetUpHelper.Instance.SetFocusValue(true);
        if (GuideLoader.Instance.hasFinished())
        {
            LockCursorState();
        }
        else if (CursorState)
        {
            LockCursorState();
        }
        else
        {
            return;
        }
        if (warGUIFrontSight.Instance)
            warGUIFrontSight.showSight(true);
    }

    private void LockCursorState()
    {
        if (!UserDataHelper.GetPrivateUserData().isFight)
        {
            LockCursor(false);
        }
        else if (warGUIFloat.HaveFlotPanel())
        {
            LockCursor(true);
        }
        else
        {
            LockCursor(false);
        }
    }

    void HidePanel( bool onOff )
    {
        m_ColorFill.parent.gameObject.SetActive(onOff);
    }

    void windowFocus(string focus)
    {
        if (focus == "false")
        {
            if(SetUpHelper.Instance.RealFullScreen)
            {
                return;
            }
            HidePanel(true);
            m_ColorFill.localScale = new Vector3(Screen.width, Screen.height, 1);
            m_HintLabel.transform.localPosition = new Vector3(0, 0, 0);
            UIEventListener.Get(m_ColorFill.gameObject).onClick += BgClick;
        }
    }
}
