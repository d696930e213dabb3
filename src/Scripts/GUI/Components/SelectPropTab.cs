/*
 * Tab whose data, a PROP_CLASS_TYPE array, tells SelectHero which item categories to list.
 */
using UnityEngine;

public class SelectPropTab : TabBar
{
    public GameValueDefine.PROP_CLASS_TYPE[] propType;

    public override void OnAwakeTab()
    {

    }

    public override void OnCloseTab()
    {

    }

    public override object GetTabData()
    {
        return propType;
    }

    /// <summary>
    /// Shows or hides this tab on the TAB event.
    /// </summary>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.TAB)]
    private void SetTabStatus(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
