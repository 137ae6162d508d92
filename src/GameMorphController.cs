/*
 * Selects one of six blend-shape variants per face category on the current role's skinned meshes.
 * SetMorphValue maps a category to a renderer and to the first of six consecutive blend-shape
 * slots on it. SetSingleMorphValue then sets the chosen slot in that block to full weight and the
 * other five to zero.
 */
using UnityEngine;
using Game;
using ZenmeNia;

public class GameMorphController:TabTale.GameView{
    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    private ShapingCategory curShapingCategory = ShapingCategory.Face ;

    /// <summary>
    /// Eye applies the same pIndex to three renderers: the head block starting at 18, and the
    /// eyeball and eyelash blocks starting at 0. Face, nose and mouth use the head blocks at 6, 12
    /// and 0.
    /// </summary>
    public void SetMorphValue(ShapingCategory pCategory, int pIndex) {
        switch(pCategory)
        {
            case ShapingCategory.Face:
                SetSingleMorphValue(pIndex, 6, Game.TallenorRoleRendererID.Head);
                break;
            case ShapingCategory.Eye:
                SetSingleMorphValue(pIndex, 18, Game.TallenorRoleRendererID.Head);
				SetSingleMorphValue(pIndex,0,Game.TallenorRoleRendererID.EyeBall);
				SetSingleMorphValue(pIndex, 0, Game.TallenorRoleRendererID.Eyelash);
                break;
            case ShapingCategory.Nose:
                SetSingleMorphValue(pIndex, 12, Game.TallenorRoleRendererID.Head);
                break;
            case ShapingCategory.Mouth:
                SetSingleMorphValue(pIndex, 0, Game.TallenorRoleRendererID.Head);
                break;
            case ShapingCategory.Skin:
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Head);
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Body);
				SetDressColor(pIndex);				
                break;
        }
    }

    /// <summary>
    /// With pIndex 2 and pStartIndex 6, shapes 6 to 11 get 0, 0, 100, 0, 0, 0. A pIndex outside
    /// 0..5 sets all six to 0. If the role has no renderer of pType, nothing changes.
    /// </summary>
    private void SetSingleMorphValue(int pIndex, int pStartIndex, Game.TallenorRoleRendererID pType)
    {
        SkinnedMeshRenderer pRolemodeRender = roleControl.CurRole.Body.GetRenderer(pType) ;
        if (pRolemodeRender != null)
        {
            for (var i = 0; i < 6; i++)
            {
                float pValue = ((pIndex == i) ? 100 : 0);
                pRolemodeRender.SetBlendShapeWeight(pStartIndex + i, pValue);
            }
        }

    }

    private void SetSkinColorValue(int pIndex, Game.TallenorRoleRendererID pType)
    {

    }

	private void SetDressColor(int pIndex){

	}


}
