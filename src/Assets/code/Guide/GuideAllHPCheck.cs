/*
 * Once a second checks the local player's health. At or below half of the maximum, for example 50
 * of 100, it refills health and mana.
 */
using UnityEngine;
using System.Collections;

public class GuideAllHPCheck : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CheckHP());
    }

    IEnumerator CheckHP()
    {
        while (true)
        {
            RoleAttributeBase role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute;
            if (role.HPCur <= role.m_HPMax * 0.5f)
            {
                role.HPCur = role.m_HPMax;
                role.MPCur = role.m_MPMax;
                role.UpdateAttribute();
            }
            yield return new WaitForSeconds(1.0f);
        }
    }
}
