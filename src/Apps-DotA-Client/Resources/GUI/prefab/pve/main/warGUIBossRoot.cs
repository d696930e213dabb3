/*
 * Singleton boss panel for PvE: Awake publishes the instance, Start subscribes to the first
 * spawner's wave event and draws the initial health from warGUIcentre, and showBossInfor clamps
 * health before filling the bar and label.
 */
using UnityEngine;

public class warGUIBossRoot : MonoBehaviour
{

    public warGUIRoleInfor _bossInfol;

    public UILabel _showStoryCopyChallengeCount;

    public static warGUIBossRoot Instance
    {
        get
        {
            return Inst;
        }
    }

    private static warGUIBossRoot Inst;

    private string _BossMonName;
    
    void Awake()
    {

        // Instance returns the panel that ran Awake most recently.
        Inst = this;

    }

	// Use this for initialization
	void Start ()
    {
        // Only the first spawner's wave changes reach the wave label.
        MonsterSpawn.Instances[0].OnSpawnNextWave += ShowWave;

        showBossHeadIcon();
        showBossInfor(null, warGUIcentre.Instance._watchmenHpCurValue, warGUIcentre.Instance._watchmenHpMaxValue);
        _showStoryCopyChallengeCount.text = string.Empty;
	}
	
    //show saga Challenge Count
    public void showStoryCopyChallengeCount(int count)
    {
        _showStoryCopyChallengeCount.text = count .ToString();
      
    }

    //show BossHeadIcon
    public void showBossHeadIcon()
    {
        _bossInfol._HeadIcon.mainTexture = Resources.Load("GUI/Icon/fill_chick") as Texture2D;
    }

    public UILabel hp;
    public UILabel wave;

    public void ShowWave(int round, int wave)
    {
        if (this.wave)
        {
            // The text reads round:wave, so round 2 wave 3 shows "2:3".
            this.wave.text = round.ToString() + ":" + wave.ToString();
        }
    }
    
    //show bossHP  BossName
    public void showBossInfor(GameObject go, float curHp, float maxHP)
    {
        // Clamping to 0..maxHP means 150 of 100 fills the bar fully and reads "100/100".
        if (curHp < 0)
            curHp = 0;

        if (curHp > maxHP)
            curHp = maxHP;

        _bossInfol._HpProgressbar.sliderValue = curHp / maxHP;

        
        if (hp)
        {
            // Casting to int truncates, so 42.9 shows as 42.
            hp.text = ((int)curHp) + "/" + ((int)maxHP);
        }
    }

    //show roleHP
    public void showRoleInfor(GameObject go, float curHp, float maxHP)
    {
    }
}//End of class
