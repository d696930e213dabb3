/*
 * Lets the user pick a head image. Each entry is named after its texture's suffix and marked when
 * it matches the current head, and a click closes the picker and sends the chosen name.
 */
using UnityEngine;

public class UserHeadImgPrefab : MonoBehaviour
{
    public UITexture img;
    public UISprite select;
    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickObj;
    }
    void OnClickObj(GameObject obj)
    {       
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, new object[] { false });
        ChangeHead.instance.gameObject.SetActive(false);
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE, null, new object[] { transform.name });
    }

    public void SetData(Texture2D t2d)
    {
        img.mainTexture = t2d;
        // Keeps the text after the last underscore, so "summoner_head_12" becomes "12"; a name
        // with no underscore is kept whole.
        transform.name = t2d.name.Substring(t2d.name.LastIndexOf("_") + 1);
        select.enabled = UserDataHelper.GetPrivateUserData().headImg == transform.name;
    }
}
