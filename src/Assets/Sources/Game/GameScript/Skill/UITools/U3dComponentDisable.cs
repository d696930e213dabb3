/*
 * With awakeHide set, deactivates its GameObject in Awake unless its name ends with "(Clone)";
 * without awakeHide, deactivates it in Start.
 */
using UnityEngine;

public class U3dComponentDisable : MonoBehaviour {
    /*
     * 仅适用于资源预加载的时候或实例化好的gameobject 设置active = false
          有一些GameObject是不能再awake中record其激活状态的 ，特别是一个预设的gameobject经常touch跳出该场景的issue day
     */
    public bool awakeHide = false;  
	void Awake () {
        if (awakeHide && !gameObject.name.EndsWith("(Clone)"))
        {
            gameObject.SetActive(false);
        }
	}
	
	void Start () {
	    if(!awakeHide)
        {
            gameObject.SetActive(false);
        }
	}

   
}
