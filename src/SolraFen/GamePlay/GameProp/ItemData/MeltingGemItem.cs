/*
 * Adds a group, a melting gem ID and a money array to AbsPacketItem.
 */
using UnityEngine;

public class MeltingGemItem : AbsPacketItem
{
    public int group { get; set; }
    public int meltingGemId { get; set; }
    public int[] needMoney { get; set; }
}
