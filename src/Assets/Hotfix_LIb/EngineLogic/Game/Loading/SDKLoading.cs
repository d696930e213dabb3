/*
 * Drives the startup loading screen: it either starts the platform login or goes straight to
 * loading, then loads scenes additively one after another while moving a progress bar and a marker
 * effect and swapping tip labels. The chain runs PreLoadModel, then PreLoadAvator when
 * ModelPoolsInitFinished is called, then StartGame when LoadAvatorFinished is called. StartGame is
 * held back from activating until the server list arrives. The static inst, set in Awake, lets
 * those static entry points and DownloadFileProgress reach the screen, and SDKDelegate.isLoadOver
 * decides whether a later pass skips straight to StartGame.
 */
using UnityEngine;
using System.Collections;

public class SDKLoading : MonoBehaviour
{
    public bool platformStart; //平台是否启动
    public bool click2Login; //true 为点击账号登陆按钮进入游戏  false为点击开始游戏按钮进入
    public UILabel loadSceneTip;
    public UILabel loadModelTip;
    public UILabel downloadFileTip;
    public UISlider progress;    //进度条
    public Transform filledEffect;  //进度条进度标记特效
    public GameObject loginBtn;  //登陆按钮

    private int idx = 0;  //记录tip:加载模型 索引
    private string[] modelTipTxt;  //加载模型提示
    private string[] sceneTip;     //加载场景提示
    private string[] downloadTip;  //下载资源提示
    /// <summary>
    /// Captured once in Awake and used as the distance the marker travels, so marker x = markPosX +
    /// sliderFGScaleX * sliderValue.
    /// </summary>
    private float sliderFGScaleX;  //sliderForeground的缩放X
    private float markPosX;  //提示标记Trans的local位置
    private static SDKLoading inst;


    static public bool logining = false;
    void Awake()
    {
        inst = this;
        NoSDKLoadModelScene.isNormalLoad = true;
        markPosX = filledEffect.localPosition.x;
        sliderFGScaleX = progress.transform.FindChild("Foreground").transform.localScale.x;
        progress.transform.parent.gameObject.SetActive(false);
        // Each label's design-time text holds several tips separated by '|'. They are split into
        // arrays here and the labels are cleared, so later code picks tips by index: sceneTip
        // needs two entries and downloadTip needs three.
        modelTipTxt = StringUtil.Split(loadModelTip.text, '|', true);
        sceneTip = StringUtil.Split(loadSceneTip.text, '|', true);
        downloadTip = StringUtil.Split(downloadFileTip.text, '|', true);
        loadSceneTip.text = loadModelTip.text = downloadFileTip.text = string.Empty;
        UIEventListener.Get(loginBtn).onClick = LoginPlatform;
       
        
        //平台参数初始化
        SDKDelegate.Init(platformStart);
        // With Login2Full, the screen waits for the login button when click2Login is set.
        // Otherwise the editor loads at once, while a device logs in to the platform first.
        // Login2ServerList always loads at once.
        switch (SDKDelegate.loginType)
        {
            case SDKDelegate.SDKLoginType.Login2Full:
                if (!click2Login)
                {
                    if (Application.isEditor)
                    {
                        LoadScene();
                    }
                    else
                    {
                        LoginPlatform(null);
                    }
                }
                break;
            case SDKDelegate.SDKLoginType.Login2ServerList:
                LoadScene();
                break;
        }
        
    }



    /// <summary>
    /// 登陆平台
    /// </summary>
    /// <param name="obj"></param>
    private void LoginPlatform(GameObject obj)
    {
        SDKDelegate.loginSuccAction = () =>
        {
            loginBtn.collider.enabled = false;
        };
        // Hands LoadScene to SDKDelegate as the login-over action, so the loading chain starts
        // from there.
        SDKDelegate.loginOverAction = LoadScene;
        StartCoroutine(SDKDelegate.LoginPlatform());

    }

    /// <summary>
    /// 加载场景
    /// </summary>
    private void LoadScene()
    {
        loginBtn.collider.enabled = false;
        // The first pass sets the flag and starts at PreLoadModel; any later pass goes straight to
        // StartGame.
        if (!SDKDelegate.isLoadOver)
        {
            SDKDelegate.isLoadOver = true;
            LoadPreModel();
        }
        else
        {
            LoadAvatorFinished();
        }
        progress.transform.parent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Loads a scene additively and animates the bar. With isShowScene, activation is held off,
    /// which stops Unity's reported progress at 0.9 and ends the loop there. The scene is released
    /// only when GetServerList calls back, after the tips and the bar are hidden.
    /// </summary>
    IEnumerator LoadLevelString(string level,bool isShowScene=false)
    {
        if (idx + 1 <= modelTipTxt.Length)
        {
            loadModelTip.text = modelTipTxt[idx++];
        }
        AsyncOperation async = Application.LoadLevelAdditiveAsync(level);
        if (isShowScene)
        {
            async.allowSceneActivation = false;
        }
        Vector3 pos = filledEffect.transform.localPosition;
        filledEffect.gameObject.SetActive(true);
        while (!async.isDone && async.progress < 0.9f)
        {
            // The bar is offset by 0.1 so it never shows empty: progress 0.5 gives sliderValue 0.6
            // and moves the marker to markPosX + 0.6 * sliderFGScaleX.
            progress.sliderValue = async.progress+0.1f;
            pos.x = markPosX + sliderFGScaleX * progress.sliderValue;
            filledEffect.transform.localPosition = pos;
            yield return new WaitForEndOfFrame();
        }
        filledEffect.gameObject.SetActive(false);
        progress.sliderValue = 1;
        if (isShowScene)
        {
            loadSceneTip.text = sceneTip[1];
            StartCoroutine(SDKDelegate.GetServerList(() =>
            {
                loadSceneTip.gameObject.SetActive(false);
                loadModelTip.gameObject.SetActive(false);
                downloadFileTip.gameObject.SetActive(false);
                progress.transform.parent.gameObject.SetActive(false);
                async.allowSceneActivation = true;
            }));
        }
    }

    public void LoadPreModel()
    {
        loadSceneTip.gameObject.SetActive(false);
        loadModelTip.gameObject.SetActive(true);
        downloadFileTip.gameObject.SetActive(false);
        loadSceneTip.text = sceneTip[0];
        StartCoroutine(LoadLevelString("PreLoadModel"));
    }

    /// <summary>
    /// 0 &lt;= cur &lt; max shows the first download tip with the marker. cur &gt;= max &gt; 0
    /// shows the second tip and hides the marker, and max &lt; 0 shows the third. max == 0 leaves
    /// the text as it was. With fewer than three tips only an error is logged, but the bar still
    /// moves.
    /// </summary>
    public static void DownloadFileProgress(int cur,int max)
    {
        if (inst)
        {
            if (!inst.progress.transform.parent.gameObject.activeSelf)
            {
                inst.progress.transform.parent.gameObject.SetActive(true);
            }
            inst.loadSceneTip.gameObject.SetActive(false);
            inst.loadModelTip.gameObject.SetActive(false);
            inst.downloadFileTip.gameObject.SetActive(true);
            if (inst.downloadTip.Length < 3)
            {
                Debug.LogError("the downloadTip length error!");
            }
            else
            {
                if (cur >= 0 && cur < max && max > 0) //下载
                {
                    inst.downloadFileTip.text = inst.downloadTip[0];
                    inst.filledEffect.gameObject.SetActive(true);
                }
                if (cur >= max && max > 0) //预热
                {
                    inst.downloadFileTip.text = inst.downloadTip[1];
                    inst.filledEffect.gameObject.SetActive(false);
                }
                if (max < 0) //更新资源中
                {
                    inst.downloadFileTip.text = inst.downloadTip[2];
                    inst.filledEffect.gameObject.SetActive(false);
                }
            }
            Vector3 pos = inst.filledEffect.transform.localPosition;
            // A max of zero or less is treated as 1 to avoid dividing by zero; cur 3 of max 10
            // gives 0.3 + 0.1 = 0.4.
            inst.progress.sliderValue = (float)cur / (max <= 0 ? 1 : max) + 0.1f;
            pos.x = inst.markPosX + inst.sliderFGScaleX * inst.progress.sliderValue;
            inst.filledEffect.transform.localPosition = pos;
        }
        else
        {
            Debug.LogError("no inst of sdkloading!");
        }
        
    }

    /// <summary>
    /// Moves the chain from PreLoadModel to PreLoadAvator; it does nothing when no instance is set.
    /// </summary>
    public static void ModelPoolsInitFinished()
    {
        if (inst)
        {
            inst.StartCoroutine(inst.LoadLevelString("PreLoadAvator"));
        }
    }

    public static void LoadAvatorFinished()
    {
        if (inst)
        {
            inst.loadSceneTip.gameObject.SetActive(true);
            inst.loadModelTip.gameObject.SetActive(false);
            inst.downloadFileTip.gameObject.SetActive(false);
            inst.loadSceneTip.text = inst.sceneTip[0];
            inst.StartCoroutine(inst.LoadLevelString("StartGame",true));
        }
    }

    static public void Destroy()
    {
        NGUITools.Destroy(inst.gameObject);
    }

    /// <summary>
    /// Forces the full login path, then reloads the SDKLoadControl scene.
    /// </summary>
    static public void ReLoadToSDK()
    {
        SDKDelegate.loginType = SDKDelegate.SDKLoginType.Login2Full;
        Application.LoadLevel("SDKLoadControl");
    }
}
