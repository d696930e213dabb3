/*
 * Shows both sides' scores in point-capture mode through the static Instance, and resets them to 0
 * and 0 in Awake.
 */
using UnityEngine;

/// <summary>
/// 占点模式顶部信息: 双方分数, 进入资源点时显示占点进度
/// </summary>
public class WarGUIModePointTc : warGUI
{
    static WarGUIModePointTc inst;
    public UILabel myValue;
    public UILabel enemyValue;
    public GameObject ProgressObj;

    public static WarGUIModePointTc Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
        scoreRefresh(0, 0);
    }

    /// <summary>
    /// Labels that are not assigned are skipped.
    /// </summary>
    public void scoreRefresh(int myNum, int enemyNum)
    {
        if (myValue)
        {
            myValue.text = myNum.ToString();
        }
        if (enemyValue)
        {
            enemyValue.text = enemyNum.ToString();
        }
    }
}
