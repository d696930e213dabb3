/*
 * Forwards trigger entries to AttachPiece unless the collider is already listed or, with a
 * non-empty list, is not a CharacterController. Exits are ignored.
 */
using UnityEngine;

public class AttachOnesAttackPiece : AttachPiece {

    protected override void OnTriggerEnter(Collider other) {

        foreach (Collider item in m_ColliderList) {
            if (item == other || other.GetType() != typeof(CharacterController))
                return;
        }
        base.OnTriggerEnter(other);

    }

    public override void OnTriggerExit(Collider other) {

    }
}
