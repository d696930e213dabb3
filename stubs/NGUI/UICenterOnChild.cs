// Stand-in for NGUI's UICenterOnChild: written from the game's calls. Brings the child nearest the panel's
// centre to the centre by moving the draggable panel.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void Recenter()
    {
        UIDraggablePanel panel = GetComponentInParent<UIDraggablePanel>();
        if (panel == null) return;
        Transform pt = panel.transform;
        Vector3 centre = pt.parent != null ? pt.parent.TransformPoint(panel.startPosition) : panel.startPosition;
        Transform best = null;
        float bestDist = float.MaxValue;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - centre).sqrMagnitude;
            if (d < bestDist) { bestDist = d; best = t; }
        }
        if (best == null) return;
        centeredObject = best.gameObject;
        Vector3 shift = centre - best.position;
        pt.position += shift;
    }
}
