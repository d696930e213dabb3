/*
 * Button handler that opens a panel. When close is set, a click only shows the NO_SUPPORT tip.
 * Otherwise it returns parent to the pool, optionally opens the mask tip, and loads toModel
 * through LoadLinkModel, passing destroyOldPanel along.
 */
using UnityEngine;

public class To : MonoBehaviour {

    public LoadLinkModel.LOAD_MODEL toModel;
    public GameObject parent;
    public bool close = false;
    public bool openMask = false;
    public bool destroyOldPanel = true;
    private static bool wait = true;
    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnToClick;
    }

    public void OnToClick(GameObject obj)
    {
        if (close)
        {
            PopupTipInfoMsg.SetMsg("NO_SUPPORT", 0f);
            return;
        }

        if (parent)
        {
            ModelPools.Destroy(parent);
        }

        if (openMask)
        {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, true);
        }

        LoadLinkModel.LoadModel(toModel,null,true,destroyOldPanel);

    }
}
