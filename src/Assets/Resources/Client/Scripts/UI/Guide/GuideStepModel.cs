/*
 * A guide model that prepares lobby objects by name in Awake. Entries in hiddenName lose their
 * collider, entries in showName regain it, entries in disableColliderName only lose the collider,
 * and the Esc panel lock and cursor state are then applied. SetLock is shared with the step
 * triggers. Besides setting the collider and the red-circle animation, it shows or hides objects
 * whose names end in _btn and toggles the Lock child sprite under objects whose names end in
 * lobby_title.
 */
using UnityEngine;
using Lobby;

public class GuideStepModel : GuideModel
{
    public string[] showName;
    public string[] hiddenName;
    public string[] disableColliderName;
    public bool isLockEscPanel = true;
    public bool lockCursor = true;

    void Awake()
    {
        // Runs before showName, so a name that appears in both lists ends up enabled.
        foreach (var item in hiddenName)
        {
            SetLock(item, false, true);//引导步骤加载时关闭碰撞
        }

        foreach (var item in showName)
        {
            SetLock(item, true, false);//引导步骤加载打开碰撞
        }

        foreach (var item in disableColliderName)
        {
            GuideDisplayControl.names[item].GetComponent<Collider>().enabled = false;
        }

        SetUpModel.LockPanel(isLockEscPanel);
        EscPanel.CursorState = lockCursor;
    }

    public static void SetLock(string name, bool colliderEnable, bool isLock)
    {
        var guideObj = GuideDisplayControl.names[name];
        if (guideObj.GetComponent<Collider>()) guideObj.GetComponent<Collider>().enabled = colliderEnable;
        GuideDisplayControl.PlayGuideRedCircleAnimation(guideObj, colliderEnable);
        // For a _btn name, the whole object is activated or deactivated along with its collider.
        if (name.EndsWith("_btn"))
        {
            guideObj.SetActive(colliderEnable);
        }
        else if (name.EndsWith("lobby_title"))
        {
            guideObj.GetComponent<Collider>().enabled = colliderEnable;
            for (int i = 0; i < guideObj.transform.childCount; i++)
            {
                if (guideObj.transform.GetChild(i).name == "Lock")
                {
                    guideObj.transform.GetChild(i).GetComponent<UISprite>().enabled = isLock;
                    break;
                }
            }
        }
    }
}
