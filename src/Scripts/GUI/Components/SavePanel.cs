/*
 * Save records in LoadLinkModel's static fields which panel to restore later, or falls back to the
 * lobby entry; OnResumeNotify forwards to the subclass's ResumeNotify.
 */
using UnityEngine;

public abstract class SavePanel : AbsNode
{
    public bool canSavePanel = true;

    public void Save(bool loadMainUI = true, bool useDefaultLobby = false)
    {
        if (canSavePanel)
        {
            // Stripping Unity's "(Clone)" suffix keeps the stored name matching the prefab name.
            LoadLinkModel.savePanelName = transform.name.Replace("(Clone)", string.Empty);
            LoadLinkModel.loadMainUI = loadMainUI;
        }
        else if(useDefaultLobby)
        {
            LoadLinkModel.savePanelName = LoadLinkModel.linkModel[LoadLinkModel.LOAD_MODEL.LOBBY];
        }
    }

    public abstract void ResumeNotify();

    void OnResumeNotify()
    {
        ResumeNotify();
    }
}
