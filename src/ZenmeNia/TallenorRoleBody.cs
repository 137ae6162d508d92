using Game;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A role's body by the game's ids: bones of its skeleton and the renderers of its body parts,
    /// looked up through the provider (the role's dress) each time, so a swapped part is found.
    /// </summary>
    public class TallenorRoleBody
    {
        private readonly ITallenorRoleBodyProvider m_Provider;

        public TallenorRoleBody(ITallenorRoleBodyProvider provider)
        {
            m_Provider = provider;
        }

        public static string GetBoneName(TallenorRoleBoneID boneId)
        {
            switch (boneId)
            {
                case TallenorRoleBoneID.Root: return "Bip001";
                case TallenorRoleBoneID.Head: return "Bip001 Head";
                case TallenorRoleBoneID.Body: return "Bip001 Spine";
                case TallenorRoleBoneID.FootLeft: return "Bip001 L Foot";
                case TallenorRoleBoneID.FootRight: return "Bip001 R Foot";
            }
            return null;
        }

        public static string GetRendererName(TallenorRoleRendererID rendererId)
        {
            return rendererId.ToString().ToLowerInvariant();
        }

        public Transform GetBone(TallenorRoleBoneID boneId)
        {
            string boneName = GetBoneName(boneId);
            return boneName == null ? null : m_Provider.GetBone(boneName);
        }

        public SkinnedMeshRenderer GetRenderer(TallenorRoleRendererID rendererId)
        {
            return m_Provider.GetRenderer(GetRendererName(rendererId));
        }
    }
}
