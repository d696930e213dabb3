/*
 * Back button for a window. A click either loads backToModel through LoadLinkModel and sends
 * DEL_3D, or, when isLoadNew is false, removes its own object through ModelPools.Destroy.
 */
using UnityEngine;

public class Back : UWindowNode {

    public LoadLinkModel.LOAD_MODEL backToModel;
    public GameObject backBtn;
    public bool isLoadNew = true;
    public override void OnAwake() {
        // With no button assigned, the node's own object receives the clicks.
        if (!backBtn) {
            backBtn = gameObject;
        }
        UIEventListener.Get(backBtn).onClick = OnBackClick;
    }
    public override void OnEnableIt() {
    }
    public override void OnDisableIt() {
    }
    public void OnBackClick(GameObject obj) {
        if (isLoadNew) {
            LoadLinkModel.LoadModel(backToModel, null, true, true);
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DEL_3D, null);
        } else {
            DestroyNow();
        }
    }
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.ENABLE)]
    private void SetEnable(bool isEnable) {
        backBtn.SetActive(isEnable);
    }
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
    private void DestroyNow() {
        ModelPools.Destroy(gameObject);
    }
}
