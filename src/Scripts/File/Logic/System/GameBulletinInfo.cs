/*
 * One bulletin row showing a bracketed date and a title. Label errors are swallowed, so the
 * background is still set to keep the alternating row pattern.
 */
using System;
using UnityEngine;

public class GameBulletinInfo : MonoBehaviour
{
    public UILabel startTime;
    public UILabel info;
    public GameObject bg;

    public void SetBulletinInfo(DateTime startTime, string info, bool showbg)
    {
        try
        {
            this.startTime.text = "【" + startTime.ToString("yyyy-MM-dd") + "】";
            this.info.text = info;
        }
        catch { }
        bg.SetActive(showbg);
    }
}
