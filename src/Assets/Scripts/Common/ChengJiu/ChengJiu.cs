/*
 * Fills one list entry from a CjDataEasy and toggles its detail view. SetData stores the data and
 * the popup, so it must run before the button is clicked. The button shows fh, hides zh and hands
 * the data and this entry to the popup, and closeButtonClick reverses the toggle.
 */
using UnityEngine;
using JALMENO.RPC;

public class ChengJiu : MonoBehaviour
{
    public UILabel cjname;
    public UILabel text;
    public UILabel title;
    public UILabel point;
    public UILabel time;
    public UISprite bg;
    public GameObject BG_Disabled;
    public GameObject Button;
    public GameObject fh;
    public GameObject zh;

    CjPopUpTip cjPopUpTip;
    CjDataEasy td;

    void Awake()
    {
        UIEventListener.Get(Button).onClick += OnButtonClick;
    }

    private void OnTopDataClick(GameObject obj)
    {

    }
    public void OnButtonClick(GameObject obj)
    {
        fh.SetActive(true);
        zh.SetActive(false);
        cjPopUpTip.SetData(td, this, null);

    }

    public void closeButtonClick()
    {
        fh.SetActive(false);
        zh.SetActive(true);
    }
    public void SetData(CjDataEasy td, int idx, CjPopUpTip cjPopUpTip)
    {
        gameObject.SetActive(true);
        this.td = td;
        this.cjPopUpTip = cjPopUpTip;
        cjname.text = StringUtil.toStrOrEmp(td.name);
        text.text = StringUtil.toStrOrEmp(td.text);
        // A title that contains the quoted marker '无' anywhere after its first character is shown
        // blank.
        if (string.IsNullOrEmpty(td.title) || td.title.IndexOf("'无'") > 0)
        {
            title.text = string.Empty;
        }
        else
        {
            title.text = StringUtil.toStrOrEmp(td.title);
        }
        point.text = StringUtil.toStrOrEmp(td.point);
        time.text = StringUtil.toStrOrEmp(td.time);
        // The greyed overlay hides once success is positive; the button appears only when
        // itemsIsMore is exactly 1.
        if (td.success > 0)
            BG_Disabled.SetActive(false);
        else
            BG_Disabled.SetActive(true);
        if (td.itemsIsMore == 1)
        {
            Button.SetActive(true);
        }
        else
        {
            Button.SetActive(false);
        }
    }
}
