/// <summary>
/// Data row for one star level: rates, attack speed, a gem ID, a count limit and a money cost, with
/// no logic.
/// </summary>
public class StrongStarCfg 
{
    public int starLvl { get; set; }
    public float attrRaisePer { get; set; }
    public float attackSpdT { get; set; }
    public int gemId { get; set; }
    public float succRate { get; set; }
    public float addSuccRate { get; set; }
    public int needMaxCnt { get; set; }
    public int needMoney { get; set; }
}
