/*
 * Returns twice the incoming HP hurt as a negative adjustment.
 */
using UnityEngine;

/// <summary>
/// 伤害转化成加HP
/// </summary>
public class BuffContent_HurtHP2AddHP : BuffContent_Base
{
	public BuffContent_HurtHP2AddHP(BuffBase buff) {
        InitBuffContent(buff);
    }

    //转化HP
    public override float CountHurtHP(float hurt)
    {
        // Example: a hit of 50 returns -100, which cancels the hit and goes 50 past it.
        if (hurt > 0)
        {
            return -hurt * 2;
        }
        return 0;
    }

}
