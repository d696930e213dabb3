/*
 * Fills one achievement card. SetData shows either the locked look or the unlocked look. Locked
 * (isDefault) means a grey background, a black icon and hidden rewards. Unlocked means the item's
 * background, a white icon, experience and money from warGUIPvpAward's achieveList, and the icon
 * animation. SetAchieDesc builds the description from the slash-separated Desc and the player's
 * counts. PveSetData is a separate path that sets only a texture and the name.
 */
using UnityEngine;
using static StaticData;

public class warGUIAchievementIcon : MonoBehaviour 
{
    public UITexture PveAchieventBg;                                  //战役模式
    //Icon资源
    public UISprite achieventBg;
    //这四个组件都在一个物体下
    public UILabel achieventName;
    public UILabel achieventDesc;
    public UISprite achieventIcon;

    //经验和金钱的奖励图标
    public GameObject ExpObj; 
    public GameObject MnyObj;
    public GameObject achieventExpObj;
    public UILabel achieventExp;
    public GameObject achieventMnyObj;
    public UILabel achieventMny;

    public Animation iconAni;

    /// <summary>
    /// Hides both reward groups and takes the animation from the icon's parent, so iconAni stays
    /// unset when the icon has no parent.
    /// </summary>
    void Awake()
    {
        if (ExpObj != null)
            ExpObj.SetActive(false);
        if (MnyObj != null)
            MnyObj.SetActive(false);
        if (achieventIcon != null)
        {
            if (achieventIcon.transform.parent != null)
                iconAni = achieventIcon.transform.parent.GetComponent<Animation>();
        }
            

    }

    //设置数据，isDefault表示是否为默认，而不是解锁部分
    public void SetData(AchievementItem item, bool isDefault)
    {
        // The card's name becomes the achievement id.
        transform.name = item.id.ToString();
        if (isDefault)
            achieventBg.spriteName = "icon_jiesuan_tongcardhui";
        else
            achieventBg.spriteName = item.bgName;

        SetAchieDesc(item, isDefault);
        achieventName.text = item.AchiName;
        achieventIcon.spriteName = item.iconName;

        //解锁后图标取消黑色
        if (!isDefault)
        {
            achieventIcon.color = Color.white;
        }
        //重新刷新界面，需要将图标设置为黑色。
        else
        {
            achieventIcon.color = Color.black;
        }

        //奖励的显示，经验和金钱。
        if (isDefault)
        {
            ExpObj.SetActive(false);
            MnyObj.SetActive(false);            
        }
        else
        {            
            ExpObj.SetActive(true);
            // achieveList must contain item.id; its Key is shown as experience and its Value as
            // money.
            achieventExp.text = warGUIPvpAward.Instace.achieveList[item.id].Key.ToString();
            MnyObj.SetActive(true);
            achieventMny.text = warGUIPvpAward.Instace.achieveList[item.id].Value.ToString(); 
        }

        //播放动画特效
        if (!isDefault && iconAni)
        {
            iconAni.enabled = true;
            iconAni.Play();
        }
    }

    //传入的参数有这个物体的AchievementItem信息，以及是否为非默认显示
    void SetAchieDesc(AchievementItem item, bool isDefault)
    {
        //因为描述中带有XX，所以需要进行处理
        string achieDesc = item.Desc;
        string desc = string.Empty;
        string desc2 = string.Empty;

        PlayerInfo localPlayer = null;
        if (SpawnPlayerInGroup.Instance != null)
            localPlayer= SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // With no local player, the description text is left unchanged.
        if (localPlayer != null)
        {
            // With one part, that part is shown as is; with two parts, the first is the unlocked
            // text and the second the locked text; any other count of parts leaves the text
            // unchanged.
            string[] achieDescArr = achieDesc.Split('/');
            if (achieDescArr != null)
            {
                if (achieDescArr.Length == 1)
                {
                    desc2 = achieDescArr[0];
                    achieventDesc.text = desc2;
                }
                else if (achieDescArr.Length == 2)
                {
                    // Ids 23, 25 and 27 put the kill, assist and save counts in place of XX; for
                    // example, a KillCount of 7 turns XX into 7.
                    desc2 = achieDescArr[0];
                    desc = achieDescArr[1];
                    //将XX 替换为击败次数
                    if (item.id == 23)
                    {
                        desc2 = desc2.Replace("XX", localPlayer.KillCount.ToString());
                    }                    
                    //将XX 替换为助攻次数
                    else if (item.id == 25)
                    {
                        desc2 = desc2.Replace("XX", localPlayer.HelpCount.ToString());
                    }                    
                    //将XX 替换为救助次数
                    else if (item.id == 27)
                    {
                        desc2 = desc2.Replace("XX", localPlayer.SaveCount.ToString());
                    }
                    // A locked card shows the second part, and an unlocked card shows the
                    // filled-in first part.
                    achieventDesc.text = isDefault ? desc : desc2;
                }
            }
        }
    }
    
    public void PveSetData(AchievementItem item)
    {
        // Loads the texture from Resources under GUI/Icon/achievement by the item's icon name.
        PveAchieventBg.mainTexture = Resources.Load("GUI/Icon/achievement/" + item.iconName) as Texture2D;
        achieventName.text = item.AchiName;
    }
}
