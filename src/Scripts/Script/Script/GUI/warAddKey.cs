/*
 * Registers its GameObject in the shared warGUI.GuiObj under myKey during Awake; a null key is
 * skipped, and when keys repeat the first object keeps the key.
 */
using UnityEngine;

/*
 * warAddKey
 * 盖子类设置唯一key作用：可以用来运行中找到动态创建的对象，
 * 如果对象名称确定，可以直接用gameObject.find("name").GetComponet()
 * 如果对象名称不确定，请写上Key Value ，使用GetObjectByKey()方法找到
 */
public class warAddKey : warGUI
{
    
    void Awake()
    {
        if (myKey != null)
        {
            if (!GuiObj.ContainsKey(myKey))
            {
                GuiObj.Add(myKey, this.gameObject);
            }
        }
    }
    
}
