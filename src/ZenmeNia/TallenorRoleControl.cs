/*
 * Creates role objects and dresses them. Main roles are cached by name in a dictionary and kept
 * across scene loads. Temporary roles are only created and returned, never cached. Both kinds get
 * their clothes from PutOnOutfit. It copies the non-body items of CurRole when there is a
 * different current role. Otherwise it asks PresetOutfit, which looks up the outfit in the bound
 * GameGlobalData by config id.
 */
using System.Collections.Generic;
using Game;
using strange.extensions.injector.impl;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Makes the roles. Main roles are kept by name across scenes (scenes hide them when they end);
    /// temporary roles belong to whoever made them. Dressing a new role puts on the current role's
    /// outfit, or, with none yet, the preset outfit of the girl the config stands for (the chosen
    /// girl for the player's config).
    /// </summary>
    public class TallenorRoleControl
    {
        /// <summary>
        /// Keyed by role name, not config id.
        /// </summary>
        private readonly Dictionary<string, TallenorRoleEntity> m_MainRoles = new Dictionary<string, TallenorRoleEntity>();

        /// <summary>
        /// The source outfit for every newly dressed role.
        /// </summary>
        public TallenorRoleEntity CurRole { get; set; }

        public TallenorRoleEntity GetOrCreateMainRole(string configId, string roleName, bool loadDress)
        {
            // A role already stored under this name is returned as it is, so configId and
            // loadDress are ignored on later calls.
            TallenorRoleEntity role = m_MainRoles.GetValue(roleName);
            if (role != null)
            {
                return role;
            }
            role = TallenorRoleEntity.Create(configId, roleName, null);
            // The role was made without a parent, so it is a root object that DontDestroyOnLoad
            // can keep.
            Object.DontDestroyOnLoad(role.gameObject);
            if (loadDress)
            {
                PutOnOutfit(role);
            }
            m_MainRoles[roleName] = role;
            return role;
        }

        public TallenorRoleEntity CreateTempRole(string configId, string roleName, Transform parent, bool loadDress)
        {
            TallenorRoleEntity role = TallenorRoleEntity.Create(configId, roleName, parent);
            if (loadDress)
            {
                PutOnOutfit(role);
            }
            return role;
        }

        private void PutOnOutfit(TallenorRoleEntity role)
        {
            // The role being dressed is skipped as a source. Body parts are not copied because
            // every role is built with its own.
            if (CurRole != null && CurRole != role)
            {
                foreach (string itemId in CurRole.Dress.DressIds)
                {
                    if (!CurRole.IsBodyPart(itemId))
                    {
                        // Only the item id and its active flag are copied.
                        role.Dress.AddDressItem(itemId).IsActive = CurRole.Dress.GetDressItem(itemId).IsActive;
                    }
                }
                // With a current role, the preset is never used, even if that role wears only body
                // parts.
                return;
            }
            // Null means no binder, no GameGlobalData or no matching config, and the role keeps
            // just its body parts.
            List<string> outfit = PresetOutfit(role.ConfigID);
            if (outfit != null)
            {
                role.Dress.AddDressItem(outfit);
            }
        }

        private static List<string> PresetOutfit(string configId)
        {
            InjectionBinder binder = InjectionBinder.Current;
            if (binder == null || !binder.HasBinding<GameGlobalData>())
            {
                return null;
            }
            GameGlobalData globalData = binder.GetInstance<GameGlobalData>();
            // The first role whose config id matches wins.
            foreach (GameRoleID roleId in globalData.RoleDressDic.Keys)
            {
                if (globalData.GetRoleConfigID(roleId) != configId)
                {
                    continue;
                }
                if (roleId == GameRoleID.Tallenor)
                {
                    GameRoleStateModel roleModel = TallenorRoot.GetInstance<GameRoleStateModel>();
                    // For the Tallenor config, the chosen role's outfit is used, falling back to
                    // Tallenor's own when the chosen role has none.
                    return globalData.RoleDressDic.GetValue(roleModel.curGameRoleId) ?? globalData.RoleDressDic[roleId];
                }
                return globalData.RoleDressDic[roleId];
            }
            return null;
        }
    }
}
