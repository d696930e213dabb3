/*
 * Holds references to a character's commonly used nodes and components. Awake fills
 * m_RoleAttribute from the same object when it was not assigned beforehand.
 */
using UnityEngine;

// 角色“快捷方式”：角色身上常用节点与组件的引用
public class GameObjectQuote : MonoBehaviour
{
    public GameObject CharacterMesh;        // 模型根节点
    public GameObject LookAt;               // 瞄准节点
    public Transform BoneMixingTransform;   // 上下身动画混合骨骼
    public RoleAttribute m_RoleAttribute;

    void Awake()
    {
        if (m_RoleAttribute == null)
            m_RoleAttribute = GetComponent<RoleAttribute>();
    }
}
