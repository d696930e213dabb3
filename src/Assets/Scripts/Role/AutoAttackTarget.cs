/*
 * Attacks one target automatically with the role's primary fire. Update turns PlayerMesh and the
 * LookAtX bone toward the target, and a coroutine started by AttackTarget checks every 0.2 s. It
 * holds the fire key on RoleSkillControl while the target is within 20 degrees of forward and
 * releases it otherwise. Turning and firing both need canTurn, which starts false and is switched
 * by PauseTurnToTarget and ResumTurnToTarget.
 */
using UnityEngine;
using System.Collections;

public class AutoAttackTarget : MonoBehaviour
{
    private RoleAttributeBase CurrentTarget;
    public Transform PlayerMesh;
    public Transform LookAtX = null;
    public RoleAttributeBase role = null;
    public RoleSkillControl roleSkillControl = null;
    private bool isFighting = false;
    public bool onlyDefaultAttack = false;

    /// <summary>
    /// Gates both turning and firing; it must be resumed before the role turns or fires.
    /// </summary>
    private bool canTurn = false;

    public float Rotspeed = 15;

    private void Start()
    {
        if(LookAtX == null)
        {
            // When LookAtX is not assigned, it is searched for by name under PlayerMesh, so
            // PlayerMesh must already be set.
            LookAtX = PlayerMesh.FindChild("LookAtX");
        }
       
        if (!role)
        {
            role = GetComponent<RoleAttributeBase>();
        }

        if (!roleSkillControl)
        {
            roleSkillControl = GetComponent<RoleSkillControl>();
        }
    }


    IEnumerator CheckAttack()
    {
        if (isFighting)
            yield return null;

        isFighting = true;

        while (CurrentTarget != null && !CurrentTarget.IsDead() && !role.IsDead())
        {
            // The press or release is sent again on every 0.2 s tick while the loop runs.
            if (IsInFireRange() && canTurn)
            {
                roleSkillControl.OnKeyFireLeftDown();
            }
            else
            {
                roleSkillControl.OnKeyFireLeftUp();
            }

            yield return new WaitForSeconds(0.2f);
        }

        // Releasing the key on exit keeps it from staying held after the target dies or is
        // cleared.
        roleSkillControl.OnKeyFireLeftUp();
        isFighting = false;
    }

    bool IsInFireRange()
    {
        if (CurrentTarget == null)
            return false;

        Vector3 v = CurrentTarget.transform.position - transform.position;
        // The angle is unsigned, from 0 to 180, so a target 30 degrees to either side is out of
        // range.
        float angle = Vector3.Angle(this.transform.forward, v);

        if (angle < 20)
            return true;
        else
            return false;
    }

    public void PauseTurnToTarget()
    {
        canTurn = false;
    }

    public void ResumTurnToTarget()
    {

        canTurn = true;
    }

    void Update()
    {
        if (CurrentTarget != null && canTurn && !CurrentTarget.IsDead() && !role.IsDead())
        {
            LookTarget();
        }
    }

    public void SetTarget(RoleAttributeBase t)
    {
        CurrentTarget = t;
    }

    public void AttackTarget()
    {

        // Only the locally owned role runs the attack loop, and only one loop runs at a time.
        if (!isFighting && role != null && role.IsMine())
        {
            StartCoroutine(CheckAttack());
        }
    }

    public void AttackTarget(RoleAttributeBase t)
    {
        SetTarget(t);
        AttackTarget();
    }

    public void LookTarget()
    {
        if (!CurrentTarget || !canTurn)
            return;

        // Heights are dropped so the body only yaws toward the target.
        Vector3 v1 = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 t1 = new Vector3(CurrentTarget.transform.position.x, 0, CurrentTarget.transform.position.z);
        Quaternion rot = new Quaternion();
        rot.SetFromToRotation(Vector3.forward, t1 - v1);

        // A target straight behind gives opposite vectors, for which the from-to axis is not
        // unique, so a fixed 180 degree turn about Y is used instead.
        if (Vector3.Angle(Vector3.forward, t1 - v1) == 180 || Vector3.Angle(Vector3.forward, t1 - v1) == -180)
        {
            rot = new Quaternion(0, 1, 0, 0);
        }

        // The mesh moves a fraction of the way each frame; with Rotspeed 15 at 60 fps that is
        // about a quarter of the remaining turn.
        PlayerMesh.rotation = Quaternion.Slerp(PlayerMesh.rotation, rot, Time.deltaTime * Rotspeed);


        if (LookAtX != null)
        {          
            // The bone's rotation keeps the look rotation's x and w, takes z from the body
            // rotation and sets y to 0.
            Quaternion xRot = Quaternion.LookRotation(CurrentTarget.transform.position - LookAtX.position);
            xRot = new Quaternion(xRot.x, 0,rot.z, xRot.w);
            LookAtX.localRotation = Quaternion.Slerp(LookAtX.localRotation, xRot, Time.deltaTime * Rotspeed);
        }
    }
}
