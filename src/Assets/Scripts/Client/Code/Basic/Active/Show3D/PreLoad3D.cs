/*
 * Builds the cannon hero once at start with no equipment, then reports the avatar load as
 * finished; in the editor the preload object is destroyed first.
 */
using UnityEngine;

public class PreLoad3D : MonoBehaviour
{

    public CharacterEquipments nodeRole;
    void Start()
    {
        nodeRole.InitCharacterEquientComponent(StaticData.RoleAct.CannonMan, null, () =>
        {
            if (Application.isEditor)
            {
                NGUITools.Destroy(gameObject);
            }
            SDKLoading.LoadAvatorFinished();
        }, false);
    }
}
