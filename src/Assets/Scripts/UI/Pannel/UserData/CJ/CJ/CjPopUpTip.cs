/*
 * Popup listing the sub-items of one CjDataEasy entry, shown only when itemsIsMore is 1. A click
 * anywhere on it hides it and notifies whichever of its two owners were passed in.
 */
using UnityEngine;

public class CjPopUpTip : MonoBehaviour {

    public UILabel cjName;

    public UILabel tjText;

    public UILabel[] infoList;

    public ChengJiu chengJiu;

    public UserDataCjList udcj;

	void Awake () {
        UIEventListener.Get(this.gameObject).onClick = OnCloseTip;
	}

    public void OnCloseTip(GameObject obj)
    {
        this.gameObject.SetActive(false);
        if (chengJiu != null)
        {
            chengJiu.closeButtonClick();
        }
        if (udcj != null)
        {
            udcj.InCloseButton();
        }
    }

    public void SetData(CjDataEasy td,ChengJiu chengJiu,UserDataCjList udcj)
    {
        // Any other value leaves the popup and its owner references untouched.
        if (td.itemsIsMore != 1)
        {
            return;
        }
        this.udcj = udcj;
        this.chengJiu = chengJiu;
        this.gameObject.SetActive(true);
        cjName.text = td.name;
        tjText.text = td.text;

        int i = 0;
        // infoList needs at least as many labels as td.items has keys. Each value holds a status
        // in [0] and text in [1]; a line is green when the whole entry has success > 0 or its
        // status is "success", and white otherwise.
        foreach(string str in td.items.Keys)
        {

            string[] ss = td.items[str];
            UILabel lb = infoList[i];
            lb.gameObject.SetActive(true);
            lb.text = ss[1];
            if (td.success > 0)
            {
                lb.color = new Color(0.6f,1f,0.2f,1f);
            }
            else
            {
                if (ss[0].Equals("success"))
                {
                    lb.color = new Color(0.6f, 1f, 0.2f, 1f);
                }
                else
                {
                    lb.color = new Color(1f, 1f, 1f, 1f);
                }
            }

            i++;
        }
        for (; i < infoList.Length; i++)
        {
            infoList[i].gameObject.SetActive(false);
        }

    }

}
