/*
 * Each frame, turns the object to match the main camera's rotation, turned 180 degrees about the
 * up axis when isTransform is false, and grows its scale from the size saved in Start by
 * scaleParam times the squared camera distance.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour {

    public float scaleParam;
    Vector3 scaleOld;
    public bool isTransform = true;
    	
	void Start () {
        scaleOld = transform.localScale;
    }
    	
	void Update () {
        if (isTransform)
        {
            if (transform)
            {
                if (Camera.main && Camera.main.transform != null)
                {
                    transform.rotation = Camera.main.transform.rotation;
                }
            }
            else if (Camera.main && Camera.main.transform != null)
            {
                transform.rotation = Camera.main.transform.rotation;
            }
        }
        else
        {//控制方向反转
            if (transform && Camera.main && Camera.main.transform != null)
            {
                transform.rotation = Camera.main.transform.rotation * Quaternion.AngleAxis(180f, Vector3.up);
            }
        }
        if (transform && Camera.main && Camera.main.transform)//需要让logo变得漂亮 随着镜头移动变化
        {
            float dis = Vector3.Distance(transform.position, Camera.main.transform.position);
            // Scale grows with distance squared: scaleOld (1,1,1), scaleParam 0.01 and distance 10
            // give (1,1,1) + (1,1,1) × 0.01 × 100 = (2,2,2).
            transform.localScale = scaleOld + scaleOld*(scaleParam * dis * dis);
        }
    }
}
