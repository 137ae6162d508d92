/*
 * Keeps a painting hint mesh fixed to the current role's head bone, copying its position and
 * rotation on enable and every frame, and shows the child mesh only while enabled.
 */
using UnityEngine;
using ZenmeNia;
using Game;
using TabTale;

public class MakeupPaintingTip : GameView
{
    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    private Transform headTrans;
    private void OnEnable()
    {
        headTrans = roleControl.CurRole.Body.GetBone(TallenorRoleBoneID.Head);
        transform.position = headTrans.position;
        transform.rotation = headTrans.rotation;
        GetComponentInChildren<MeshRenderer>().enabled = true;
    }

    private void OnDisable()
    {
        GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    private void Update()
    { 
        transform.position = headTrans.position;
        transform.rotation = headTrans.rotation;
    }
}
