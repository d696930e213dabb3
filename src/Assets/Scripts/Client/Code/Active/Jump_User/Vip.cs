/*
 * Fills one VIP privilege row, putting the user's value into the description and marking the row
 * locked or open against the user's level.
 */
using UnityEngine;

public class Vip : MonoBehaviour
{
    public UITexture img;
    public UILabel vipName;
    public UILabel vipDesc;
    public UISprite open;
    public UISprite noOpen;
    public UILabel openLvl;
    public UISprite split;
    void Awake()
    {
    }

    public void SetData(VipData data, int userVipLvl, int idx)
    {
        vipName.text = data.purviewName;
        vipDesc.text = data.desc;
        // Level 0 and data type 2 both give 0. Type 1 takes the value for the user's level from
        // vipData (level 3 reads index 2), and type 3 takes the same value times 100, so 0.5
        // becomes 50.
        float temp = 0;
        if (userVipLvl > 0)
        {
            switch (data.vipDataType)
            {
                case 1:
                    temp = data.vipData[userVipLvl - 1];
                    break;
                case 2:
                    temp = 0;
                    break;
                case 3:
                    temp = data.vipData[userVipLvl - 1] * 100;
                    break;
            }
        }
       
        vipDesc.text = vipDesc.text.Replace("%a", temp + "");
        // The split line shows on every second row: idx 1, 3, 5 and so on.
        split.enabled = (idx + 1) % 2 == 0;
        // Locked rows show the required level and dimmed text.
        if (userVipLvl < data.openLvl)
        {
            open.enabled = openLvl.enabled = true;
            openLvl.text = data.openLvl + "";
            noOpen.enabled = false;
            vipName.color = vipDesc.color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            open.enabled = openLvl.enabled = false;
            noOpen.enabled = true;
        }
    }
}
