/*
 * A projectile that flies straight until it hits a role its skill may hit, then parents itself to
 * that role and waits. It explodes once that role dies or is gone. Touching an ObjAttribute that
 * is not a role makes it explode at once.
 */
using UnityEngine;

public class AdhesionPiece : FirePiece {

    public GameObject m_AdhesionObj;
    public GameObject m_AdhesionObjIns;
    public float m_ExplosionTime = 0;

    public Vector3 m_FlyDirection = Vector3.forward;
    public RoleAttributeBase role;
    private bool m_Trigger = false;

    void Update() {
        // If the owning player is gone, the piece destroys itself.
        if (m_Player == null) {
            Destroy(gameObject);
            return;
        }

        if (!m_InitOk)
            return;

        if (m_Exploded)
            return;

        if(!m_Trigger) {
            // Translate defaults to local space, so the flight follows the piece's own facing.
            transform.Translate(m_FlyDirection * Time.deltaTime * m_PieceSpd);
            return;
        }

        if(role == null || role.IsDead()) {
            DoExplosionPiece();
        }
    }

    protected override void OnTriggerEnter(Collider other) {
        ObjAttribute o = other.gameObject.GetComponent<ObjAttribute>();

        if (o != null) {
            var beAttact = o.GetComponent<RoleAttributeBase>();
            if (beAttact) {
                if (!m_Skill.CheckSkillHitKind(beAttact)) {
                    return;
                }
                // Once stuck, the piece ignores further hits.
                if (m_Trigger) {
                    return;
                }
                m_Trigger = true;
                role = beAttact;

                // Parenting makes the piece ride along with the target.
                transform.parent = o.transform;

                if (m_CollisionEffect != null) {
                    m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, other.ClosestPointOnBounds(transform.position), transform.rotation);
                }
                OnPieceHit();

                StartPieceTimeCheck();
            } else {
                DoExplosionPiece();

            }
        }
    }

    //爆炸片
    public void DoExplosionPiece() {
        // Cancels any pending Invoke so the explosion cannot fire a second time.
        CancelInvoke("DoExplosionPiece");
        Explorsion(this.transform);
        m_Trigger = false;
    }

    /// <summary>
    /// Clears the stuck state and the target so the piece can be shot again.
    /// </summary>
    protected override void Reset() {
        m_Trigger = false;
        role = null;
        base.Reset();
    }
}
