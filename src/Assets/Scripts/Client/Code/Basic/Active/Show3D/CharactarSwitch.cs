/*
 * Drives two 3D hero displays, one for the user and one for another player, each a CharactarSwitch
 * registered by its showType in OnAwake. Static helpers pick an instance by the isMy flag and
 * forward to it. SwitchCharactar starts a coroutine that clears the old model, waits, places the
 * node for the role and has CharacterEquipments build the model; a wait tip and an input mask stay
 * shown until half a second after loading calls back. Equipment changes reach the model only when
 * they target the role currently shown, and several helpers use only the user's instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharactarSwitch : AbsShow3DModel
{
    public CharacterEquipments nodeRole;
    public SHOW_TYPE showType;
    StaticData.RoleAct role;
    /// <summary>
    /// Set in OnAwake, so the static helpers work only after the matching node has woken; a second
    /// node of the same type replaces the first.
    /// </summary>
    static CharactarSwitch myInst;
    static CharactarSwitch otherInst;
    /// <summary>
    /// Set to true by UnEquip and ChangeEquip, and read through isEquipNow.
    /// </summary>
    bool equipNow = false;
    public enum SHOW_TYPE
    {
        MY,
        OTHER
    }
    public static CharactarSwitch Instance(bool isMy)
    {
        return isMy ? myInst : otherInst;
    }

    public override void OnAwake()
    {
        if (showType == SHOW_TYPE.MY)
            myInst = this;
        else
            otherInst = this;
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

    #region OnEvent
    /// <summary>
    /// The DEL_3D event, registered at awake, also clears the model.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DEL_3D)]
    void Dele3D()
    {
        Clean();
    }

    public void SetTipEnable(bool enable)
    {
        equipNow = enable;
    }
    #endregion
    #region method

    /// <summary>
    /// 销毁3D模型
    /// </summary>
    public static void Destroy3D()
    {
        myInst.Clean();
    }

    /// <summary>
    /// 获取指定3D人的角色
    /// </summary>
    /// <param name="isMy"></param>
    /// <returns></returns>
    public static StaticData.RoleAct GetCurRoleAct(bool isMy = true)
    {
        CharactarSwitch instC = isMy ? myInst : otherInst;
        return instC.role;
    }
    /// <summary>
    /// 切换角色
    /// </summary>
    /// <param name="role"></param>
    public static void SwitchCharactar(StaticData.RoleAct role, List<AvatarEquipItem> equips, System.Action callback = null, bool isMy = true, bool filter = true)
    {
        CharactarSwitch instC = isMy ? myInst : otherInst;
        instC.Load3D(role, equips, callback, isMy, filter);
    }

    public void Load3D(StaticData.RoleAct role, List<AvatarEquipItem> equips, System.Action callback, bool isMy = true, bool filter = true)
    {
        //核心解决加载英雄造成的红球不滚及其它问题
        StartCoroutine( LoadAvator3D(role, equips, callback, isMy, filter));
    }

    public IEnumerator LoadAvator3D(StaticData.RoleAct role, List<AvatarEquipItem> equips, System.Action callback, bool isMy = true, bool filter = true)
    {
        Dele3D();
        // The old model is destroyed first, then a quarter second passes before the new one is set
        // up.
        yield return new WaitForSeconds(0.25f);
        SetActive(true);
        this.role = role;
        // Position and scale both come from the same per-role helper, chosen by the Position3D
        // kind.
        transform.localPosition = Position3DHelper.GetAvator3DPostion(role, GameValueDefine.Position3D.Position);
        transform.localScale = Position3DHelper.GetAvator3DPostion(role, GameValueDefine.Position3D.Scale);
        Quaternion ratate = transform.localRotation;
        ratate.y = 180;
        transform.localRotation = ratate;
        // The wait tip and mask shown here are cleared by CancelGlobalMask half a second after the
        // load callback runs.
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP_NO_TIME, null, new object[] { true });
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER, null, new object[] { true });
        System.Action action = () =>
        {
            if (null != callback)
                callback();
            // Invoke by name means CancelGlobalMask must keep this name.
            Invoke("CancelGlobalMask", 0.5f);
        };
        nodeRole.InitCharacterEquientComponent(role, equips, action, filter);
    }
    void CancelGlobalMask()
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP_NO_TIME, null, new object[] { false });
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER, null, new object[] { false });
    }

    public static void UnEquip(AvatarEquipItem equip, StaticData.RoleAct role, bool isMy)
    {
        CharactarSwitch instC = isMy ? myInst : otherInst;
        // A change for a role other than the one shown is ignored.
        if (role == instC.role)
        {
            instC.SetTipEnable(true);
            instC.nodeRole.UnEquient(equip);
        }
    }

    public static void ChangeEquip(AvatarEquipItem equip, StaticData.RoleAct oldRole, bool isMy)
    {
        CharactarSwitch instC = isMy ? myInst : otherInst;
        if (oldRole == instC.role)
        {
            instC.SetTipEnable(true);
            instC.nodeRole.ChangeEquient(equip);
        }
    }

    public static StaticData.RoleAct GetRole(bool isMy)
    {
        return isMy ? myInst.role : otherInst.role;
    }

    public static void SetRole(StaticData.RoleAct role)
    {
        myInst.role = role;
    }

    public static bool isEquipNow()
    {
        return myInst.equipNow;
    }

    /// <summary>
    /// The drag's x delta turns the user's model about Y, one degree per unit, in the opposite sign
    /// to the drag.
    /// </summary>
    public static void SetRotateHero(Vector2 delta)
    {
        myInst.transform.Rotate(Vector3.up, -delta.x);
    }
    #endregion
}
