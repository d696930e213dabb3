/*
 * Registers its GameObject with ScenesDestoryControl.SetDestoryObject once, in Start, so this runs
 * after every Awake in the scene.
 */
using UnityEngine;

/// <summary>
/// 设置了该脚本的对象即不受scenesDestoryControl控制，1，不会被createNextLevel删除
///                                                    2，不会随nowLevel close而消失。
/// </summary>
public class AddToDestoryControl : MonoBehaviour {
    void Start()
    {
        ScenesDestoryControl.SetDestoryObject(transform.gameObject);
    }
}
