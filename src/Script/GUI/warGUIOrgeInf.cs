/*
 * Shows a monster's name and a playing-card style badge. Each MonsterPrefabID picks a mark sprite
 * and a rank sprite, and each name is set on two sprites at once. MakePixelPerfect follows every
 * sprite change so the sprites take their new native size.
 */
using UnityEngine;
using static StaticData;

public class warGUIOrgeInf : MonoBehaviour 
{
    public UIFilledSprite ogreMark0;
    public UIFilledSprite ogreMark1;

    public UIFilledSprite ogreNumber0;
    public UIFilledSprite ogreNumber1;

    public UILabel m_ogreName;

    public void updateInf(MonsterPrefabID orgeID,string OrgeName)
    {
        // Ids not listed in the switch keep the string "null" as both sprite names.
        string OgreMark = "null";
        string numberOne = "null";

        // Example: MA_Archer gives the arrow mark with rank 2, and MA_Bossbutcher gives the sword
        // mark with rank K.
        switch (orgeID)
        {
            case MonsterPrefabID.MA_Beggar:
                OgreMark = "orgeCardSword";
                numberOne = "orgeCardA";
                break;
            case MonsterPrefabID.MA_Armor:
                OgreMark = "orgeCardSword";
                numberOne = "orgeCard5";
                break;
            case MonsterPrefabID.MA_Run:
                OgreMark = "orgeCardLightning";
                numberOne = "orgeCardA";
                break;
            case MonsterPrefabID.MA_Clown:
                OgreMark = "orgeCardFork";
                numberOne = "orgeCard2";
                break;
            case MonsterPrefabID.MA_Archer:
                OgreMark = "orgeCardArrow";
                numberOne = "orgeCard2";
                break;
            case MonsterPrefabID.MA_BossHorse:
                OgreMark = "orgeCardSword";
                numberOne = "orgeCardJ"; 
                break;
            case MonsterPrefabID.MA_RedHat:
                OgreMark = "orgeCardFire";
                numberOne = "orgeCard4";
                break;
            case MonsterPrefabID.MA_Bossbutcher:
                OgreMark = "orgeCardSword";
                numberOne = "orgeCardK";
                break;
            case MonsterPrefabID.MA_Archer_Fly:
                OgreMark = "orgeCardWing";
                numberOne = "orgeCard3";
                break;
            case MonsterPrefabID.MA_Ghost:
                OgreMark = "orgeCardCross";
                numberOne = "orgeCard2";
                break;
        }

        m_ogreName.text = OrgeName;
        // Both copies of the mark, like both copies of the rank, always get the same sprite name.
        ogreMark0.spriteName = ogreMark1.spriteName = OgreMark;
        ogreMark0.MakePixelPerfect();
        ogreMark1.MakePixelPerfect();
        ogreNumber0.spriteName = ogreNumber1.spriteName = numberOne;
        ogreNumber0.MakePixelPerfect();
        ogreNumber1.MakePixelPerfect();
    }
}
