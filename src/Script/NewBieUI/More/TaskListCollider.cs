/*
 * Receives Unity trigger enter and exit callbacks without acting on them.
 */
using UnityEngine;

public class TaskListCollider : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
    }
    void OnTriggerExit(Collider other)
    {
    }

}
