/*
 * Holds award entries in three parallel lists, where index i of getType, id and count is one
 * entry. Clear empties all three together, which keeps them aligned.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardPanelData {
	public List<EffectEnum.ParticleSystemType> getType = new List<EffectEnum.ParticleSystemType>();
	public List<int> id = new List<int>();
	public List<int> count = new List<int>();
	
	public void Clear(){
		getType.Clear();
		id.Clear();
		count.Clear();
	}
}
