/*
 * Forwards this collider's trigger enter and exit events to the assigned MessageForAI.
 */
using UnityEngine;
/// <summary>
/// 进入范围的挂载在进入范围的碰撞体的物体上
/// </summary>
public class AIRangeTrigger : MonoBehaviour {
    public MessageForAI messageForAI;


    void OnTriggerEnter(Collider other) {
        messageForAI.DoTriggerEnter(other);
    }

    void OnTriggerExit(Collider other)
    {
        messageForAI.DoTriggerExit(other);
    } 
}
