/*
 * Base class for item definitions, holding identity, sale price, classification, usage flags,
 * stack and level limits, quality and icon. It also derives a gem color from propId through
 * LoadXmlConfig.GemDisplayId and checks whether another color fits with it.
 */
using System;

public abstract class GamePropBase
{
    public enum Quality
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        Orange = 4,
        Red = 5,
    }
    public int propId { get; set; }
    public string propName { get; set; }
    public string propDesc { get; set; }
    public int sellToSystemPrice { get; set; }
    /// <summary>
    /// A price of -1 marks an item that cannot be sold to the system; any other value, 0 included,
    /// counts as sellable.
    /// </summary>
    public bool canSell
    {
        get
        {
            return   sellToSystemPrice != -1;
        }
    }
    public GameValueDefine.PROP_CLASS_TYPE itemClass { get; set; }
    public GameValueDefine.PROP_GROUP_TYPE itemGroupType { get; set; }
    public GameValueDefine.ROLE_EQUIP itemEquipType { get; set; }//指装备的类型，如武器，护甲，面罩等，或者为关卡道具时，装备其栏位
    public int itemHole { get; set; }
    public bool isBinding { get; set; }
    public bool canDiscard { get; set; }
    /// <summary>
    /// 仅表示背包窗口使用，
    /// </summary>
    public bool canUse { get; set; }
    /// <summary>
    /// 界面中这里是灰色就不调用使用道具，但想做取消效果则根据这个
    /// </summary>
    public bool canPickAndUse { get; set; }
    public bool canSynthesis { get; set; }
    public bool canMelting { get; set; }
    public bool canHitStar { get; set; }
    public bool isUsedDestory { get; set; }
    public bool showPacket { get; set; }
    public int stackMaxCnt { get; set; }
    public int propLvl { get; set; }
    public int propMaxLvl { get; set; }
    public int useLvl { get; set; }
    public StaticData.RoleAct useRoleLimit { get; set; }
    public int propQuality { get; set; }
    public String iconName { get; set; }
    public int propCDId { get; set; }
    /// <summary>
    /// 宝石颜色
    /// </summary>
    public GameValueDefine.GEM_COLOR gemColor
    {
        get
        {
            // Looks up the propId as a string; an ID missing from the table gets color NONE.
            if (LoadXmlConfig.GemDisplayId.ContainsKey(propId.ToString()))
                return LoadXmlConfig.GemDisplayId[propId.ToString()].DefineColor;
            else
                return GameValueDefine.GEM_COLOR.NONE;
        }
    }

    /// <summary>
    /// Red, yellow and blue accept themselves plus the two mixed colors that contain them, so red
    /// accepts red, orange and purple. Green, orange and purple accept only their two parts and not
    /// themselves, so orange accepts red or yellow. NONE and any other color accept nothing.
    /// </summary>
    public bool equipColor(GameValueDefine.GEM_COLOR color)
    {
        switch (this.gemColor)
        {
            case GameValueDefine.GEM_COLOR.RED:
                return color == GameValueDefine.GEM_COLOR.RED || color == GameValueDefine.GEM_COLOR.ORANGE || color == GameValueDefine.GEM_COLOR.PURPLE;
            case GameValueDefine.GEM_COLOR.YELLOW:
                return color == GameValueDefine.GEM_COLOR.YELLOW || color == GameValueDefine.GEM_COLOR.ORANGE || color == GameValueDefine.GEM_COLOR.GREEN;
            case GameValueDefine.GEM_COLOR.BLUE:
                return color == GameValueDefine.GEM_COLOR.BLUE || color == GameValueDefine.GEM_COLOR.PURPLE || color == GameValueDefine.GEM_COLOR.GREEN;
            case GameValueDefine.GEM_COLOR.GREEN:
                return color == GameValueDefine.GEM_COLOR.YELLOW || color == GameValueDefine.GEM_COLOR.BLUE;
            case GameValueDefine.GEM_COLOR.ORANGE:
                return color == GameValueDefine.GEM_COLOR.RED || color == GameValueDefine.GEM_COLOR.YELLOW;
            case GameValueDefine.GEM_COLOR.PURPLE:
                return color == GameValueDefine.GEM_COLOR.RED || color == GameValueDefine.GEM_COLOR.BLUE;
            default:
                return false;

        }
    }

    /// <summary>
    /// 克隆主键ID,其他属性为空，主要用于显示用
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public  T Clone<T>()
    {
        // MemberwiseClone makes a shallow copy of every field, so reference-typed values are
        // shared with the original. The cast throws if T does not match the object's type.
        return (T)this.MemberwiseClone();
    }
}
