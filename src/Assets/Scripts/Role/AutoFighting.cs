/*
 * Runs a role's automatic combat against one target. Awake finds PlayerMesh, LookAtX, the role and
 * RoleSkillControl when they are not assigned. AttackTarget starts a coroutine that, while a
 * target is set and the role lives, either taps a shortcut skill chosen by distance or holds
 * primary fire when the default skill is at its best distance. It repeats this every
 * attackInterval seconds. Update turns the mesh toward the target whenever the role may turn, and
 * SetMode swaps the turn speed and interval from per-mode arrays.
 */
using UnityEngine;
using System.Collections;

public class AutoFighting : MonoBehaviour
{
    private RoleAttributeBase CurrentTarget;
    public Transform PlayerMesh;
    public Transform LookAtX = null;
    public RoleAttributeBase role = null;
    public RoleSkillControl roleSkillControl = null;
    public float attackInterval = 3;

    /// <summary>
    /// Per-mode intervals, indexed by SetMode; a mode past the end of this array leaves
    /// attackInterval unchanged.
    /// </summary>
    public float[] attackInterval_Mode;

    private bool isFighting = false;

    private bool CanUserSkill = true;

    public float Rotspeed = 5;

    public float[] rotSpeed_Mode;

    private void Awake()
    {
        if (PlayerMesh == null)
        {
            // Found by child name when not assigned; LookAtX below is then looked up under it.
            PlayerMesh = transform.FindChild("PlayerMesh");
        }

        if (LookAtX == null)
        {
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

    private void RestSkill()
    {
        CanUserSkill = true;
    }

    IEnumerator CheckAttack()
    {
        if (isFighting)
            yield return null;
        isFighting = true;

        while (CurrentTarget != null && role.IsAlive())
        {
            
            // Asks for a skill that can be used at the current distance; -1 means none is
            // available.
            int skillKey = roleSkillControl.GetAnCanUseSkillKey((CurrentTarget.transform.position - transform.position).magnitude);
            if (skillKey != -1)
            {
                // Primary fire is released first so it does not stay held while the shortcut key
                // is pressed; the key is held 0.2 s and then released.
                roleSkillControl.OnKeyFireLeftUp();
                roleSkillControl.OnKeyShortCutDown(skillKey);
                yield return new WaitForSeconds(0.2f);
                roleSkillControl.OnKeyShortCutUp(skillKey);
            }
            else
            {
                // With no shortcut skill available, fire is held only while the default skill is
                // at its best distance and is released otherwise.
                if (roleSkillControl.GetDefaultSkill() != null && roleSkillControl.GetDefaultSkill().IsInBestDistance((CurrentTarget.transform.position - transform.position).magnitude))
                {
                    roleSkillControl.OnKeyFireLeftDown();
                }
                else
                {
                    roleSkillControl.OnKeyFireLeftUp();
                }
            }

            // One pass takes attackInterval seconds, or 0.2 s more when a shortcut skill was
            // tapped: about 3.2 s with the default 3.
            yield return new WaitForSeconds(attackInterval);
        }

        // Releases the key once the target is cleared or the role dies, so nothing stays held.
        roleSkillControl.OnKeyFireLeftUp();
        isFighting = false;
    }

    void Update()
    {
        if (CurrentTarget != null && !role.IsDead())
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
        // Keeps a second attack loop from starting while one is running.
        if (!isFighting)
            StartCoroutine(CheckAttack());
    }

    public void SetMode(int mode)
    {
        // Each array is checked on its own, so a mode can change the turn speed while keeping the
        // interval when only one array is long enough.
        if (rotSpeed_Mode.Length > mode)
        {
            Rotspeed = rotSpeed_Mode[mode];
        }
        if (attackInterval_Mode.Length > mode)
        {
            attackInterval = attackInterval_Mode[mode];
        }
    }

    public void LookTarget()
    {
        if (!CurrentTarget || !role.CanTurn())
            return;

        Vector3 v1 = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 t1 = new Vector3(CurrentTarget.transform.position.x, 0, CurrentTarget.transform.position.z);
        Quaternion rot = new Quaternion();
        // The turn is measured from the object's current forward, not world forward, and applied
        // to PlayerMesh's local rotation.
        rot.SetFromToRotation(transform.forward, t1 - v1);

        rot = new Quaternion(0, rot.y, rot.z, rot.w);

        // Each frame the mesh moves Time.deltaTime times Rotspeed of the way; at the default 5 and
        // 60 fps that is about 8% of the remaining turn.
        PlayerMesh.localRotation = Quaternion.Slerp(PlayerMesh.localRotation, rot, Time.deltaTime * Rotspeed);

        if (LookAtX != null)
        {
            Quaternion xRot = Quaternion.LookRotation(CurrentTarget.transform.position - LookAtX.position);
            xRot = new Quaternion(xRot.x, 0, rot.z, xRot.w);

            LookAtX.localRotation = Quaternion.Slerp(LookAtX.localRotation, xRot, Time.deltaTime * Rotspeed);
        }
    }
}
