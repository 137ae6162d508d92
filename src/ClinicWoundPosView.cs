/*
 * Pins a wound marker to a bone of the character. It takes the first descendant named BoneName,
 * becomes that bone's child, and applies its stored local position and rotation with unit scale.
 * If no name matches, SetParent receives null and the marker moves to the scene root.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;
public class ClinicWoundPosView : GameView {

    public string BoneName;
    public Vector3 pos;
    public Vector3 rotate;

    public void SetPosition(TallenorRoleEntity RoleEntity)
    {
        Transform[] RoleChildTransArray = RoleEntity.transform.GetComponentsInChildren<Transform>();
        Transform tempTarget = null;
        for (int i = 0; i < RoleChildTransArray.Length; i++)
        {
            if(RoleChildTransArray[i].name == BoneName)
            {
                tempTarget = RoleChildTransArray[i];
                break;
            }
        }
        this.transform.SetParent(tempTarget);
        this.transform.localPosition = pos;
        this.transform.localEulerAngles = rotate;
        this.transform.localScale = Vector3.one;
    }
}
