/*
 * Manages the guide's closing hint. DoDetach places two arrow copies, tagged guide_over_pve and
 * guide_over_pvp, beside the object registered under showPostionName, then shows a copy of this
 * object there. Each instance hooks OnDoClick to the registered pve and pvp targets: a click on a
 * pve target destroys the pve arrow, and a click on a pvp target destroys the other one. Arrows
 * sit in the static arrowList shared by all instances. Once every listed arrow is gone, the
 * instance unhooks its clicks, empties the list and destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// !!!这个脚本是guide_over特殊点使用,不需要其他地方使用!!!
/// </summary>
public class GuideDetachGuideOver : IGuideDetachControl
{
    /// <summary>
    /// Shared by every instance, so arrows from any DoDetach call count toward the all-gone check
    /// in OnDoClick.
    /// </summary>
    public static List<GuideArrow2D> arrowList = new List<GuideArrow2D>();
    public GuideArrow2D arrow;
    public string showPostionName;
    public string[] showPvePostionName;
    public string[] showPvpPostionName;
    public Vector3 pvePos;
    public Vector3 pvpPos;
    /// <summary>
    /// True until the first key or mouse press hides child 0; it only guards that one-time hide.
    /// </summary>
    bool hidden = true;

    void Awake()
    {
        gameObject.SetActive(false);

        for (int i = 0; i < showPvePostionName.Length; i++)
        {
            // Each name must already be a key in GuideDisplayControl.names, or the dictionary
            // lookup throws.
            GameObject go = GuideDisplayControl.names[showPvePostionName[i]].gameObject;
            UIEventListener.Get(go).onClick += OnDoClick;
        }

        for (int i = 0; i < showPvpPostionName.Length; i++)
        {
            GameObject go = GuideDisplayControl.names[showPvpPostionName[i]].gameObject;
            UIEventListener.Get(go).onClick += OnDoClick;
        }
    }

    void OnDoClick(GameObject obj)
    {
        int delAll = 0;
        for (int i = 0; i < arrowList.Count; i++)
        {
            GuideArrow2D a = arrowList[i];

            // Arrows destroyed in an earlier frame compare equal to null through Unity's
            // overloaded ==, so they aren't matched again and are counted as gone below.
            if (a != null)
            {
                if (a.arrowName == "guide_over_pve")
                {
                    for (int j = 0; j < showPvePostionName.Length; j++)
                    {
                        if (obj.name == showPvePostionName[j])
                        {
                            Destroy(a.gameObject);
                            a = null;
                        }
                    }
                }
                else
                {
                    // Any arrow not named guide_over_pve is treated as the pvp arrow.
                    for (int j = 0; j < showPvpPostionName.Length; j++)
                    {
                        if (obj.name == showPvpPostionName[j])
                        {
                            Destroy(a.gameObject);
                            a = null;
                        }
                    }
                }
            }

            // a is cleared right after Destroy, so an arrow destroyed in this same call also
            // counts. For example, with one DoDetach's two arrows, a pve click gives delAll 1 of
            // 2; a later pvp click counts the pve arrow already destroyed plus the one it
            // destroys, giving 2 of 2.
            if (a == null)
            {
                delAll++;
            }
        }

        // An empty list also passes (0 == 0), so any click then unhooks the handlers and destroys
        // this object.
        if (delAll == arrowList.Count)
        {
            for (int i = 0; i < showPvePostionName.Length; i++)
            {
                GameObject go = GuideDisplayControl.names[showPvePostionName[i]].gameObject;
                UIEventListener.Get(go).onClick -= OnDoClick;
            }

            for (int i = 0; i < showPvpPostionName.Length; i++)
            {
                GameObject go = GuideDisplayControl.names[showPvpPostionName[i]].gameObject;
                UIEventListener.Get(go).onClick -= OnDoClick;
            }

            arrowList.Clear();
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (hidden)
            {
                transform.GetChild(0).gameObject.SetActive(false);
                hidden = false;
            }
        }
    }

    public override void DoDetach(params object[] args)
    {

        // Arrow copies go under the parent of the showPostionName object, so pvePos and pvpPos are
        // local to that parent.
        GuideArrow2D boss_arrow = Instantiate(arrow) as GuideArrow2D;
        boss_arrow.arrowName = "guide_over_pve";
        boss_arrow.transform.parent = GuideDisplayControl.names[showPostionName].transform.parent;
        boss_arrow.transform.localPosition = pvePos;
        boss_arrow.transform.localScale = Vector3.one;

        GuideArrow2D pvp_arrow = Instantiate(arrow) as GuideArrow2D;
        pvp_arrow.arrowName = "guide_over_pvp";
        pvp_arrow.transform.parent = GuideDisplayControl.names[showPostionName].transform.parent;
        pvp_arrow.transform.localPosition = pvpPos;
        pvp_arrow.transform.localScale = Vector3.one;

        arrowList.Add(boss_arrow);
        arrowList.Add(pvp_arrow);

        // This object itself is cloned as the visible overlay under the same parent; args are not
        // read.
        GameObject obj = Instantiate(gameObject) as GameObject;
        obj.transform.parent = GuideDisplayControl.names[showPostionName].transform.parent;
        obj.transform.localPosition = new Vector3(-194, 0, 0);
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);
    }
}
