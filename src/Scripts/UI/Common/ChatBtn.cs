/*
 * Clicking this object hides hideObject and then loads the chat panel through LoadLinkModel.
 */
using UnityEngine;

public class ChatBtn : MonoBehaviour {

    public GameObject hideObject;
    void Awake() {
        UIEventListener.Get(gameObject).onClick = OnOpenChatClick;
        
    }
    
    public void OnOpenChatClick(GameObject obj) {
        hideObject.SetActive(false);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.CHAT_PANEL, null, true, false);
    }
}
