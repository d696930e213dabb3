using UnityEngine;

public class AwakeChangePos : MonoBehaviour {

    /// <summary>
    /// 会动的人物，如果在进入地图的时候需要改变一下位置需要使用该定位器
    /// </summary>
    public Vector3 m_RPos;

	// Use this for initialization
	void Start () {
        // World-space offset, applied once to the position placed in the scene.
        gameObject.transform.position += m_RPos;
	}
	
}
