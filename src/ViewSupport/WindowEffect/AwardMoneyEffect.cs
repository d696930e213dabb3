/*
 * Plays like PlayParticleSystemEffect and adds a public integer, money, which defaults to zero.
 */
using UnityEngine;

public class AwardMoneyEffect : PlayParticleSystemEffect {
	
	public int money = 0;	
}
