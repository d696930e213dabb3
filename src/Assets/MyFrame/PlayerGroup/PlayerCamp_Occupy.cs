/*
 * Camp with the base behavior, bound to its group and side.
 */
using UnityEngine;

public class PlayerCamp_Occupy : PlayerCamp  
{
    public PlayerCamp_Occupy(PlayerGroup pGroup, playerCamp pCamp)
	{
		m_StartPosition.Clear();
		m_PlayerCamp = pCamp;
		m_PlayerGroup = pGroup;
	}
}
