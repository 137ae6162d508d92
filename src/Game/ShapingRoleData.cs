using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Puts saved looks and outfits on roles. A look sets the face shapes as the shaping scene
    /// does (six blend shapes each on the head: mouth from 0, face from 6, nose from 12, eyes from
    /// 18, the eye size also on the eyeball and eyelash) and the eye colour and brow textures.
    /// </summary>
    public class ShapingRoleData
    {
        private GameGlobalData GlobalData { get { return TallenorRoot.GetInstance<GameGlobalData>(); } }
        private GameRoleStateModel RoleStateModel { get { return TallenorRoot.GetInstance<GameRoleStateModel>(); } }
        private GameRecordStateModel RecordStateModel { get { return TallenorRoot.GetInstance<GameRecordStateModel>(); } }

        /// <summary>
        /// Puts the saved look of the role id on the role. With pIsSelect the look being picked
        /// (selectRoleDB, hair colour of the chosen girl) becomes the player's saved look first.
        /// </summary>
        public void SetRoleData(TallenorRoleEntity role, GameRoleID roleId, bool pIsSelect = false)
        {
            GameRoleDB data;
            if (pIsSelect)
            {
                data = GlobalData.curRoleInfos;
                GameRoleDB select = RoleStateModel.selectRoleDB;
                data.eyeball = select.eyeball;
                data.eyebrow = select.eyebrow;
                data.skincolor = select.skincolor;
                data.facesize = select.facesize;
                data.eyesize = select.eyesize;
                data.nosesie = select.nosesie;
                data.mouthsize = select.mouthsize;
                data.hairColorIndex = GlobalData.roleBasicInfos(roleId).hairColorIndex;
                GlobalData.SaveRoleInfos();
            }
            else
            {
                data = GlobalData.roleInfos(roleId);
            }
            SetRoleData(role, data);
        }

        public void SetRoleData(TallenorRoleEntity role, GameRoleDB data)
        {
            if (data == null)
            {
                return;
            }
            SetMorph(role, TallenorRoleRendererID.Head, 0, data.mouthsize);
            SetMorph(role, TallenorRoleRendererID.Head, 6, data.facesize);
            SetMorph(role, TallenorRoleRendererID.Head, 12, data.nosesie);
            SetMorph(role, TallenorRoleRendererID.Head, 18, data.eyesize);
            SetMorph(role, TallenorRoleRendererID.EyeBall, 0, data.eyesize);
            SetMorph(role, TallenorRoleRendererID.Eyelash, 0, data.eyesize);
            SetEyeColor(role, data.eyeball);
            SetEyebrow(role, data.eyebrow);
        }

        /// <summary>Eye colours are numbered from 1 (eyecolor_001..010).</summary>
        public void SetEyeColor(TallenorRoleEntity role, int eyeball)
        {
            SetTexture(role, TallenorRoleRendererID.EyeBall, string.Format("texture/eye/eyecolor_{0:D3}", eyeball));
        }

        /// <summary>Brows are numbered from 0 (eyebrow_001 is 0).</summary>
        public void SetEyebrow(TallenorRoleEntity role, int eyebrow)
        {
            SetTexture(role, TallenorRoleRendererID.EyeBrow, string.Format("texture/eyebrow/eyebrow_{0:D3}", eyebrow + 1));
        }

        private static void SetMorph(TallenorRoleEntity role, TallenorRoleRendererID rendererId, int startIndex, int index)
        {
            SkinnedMeshRenderer renderer = role.Body.GetRenderer(rendererId);
            if (renderer == null)
            {
                return;
            }
            for (int i = 0; i < 6; i++)
            {
                renderer.SetBlendShapeWeight(startIndex + i, i == index ? 100 : 0);
            }
        }

        private static void SetTexture(TallenorRoleEntity role, TallenorRoleRendererID rendererId, string path)
        {
            SkinnedMeshRenderer renderer = role.Body.GetRenderer(rendererId);
            if (renderer != null)
            {
                renderer.material.mainTexture = Resources.Load<Texture2D>(path);
            }
        }

        /// <summary>
        /// Puts on the preset outfit of the girl (GameGlobalData.RoleDressDic), replacing the items
        /// of the same categories.
        /// </summary>
        public void ForDress(TallenorRoleEntity role, GameRoleID roleId)
        {
            List<string> outfit = GlobalData.RoleDressDic.GetValue(roleId);
            if (outfit != null)
            {
                role.Dress.AddDressItem(outfit);
            }
        }

        /// <summary>
        /// Hides the country flag the role wears.
        /// </summary>
        public void HideFlag(TallenorRoleEntity role)
        {
            role.Dress.SetDressItemsActiveByCategory("flag", false);
        }

        public bool IsHasHat(TallenorRoleEntity role)
        {
            return IsWearing(role, "hat");
        }

        public bool IsHasHelmet(TallenorRoleEntity role)
        {
            return IsWearing(role, "helmet");
        }

        private static bool IsWearing(TallenorRoleEntity role, string category)
        {
            List<TallenorDressItemModelSet> items = role.Dress.GetDressItemsByCategory(category);
            return items != null && items.Exists(item => item.IsActive);
        }

        /// <summary>
        /// Hat (or helmet) and hair are not shown together: this keeps the hat and hides the hair.
        /// </summary>
        public void SetHatRemoveHair(TallenorRoleEntity role)
        {
            role.Dress.SetDressItemsActiveByCategory("hair", false);
            RecordStateModel.IsHasHat = true;
        }

        public void SetHairRemoveHat(TallenorRoleEntity role)
        {
            role.Dress.SetDressItemsActiveByCategory("hat", false);
            role.Dress.SetDressItemsActiveByCategory("helmet", false);
            role.Dress.SetDressItemsActiveByCategory("hair", true);
            RecordStateModel.IsHasHat = false;
        }
    }
}
