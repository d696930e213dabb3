/*
 * Shows a trap model under a single static node. ShowModel clears the previous model, instantiates
 * the named prefab from Resources and places the node using position, rotation and scale looked up
 * per trap by name, falling back to fixed defaults. ShowIt toggles the camera through the base
 * class.
 */
using UnityEngine;

public class TrapCamera3D : AbsShow3DModel
{
    /// <summary>
    /// Set in OnAwake; ShowModel and ShowIt need that to have run.
    /// </summary>
    static TrapCamera3D inst;
    /// <summary>
    /// 预设的3D位置信息
    /// </summary>
    Vector3 defalutPostion = new Vector3(0, 0, 370);
    Vector3 defaultRation = new Vector3(290, 0, 0);
    Vector3 defaultScale = new Vector3(22, 22, 22);
    /// <summary>
    /// 陷阱需要转屏为异步
    /// </summary>
    /// <param name="trapName"></param>

    public static void ShowModel(string trapName)
    {
        // Repeats the steps of Clean in the base class.
        inst.transform.localRotation = Quaternion.identity;
        if (inst.transform.childCount > 0)
        {
            NGUITools.Destroy(inst.transform.GetChild(0).gameObject);
            Resources.UnloadUnusedAssets();
        }
        GameObject trapModel = Instantiate(Resources.Load("assetbundles/TrapPrefabs/_Final/"+ trapName)) as GameObject;
        trapModel.transform.parent = inst.transform;
        trapModel.transform.localPosition = Vector3.zero;
        trapModel.transform.localRotation = Quaternion.identity;
        trapModel.transform.localScale = Vector3.one;

        // Instantiate appends "(Clone)" to the name, so the lookup keys are the clone's name
        // alone, plus "_r" for rotation and "_s" for scale; all three use the Position kind.
        Vector3 postion = Position3DHelper.GetTrap3DPostion(trapModel.name, GameValueDefine.Position3D.Position);
        Vector3 ration = Position3DHelper.GetTrap3DPostion(trapModel.name+"_r", GameValueDefine.Position3D.Position);
        Vector3 scale = Position3DHelper.GetTrap3DPostion(trapModel.name + "_s", GameValueDefine.Position3D.Position);
        inst.transform.localPosition = postion == Position3DHelper.NullVector ? inst.defalutPostion :  postion;
        // The node was reset to identity above, so this relative rotate sets its angles outright,
        // (290, 0, 0) by default.
        inst.transform.Rotate(ration == Position3DHelper.NullVector ? inst.defaultRation: ration);
        inst.transform.localScale = scale == Position3DHelper.NullVector ? inst.defaultScale : scale;
    }

    public static void ShowIt(bool enable)
    {
        inst.SetActive(enable);
    }

    public override void OnAwake()
    {
        inst = this;
    }

    public override void OnEnableIt()
    {
        
    }

    public override void OnDisableIt()
    {
        
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }
}
