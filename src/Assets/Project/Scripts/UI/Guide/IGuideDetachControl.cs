/*
 * Abstract component that a guide step calls through DoDetach after completing.
 */
using UnityEngine;

public abstract class IGuideDetachControl : MonoBehaviour
{

    public abstract void DoDetach(params object[] args);
}
