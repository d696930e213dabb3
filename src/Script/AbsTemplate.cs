/*
 * Abstract MonoBehaviour base whose subclasses must implement clear.
 */
using UnityEngine;

public abstract class AbsTemplate : MonoBehaviour
{
    public abstract void clear();


}
