/*
 * Runs the settings panel: it holds the controls for display mode, quality, volumes, mouse
 * sensitivity and privacy options, and mirrors them into SetUpHelper.Instance. It packs them into
 * a comma-separated string and sends it through PersonAction.SendGameSetting when the panel is
 * closed, when the player returns to the game, or when a battle is exited. Awake publishes the
 * static instance, wires the buttons and the "battleExitWarn" message, and registers for keys.
 * SetValue pushes stored values into the controls, and UpdateUserValue reads them back. Much of
 * the logic branches on the private user data's isFight flag.
 */
using UnityEngine;
using System.Collections.Generic;
using JALMENO.RPC;
public class SetUpModel : KeyProcess
{
    public UIFilledSprite m_mask;
    
    public UICheckbox windowMode;//窗口模式
    public UICheckbox screenMode;//全屏模式
    public UICheckbox gameHighQuality;//游戏画质-高
    public UICheckbox gameLowQuality;//游戏画质-低
    public UISlider mouseSensitivity;//鼠标灵敏度
    public UISlider backgroundMusic;//背景音乐
    public UISlider soundEffect;//音效
    public UICheckbox addFriend;//添加好友不需验证
    public UICheckbox lookUserInfo;//允许查看玩家资料
    public UICheckbox shieldInfomation;//拒绝接受陌生人消息
    public UICheckbox refuseInvitation;//拒绝游戏邀请
       
    #region//pve
    public GameObject ExitGameBtn;//退出游戏
    public GameObject CloseGameBtn;//关闭游戏
    public GameObject BackToGameBtn;//返回游戏
    public GameObject[] HallBtns;//关闭  返回游戏隐藏  退出游戏 放在中间



    #endregion

    /// <summary>
    /// Set in Awake, so it stays null until a panel has woken; LockPanel checks it for that reason.
    /// </summary>
    private static SetUpModel inst;

    public event OnBgMusic OnBgMusic;

    /// <summary>
    /// Components told about display-mode changes by WarGuiScreenChange.
    /// </summary>
    public List<warGUIScreenChange> warGUINeedChangeList = new List<warGUIScreenChange>();

    public static bool isGuideBattle = false;
    
    public enum displayModel { winModel, fullModel, maxMode }//视图显示的模式   

	/// <summary>
	/// While true, KeyActive returns at once and does nothing.
	/// </summary>
	public static bool isLoadingMode = true;

    public static SetUpModel Instance
    {
        get 
        {
            return inst;
        }
    }

    /// <summary>
    /// Listeners and key registration come first; any saved settings string is then handed to
    /// SetUpHelper for parsing.
    /// </summary>
    void Awake()
    {
        inst = this;
        keyMapping = "SetUpModel";
        UIEventListener.Get(ExitGameBtn).onClick += OnExitGameClick;
        UIEventListener.Get(CloseGameBtn).onClick += OnCloseBtnClick;
        UIEventListener.Get(BackToGameBtn).onClick += OnBackToGameClick;
        Messenger.AddListener("battleExitWarn", BattleExitOK);
        RegKeyListener.RegKey(this);
        if (SetUpHelper.Instance.savedSetting != null)
        {
            SetUpHelper.Instance.StringSplit(SetUpHelper.Instance.savedSetting);
        }
    }
    /// <summary>
    /// Leaving real fullscreen resets the helper's full-screen counter and flag before the buttons
    /// are refreshed and the cursor is unlocked.
    /// </summary>
    public override void KeyActive()
    {
        if (isLoadingMode)
        {
            return;
        }
        if (SetUpHelper.Instance.RealFullScreen)
        {
            SetUpHelper.Instance.m_FullCont = 0;
            SetUpHelper.Instance.RealFullScreen = false;
        }
        SetUpHelper.Instance.SetBtnsVisible();
        EscPanel.LockCursor(false);
    }

    public void WarGuiScreenChange(displayModel mode)
    {
        foreach (warGUIScreenChange gui in warGUINeedChangeList)
        { 
            // The Unity object check skips list entries that are null or destroyed.
            if(gui)
            gui.ScreenChangeUpdate(mode);      
        }
    }
    
    public void OnExitGameClick(GameObject go)
    {
    }

    /// <summary>
    /// The network connection is closed first. In a fight the web page is told to go windowed, the
    /// spawner exits and the settings are sent. Outside a fight the application quits. In both
    /// cases isFight is cleared afterwards.
    /// </summary>
    private void BattleExitOK()
    {
        //退出的时候关闭连接
        Netbase.Singleton.Close();
        if (UserDataHelper.GetPrivateUserData().isFight)
        {
            if (SpawnPlayerInGroup.Instance)
            {
                Application.ExternalCall("CallScreen", "Window");
                SpawnPlayerInGroup.Instance.OnExit();
            }
            PersonAction.SendGameSetting(StringSets());
        }
        else
        {
            Application.Quit();
        }
        UserDataHelper.GetPrivateUserData().isFight = false;
    }

    public void OnCloseBtnClick(GameObject go)
    {
        // Copying the controls into the helper first matters, because StringSets reads the privacy
        // flags from the helper rather than from the checkboxes.
        UpdateUserValue();
        PersonAction.SendGameSetting(StringSets());
    }

    public void OnBackToGameClick(GameObject go)
    {
        UpdateUserValue();
        EscPanel.LockCursor(true);
        PersonAction.SendGameSetting(StringSets());
        if (warGUIFrontSight.Instance)
        {
            warGUI.showGameObj( warGUI.GuiObj["GUI_Sight"], true);
        }
    }

    /// <summary>
    /// Builds ten comma-separated fields: window mode, quality, music, effects, mouse, four privacy
    /// flags, then real fullscreen. The window field is inverted: a checked window box gives 0. For
    /// example, window checked, high quality, music 0.5, effects 0.75 and a mouse slider of 0.12345
    /// start the string "0,1,0.5,0.75,0.123,...". The mouse field is the raw slider value, not the
    /// helper's scaled one.
    /// </summary>
    public string StringSets()
    {

        int WindowMode = windowMode.isCheckedValue ? 0 : 1;
        int HighQuality = gameHighQuality.isCheckedValue ? 1 : 0;
        float BgMusic = (float)System.Math.Round(backgroundMusic.sliderValue, 3);
        float SoundEft = (float)System.Math.Round(soundEffect.sliderValue, 3);
        float MouseSen = (float)System.Math.Round(mouseSensitivity.sliderValue, 3);
        int AddFriend = SetUpHelper.Instance.AddFriend ? 1 : 0;
        int LookUserInfo = SetUpHelper.Instance.LookUserInfo ? 1 : 0;
        int ShieldInfomation = SetUpHelper.Instance.ShieldInfomation ? 1 : 0;
        int RefuseInvitation = SetUpHelper.Instance.RefuseInvitation ? 1 : 0;
        int FullScreen = SetUpHelper.Instance.RealFullScreen ? 1 : 0;
        string set = WindowMode + "," + HighQuality + "," + BgMusic + "," + SoundEft + "," + MouseSen + "," + AddFriend + "," + LookUserInfo + "," + ShieldInfomation + "," + RefuseInvitation + "," + FullScreen;
        return set;
    }

    /// <summary>
    /// Outside a fight, the exit and back-to-game buttons are hidden; in a fight, every hall button
    /// is hidden instead.
    /// </summary>
    public void BtnsVisible()
    {
        if (!UserDataHelper.GetPrivateUserData().isFight)
        {
            ExitGameBtn.SetActive(false);
            BackToGameBtn.SetActive(false);
        }
        else
        {
            foreach (GameObject go in HallBtns)
            {
                go.SetActive(false);
            }
        }
    }

    private void OnSelectHigh(bool enable)
    {
    }

    private void OnSelectLow(bool enable)
    {
        // Sets Unity quality level index 1.
        QualitySettings.SetQualityLevel(1);
    }

    /// <summary>
    /// Acts only during a fight and only when the box becomes checked, so unchecking is ignored. In
    /// a web player it also asks the page to go full screen. It then clears the helper's window
    /// flag and notifies listeners with maxMode.
    /// </summary>
    public void OnFullScreen(bool enable)
    {

        if (UserDataHelper.GetPrivateUserData().isFight)
        {
            if (!enable)
            {
                return;
            }
            else
            {
                if(Application.isWebPlayer)
                {
                    Application.ExternalCall("CallScreen", "FullScreen"); 
                }
            }
            SetUpHelper.Instance.WindowMode = false;
            WarGuiScreenChange(displayModel.maxMode);
        }
    }

    /// <summary>
    /// Mirrors OnFullScreen: only in a fight and only on checking, it asks the page for windowed
    /// mode, sets the window flag and notifies listeners with winModel.
    /// </summary>
    public void OnWindow(bool enable)
    {


        if (UserDataHelper.GetPrivateUserData().isFight)
        {
            if (!enable)
            {
                return;
            }
            else
            {
                if (Application.isWebPlayer)
                {
                    Application.ExternalCall("CallScreen", "Window");
                }
            }
            SetUpHelper.Instance.WindowMode = true;
            WarGuiScreenChange(displayModel.winModel);
        }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    /// <param name="value"></param>
    private void OnBgMusicChange(float value)
    {
        // The volume is applied, then stored in the helper, then passed on to subscribers of
        // OnBgMusic.
        RegAudioListener.SetVolume(value, GameAudio.SOUND_TYPE.LOBBY_BACKGROUP_SOUND);
        SetUpHelper.Instance.BgMusicValue = value;
        OnChangeBgMusic(value);
    }

    public void OnChangeBgMusic(float value)
    {
        // Guards against the event having no subscribers.
        if (OnBgMusic != null)
        {
            OnBgMusic(value);
        }
    }

    /// <summary>
    /// 音效
    /// </summary>
    /// <param name="value"></param>
    private void OnSoundEffectChange(float value)
    {
        RegAudioListener.SetVolume(value, GameAudio.SOUND_TYPE.LOBBY_EFFECT_SOUND);
        SetUpHelper.Instance.SoundEffectValue = value;
    }

    /// <summary>
    /// 更新UserData中的设置值
    /// </summary>
    public void UpdateUserValue()
    {

        SetUpHelper.Instance.WindowMode = windowMode.isChecked ? true : false;
        SetUpHelper.Instance.GameQuality = gameHighQuality.isChecked ? true : false;
        SetUpHelper.Instance.BgMusicValue = backgroundMusic.sliderValue;
        SetUpHelper.Instance.SoundEffectValue = soundEffect.sliderValue;
        // A zero slider maps to 0.1 so the stored sensitivity never reaches zero; otherwise the
        // slider is scaled by 5, so 0.4 becomes 2.0.
        if (mouseSensitivity.sliderValue == 0)
        {
            SetUpHelper.Instance.MouseSensitiveValue = 0.1f;
        }
        else
        {
            SetUpHelper.Instance.MouseSensitiveValue = mouseSensitivity.sliderValue * 5;
        }
        // Privacy options are read from the controls only outside a fight; in a fight the helper
        // keeps its previous values.
        if (!UserDataHelper.GetPrivateUserData().isFight)
        {
            SetUpHelper.Instance.AddFriend = addFriend.isChecked ? true : false;
            SetUpHelper.Instance.LookUserInfo = lookUserInfo.isChecked ? true : false;
            SetUpHelper.Instance.ShieldInfomation = shieldInfomation.isChecked ? true : false;
            SetUpHelper.Instance.RefuseInvitation = refuseInvitation.isChecked ? true : false;
        }

    }

    public void UpdateGUILayout(int a)
    {
    }

    /// <summary>
    /// Loads stored settings into the controls and the helper, and applies both volumes directly to
    /// the audio system.
    /// </summary>
    public void SetValue(float bgMusic, float sound, 
                         bool friend, bool userInfo, bool shieldInfo, bool refuseIvit,
                         bool windMode, bool hightQuality, float mouseSens)
    {
        backgroundMusic.sliderValue = bgMusic;
        soundEffect.sliderValue = sound;
        SetUpHelper.Instance.BgMusicValue = bgMusic;
        SetUpHelper.Instance.SoundEffectValue = sound;

        // As in UpdateUserValue, the privacy checkboxes are touched only outside a fight.
        if (!UserDataHelper.GetPrivateUserData().isFight)
        {
            addFriend.isChecked = friend;
            lookUserInfo.isChecked = userInfo;
            shieldInfomation.isChecked = shieldInfo;
            refuseInvitation.isChecked = refuseIvit;
        }

        // Only the checkbox for the chosen side is checked; the other box is not cleared here.
        if (windMode)
        {
            windowMode.isChecked = true;
        }
        else
        {
            screenMode.isChecked = true;
        }
    
        if (hightQuality)
        {
            gameHighQuality.isChecked = true;
        }
        else
        {
            // Choosing low quality also applies quality level 1 at once, whereas high quality
            // changes no level here.
            gameLowQuality.isChecked = true;
            QualitySettings.SetQualityLevel(1); 
        }

        // Reverses the ×5 scaling from UpdateUserValue, so a stored 2.0 puts the slider at 0.4.
        mouseSensitivity.sliderValue = mouseSens / 5;
        RegAudioListener.SetVolume(bgMusic, GameAudio.SOUND_TYPE.LOBBY_BACKGROUP_SOUND);
        RegAudioListener.SetVolume(sound, GameAudio.SOUND_TYPE.LOBBY_EFFECT_SOUND);
    }

    /// <summary>
    /// Locking disables the exit button's collider so it cannot be clicked. Without an instance the
    /// call does nothing.
    /// </summary>
    public static void LockPanel(bool isLock)
    {
        if (inst)
        {
            inst.ExitGameBtn.collider.enabled = !isLock;
        }
    }
}
