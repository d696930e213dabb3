/*
 * Base for a tab button; subclasses react to open and close, and GetData gives null unless
 * overridden.
 */
using UnityEngine;

// TabPanel 的标签按钮：切换时高亮，并提供标签数据
public abstract class SubTabAction : MonoBehaviour
{
    public abstract void OnTabOpen();

    public abstract void OnTabClose();

    public virtual object GetData()
    {
        return null;
    }
}
