/*
 * Drives a loading screen's bars and labels and forwards progress to two cutscene effects. Awake
 * records starting scales and positions and disables the component; SetTotalLoadFileNumber
 * re-enables it and sets the percent each file is worth. SetProgress scales the initial bar to a
 * 0-1 fraction, and each SetLoadFileCurrentCnt grows the total bar, updates the labels and slides
 * the percent label and both effects by the bar's growth. Update lets the glow bar trail the total
 * bar, and Clear restores everything Awake recorded.
 */
using UnityEngine;

/// <summary>
/// 此类只是负责UI进度的加载
/// </summary>
public class LoadingLoadEffect : MonoBehaviour
{
    public UISprite progressBar;//初始进度条

    public Transform big;//总进度条
    public Transform bigFill;//总进度条发光

    public UILabel loadFileTotal;//加载文件总数
    public UILabel loadCurFileCnt;//当前加载文件数量
    public UILabel progressText;//当前进度符文字
    /// <summary>
    /// 览致效果
    /// </summary>
    public UICutscenesEffect manEffect;
    /// <summary>
    /// 单位特效
    /// </summary>
    public UICutscenesEffect ghostEffect;

    /// <summary>
    /// 进度文字初始X值
    /// </summary>
    private float progressTxtOldX;
    /// <summary>
    /// 奖励大条
    /// </summary>
    private float bigOldScaleX;
    /// <summary>
    /// 奖励光条
    /// </summary>
    private float bigFillOldScaleX;
    /// <summary>
    /// Scratch vector that CalcVector3 fills before each assignment; read it right away, since the
    /// next CalcVector3 call overwrites it.
    /// </summary>
    private Vector3 allUseVector = Vector3.zero;
    /// <summary>
    /// 览致效果初始偏移面板x值
    /// </summary>
    private float manEffectOldX;
    /// <summary>
    /// 返回xx效果初始x值
    /// </summary>
    private float ghostEffectOldX;
    /// <summary>
    /// 进度步长
    /// </summary>
    private float barStep;
    /// <summary>
    /// 总步长
    /// </summary>
    private float allProgressStep;
    /// <summary>
    /// 奖励大条->初始偏移-奖励光条初始偏移
    /// </summary>
    private float bigAndFillRange;
    /// <summary>
    /// 当前同时加载的文件数量
    /// </summary>
    private int curFileCnt;
    
    void Awake()
    {
        manEffectOldX = manEffect.transform.localPosition.x;
        ghostEffectOldX = ghostEffect.transform.localPosition.x;
        // Resting gap between the total bar and the glow bar that Update preserves, e.g. scales
        // 300 and 280 give 20.
        bigAndFillRange = big.localScale.x - bigFill.localScale.x;
        // One percent of the initial bar's width, e.g. scale 500 gives 5 per percent.
        barStep = progressBar.cachedTransform.localScale.x / 100;

        bigOldScaleX = big.localScale.x;
        bigFillOldScaleX = bigFill.localScale.x;
        progressTxtOldX = progressText.cachedTransform.localPosition.x;
        // Stays off until SetTotalLoadFileNumber, so Update doesn't run before loading begins.
        enabled = false;
    }
    void Update__()
    {
        lock (this)
        {
            float oldX = big.localScale.x;
            float newX = curFileCnt * allProgressStep * barStep;
            CalcVector3(Time.deltaTime * newX, big.localScale.y, big.localScale.z);
            big.localScale = allUseVector;
        }
    }

    #region 外部API

    /// <summary>
    /// 设置进度
    /// </summary>
    /// <param name="value"></param>
    public void SetProgress(float value)
    {
        // value is a 0-1 fraction scaled from zero, e.g. 0.25 with barStep 5 gives width 125, and
        // both effects get the truncated percent, 25.
        CalcVector3(value * 100 * barStep, progressBar.cachedTransform.localScale.y, progressBar.cachedTransform.localScale.z);
        progressBar.transform.localScale = allUseVector;
        if (manEffect)
        {
            manEffect.SetLoadingBarProcess((int)(value * 100));
        }
        if (ghostEffect)
        {
            ghostEffect.SetLoadingBarProcess((int)(value * 100));
        }
    }
    /// <summary>
    /// 设置文件总数
    /// </summary>
    /// <param name="cnt"></param>
    public void SetTotalLoadFileNumber(int cnt)
    {
        enabled = true;
        // Percent per file, e.g. 40 files make each worth 2.5.
        allProgressStep = 100f / cnt;
        loadFileTotal.text = cnt.ToString();
        if (manEffect)
        {
            manEffect.SetAllFileCount(cnt);
        }
        if (ghostEffect)
        {
            ghostEffect.SetAllFileCount(cnt);
        }
    }
    /// <summary>
    /// 设置当前加载数量
    /// </summary>
    public void SetLoadFileCurrentCnt()
    {
        curFileCnt++;
        loadCurFileCnt.text = curFileCnt.ToString();
        float oldX = big.localScale.x;
        // Absolute width from the count, e.g. barStep 5, step 2.5 and 4 files give 50.
        CalcVector3(barStep * allProgressStep * curFileCnt, big.localScale.y, big.localScale.z);
        big.localScale = allUseVector;
        // The label count equals curFileCnt, and the percent is truncated, e.g. 2.5 times 3 shows
        // 7%.
        progressText.text = (int)(allProgressStep * (int.Parse(loadCurFileCnt.text))) + "%";
        // Only once the bar is at least its starting width do the label and effects move, each by
        // this call's growth (new width minus oldX); the label's x is capped at the negated x of
        // the initial bar's position.
        if (big.localScale.x >= bigOldScaleX)
        {
            CalcVector3(((big.localScale.x - oldX) + progressText.cachedTransform.localPosition.x), progressText.cachedTransform.localPosition.y, progressText.cachedTransform.localPosition.z);
            if (allUseVector.x > -progressBar.cachedTransform.localPosition.x)
            {
                allUseVector.x = -progressBar.cachedTransform.localPosition.x;
            }
            progressText.cachedTransform.localPosition = allUseVector;
            CalcVector3(((big.localScale.x - oldX) + manEffect.transform.localPosition.x), manEffect.transform.localPosition.y, manEffect.transform.localPosition.z);
            manEffect.transform.localPosition = allUseVector;
            CalcVector3(((big.localScale.x - oldX) + ghostEffect.transform.localPosition.x), ghostEffect.transform.localPosition.y, ghostEffect.transform.localPosition.z);
            ghostEffect.transform.localPosition = allUseVector;
        }
        //让改变的时候就刷新效果                                        
        if (manEffect)
        {
            manEffect.SetCurrentLoadFileCount(curFileCnt);
        }
        if (ghostEffect)
        {
            ghostEffect.SetCurrentLoadFileCount(curFileCnt);
        }
    }
    /// <summary>
    /// update中调用，也可以其他类型的触发设置
    /// </summary>
    void Update()
    {
        // The glow grows 10 units a frame but never past big minus the gap, e.g. big 400, gap 20
        // and glow 350 go 360, 370, 380 and stop.
        if (big.localScale.x > bigFill.localScale.x + bigAndFillRange)
        {
            CalcVector3(bigFill.localScale.x + 10, bigFill.localScale.y, bigFill.localScale.z);
            if (allUseVector.x + bigAndFillRange > big.localScale.x)
            {
                allUseVector.x = big.localScale.x - bigAndFillRange;
            }
            bigFill.localScale = allUseVector;
        }
    }
    /// <summary>
    /// 设置资源名称
    /// </summary>
    /// <param name="name"></param>
    private void SetLoadFileName(string name)
    {

    }
    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        // Disabling stops Update; counters and labels reset, every transform goes back to its
        // Awake value and both effects get SetOver.
        enabled = false;
        curFileCnt = 0;
        progressText.text = "0";
        loadFileTotal.text = "0";
        loadCurFileCnt.text = "0";

        CalcVector3(progressTxtOldX, progressText.cachedTransform.localPosition.y, progressText.cachedTransform.localPosition.z);
        progressText.transform.localPosition = allUseVector;
        CalcVector3(bigOldScaleX, big.localScale.y, big.localScale.z);
        big.localScale = allUseVector;
        CalcVector3(bigFillOldScaleX, bigFill.localScale.y, bigFill.localScale.z);
        bigFill.localScale = allUseVector;
        CalcVector3(manEffectOldX, manEffect.transform.localPosition.y, manEffect.transform.localPosition.z);
        manEffect.transform.localPosition = allUseVector;
        CalcVector3(ghostEffectOldX, ghostEffect.transform.localPosition.y, ghostEffect.transform.localPosition.z);
        ghostEffect.transform.localPosition = allUseVector;

        if (manEffect)
        {
            manEffect.SetOver();
        }
        if (ghostEffect)
        {
            ghostEffect.SetOver();
        }
    }
    #endregion

    private void CalcVector3(float x, float y, float z)
    {
        allUseVector.x = x;
        allUseVector.y = y;
        allUseVector.z = z;
    }
}
