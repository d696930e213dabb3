/*
 * Panel content with no behaviour of its own: every override is empty, and GetTargetMark returns
 * null.
 */
using UnityEngine;

public class DecorationInfo : PanelContent
{
    public override void OnInit()
    {
       
    }

    public override void OnBeforeCloseContent()
    {
        
    }

    public override void OnCloseContent()
    {
       

    }

    public override void SetPanelData(TabPanel tab, PanelContent beforePanelContent)
    {
       
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }
	
}
