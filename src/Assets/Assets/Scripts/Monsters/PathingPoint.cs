/*
 * Copies the inspector-assigned transforms into a static list on Awake, so other code can reach
 * the scene's path points without a reference to this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathingPoint : MonoBehaviour {

    public Transform[] m_points;

    // Use this for initialization
    void Awake () {
        Points.SetPoints(m_points);
    }
    
    // Update is called once per frame
	void Update () {
    }

    public static class Points {
        public static List<Transform> points = new List<Transform>();

        public static void SetPoints(Transform[] ts) {
            // Cleared first, so the last PathingPoint to awaken replaces any earlier list rather
            // than adding to it.
            points.Clear();
            foreach (Transform item in ts) {
                points.Add(item);
            }
        }
    }
}
