/*
 * Plays like PlayParticleSystemEffect and adds a public integer, exp, which defaults to zero.
 */
using UnityEngine;

public class AwardExpEffect : PlayParticleSystemEffect {
	
	public int exp = 0;
	
}
