/*
 * Fills a grid with one head-image clone per asset under the Summoner icon folder each time it is
 * enabled, and clears the grid when disabled; each Awake overwrites the static instance.
 */
using UnityEngine;
using System;


public class ChangeHead : MonoBehaviour
{
    public UserHeadImgPrefab head;
    public UIGrid grid;

    public static ChangeHead instance;
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UnityEngine.Object[] heads = Resources.LoadAll("GUI/Icon/Summoner");
        ContentListHelper.CloneEnumerator<UserHeadImgPrefab, UnityEngine.Object[], int>(SetData, heads, this, head.gameObject, grid, heads.Length,false);
    }

    void OnDisable()
    {
        ContentListHelper.ClearAll(grid.transform);
    }

    public void SetData(UserHeadImgPrefab clones, UnityEngine.Object[] items, int idx)
    {
        clones.SetData(items[idx] as Texture2D);
    }
}
