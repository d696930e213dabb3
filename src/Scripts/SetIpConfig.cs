/*
 * Lets the player set the login address held in ServerConfig.Instance.loginIP, either by typing it
 * or, when isFixedIP is set, by picking one of two preset servers. Awake wires the click handlers,
 * picks the mode and restores the address saved under the PlayerPrefs key "ip". OnBtnClick closes
 * the panel, then saves and applies the address.
 */
using UnityEngine;

public class SetIpConfig : MonoBehaviour {
    public string FixedIP = string.Empty;
    public GameObject setIPBtn;
    public GameObject ipPanel;
    public UIInput ipInput;
    public GameObject okBtn;
    public UILabel currentIP;
    public bool isFixedIP;

    public GameObject serverHongKong;
    public UISprite hongKongSelected;
    public string hongkongIP;
    public GameObject serverQinDao;
    public UISprite qinDaoSelected;
    public string qinDaoIP;

    void Awake() {
        UIEventListener.Get(setIPBtn).onClick = OnIpClick;
        UIEventListener.Get(okBtn).onClick = OnBtnClick;
        UIEventListener.Get(serverHongKong).onClick = OnServerClick;
        UIEventListener.Get(serverQinDao).onClick = OnServerClick;
        string savedIP = PlayerPrefs.GetString("ip");
        if (isFixedIP) {//fixed ip ,no need to choose
            ServerConfig.Instance.loginIP = FixedIP;
            ipPanel.SetActive(false);
            setIPBtn.SetActive(false);
            hongKongSelected.enabled = false;
            ipInput.gameObject.SetActive(false);
        } else {
            // In manual mode both server buttons and their selection marks are hidden, so only the
            // typed address applies.
            serverHongKong.SetActive(false);
            hongKongSelected.enabled = false;
            serverQinDao.SetActive(false);
            qinDaoSelected.enabled = false;
            if (!string.IsNullOrEmpty(savedIP)) {
                ServerConfig.Instance.loginIP = savedIP;
            }
        }
        // With nothing saved, the label shows whatever loginIP already holds.
        if (string.IsNullOrEmpty(savedIP)) {
            savedIP = ServerConfig.Instance.loginIP;
        }
        currentIP.text = savedIP;
    }

    void OnServerClick(GameObject obj) {
        if (obj == serverHongKong) {
            qinDaoSelected.enabled =  false;
            hongKongSelected.enabled = true;
            // Setting FixedIP as well means a later OK press keeps this server's address rather
            // than the typed text.
            ServerConfig.Instance.loginIP = FixedIP = hongkongIP;
        } else {
            qinDaoSelected.enabled = true;
            hongKongSelected.enabled = false;
            ServerConfig.Instance.loginIP = FixedIP = qinDaoIP;
        }
    }

    void OnIpClick(GameObject obj) {
        ipPanel.SetActive(true);
        // The field is prefilled with the live address, so pressing OK without editing keeps it.
        ipInput.text = ServerConfig.Instance.loginIP;
    }

    void OnBtnClick(GameObject obj) {
        ipPanel.SetActive(false);
        // In fixed mode the typed text is replaced, so FixedIP is what gets saved and used.
        if (isFixedIP) {
            ipInput.text = FixedIP;
        }
        PlayerPrefs.SetString("ip", ipInput.text);
        currentIP.text = ipInput.text;
        ServerConfig.Instance.loginIP = ipInput.text;
    }
}
