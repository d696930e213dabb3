/*
 * Adds nothing to PlayParticleSystemEffect; it gives the award particle effect its own component
 * type.
 */
using UnityEngine;

public class AwardEffect : PlayParticleSystemEffect {
		
}
