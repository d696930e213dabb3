/*
 * Component holding an array of skeleton names set on the object.
 */
using UnityEngine;

public class SkeletonNames : MonoBehaviour {
	
	public string[] m_skeletonnames;	
}
