// Stand-in for NGUI's UIGrid (with the game's RepositionCoordinate/GetSortPositionTrans/ResetScroll/UpdateScroll):
// written from the game's calls. Lays children out in cells, row by row (or column by column).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow) Reposition();
    }

    // the children that take a cell, in sibling order (or by name when sorted)
    List<Transform> Cells()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        // Ordinal here; NGUI's name sort is culture-aware string.Compare.
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    /// <summary>
    /// Unlike NGUI, leaves a parent UIDraggablePanel's scrollbars unrefreshed.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> cells = Cells();
        for (int i = 0; i < cells.Count; i++) Place(cells[i], i);
    }

    void Place(Transform t, int index)
    {
        int line = maxPerLine > 0 ? index / maxPerLine : 0;
        int pos = maxPerLine > 0 ? index % maxPerLine : index;
        float z = t.localPosition.z;
        t.localPosition = arrangement == Arrangement.Horizontal
            ? new Vector3(cellWidth * pos, -cellHeight * line, z)
            : new Vector3(cellWidth * line, -cellHeight * pos, z);
    }

    // puts one child in cell `index`
    public void RepositionCoordinate(Transform t, int index, bool updateScroll)
    {
        Place(t, index);
        if (updateScroll) UpdateScroll(false);
    }
    // puts one child in the cell its place among the children gives
    public void RepositionCoordinate(Transform t, bool updateScroll)
    {
        int index = Cells().IndexOf(t);
        RepositionCoordinate(t, index < 0 ? 0 : index, updateScroll);
    }
    public void RepositionCoordinate(Transform t) { RepositionCoordinate(t, false); }

    // every child, shown or hidden, in the order of the cells they stand in
    public List<Transform> GetSortPositionTrans()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform) list.Add(t);
        List<Transform> siblings = new List<Transform>(list);
        bool rows = arrangement == Arrangement.Horizontal;
        list.Sort((a, b) =>
        {
            Vector3 p = a.localPosition, q = b.localPosition;
            int c = rows ? q.y.CompareTo(p.y) : p.x.CompareTo(q.x);
            if (c == 0) c = rows ? p.x.CompareTo(q.x) : q.y.CompareTo(p.y);
            return c != 0 ? c : siblings.IndexOf(a).CompareTo(siblings.IndexOf(b));
        });
        return list;
    }

    // lays out again and scrolls the panel holding the grid back to its start
    public void ResetScroll()
    {
        Reposition();
        UIDraggablePanel panel = GetComponentInParent<UIDraggablePanel>();
        if (panel != null) panel.ResetPosition();
    }

    // toEnd: scrolls the panel so the last line stands where the first line stood
    public void UpdateScroll(bool toEnd)
    {
        UIDraggablePanel panel = GetComponentInParent<UIDraggablePanel>();
        if (panel == null || !toEnd) return;
        panel.ResetPosition();
        int count = Cells().Count;
        int lines = maxPerLine > 0 ? (count + maxPerLine - 1) / maxPerLine : (count > 0 ? 1 : 0);
        if (lines > 1)
            panel.MoveRelative(arrangement == Arrangement.Horizontal
                ? new Vector3(0f, cellHeight * (lines - 1), 0f)
                : new Vector3(-cellWidth * (lines - 1), 0f, 0f));
    }
}
