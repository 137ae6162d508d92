using System;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A role in the world: a skeleton ("Bip001" biped under "player_0" for the girls,
    /// "boy_bone_0" for the others) with its animator, the body parts and dress worn on it, and a
    /// shadow. The role models are not in the project, so the skeleton and parts are blank objects
    /// named as the models name them.
    /// </summary>
    public class TallenorRoleEntity : MonoBehaviour
    {
        private static readonly string[] s_GirlConfigIDs = { "tallenor", "Ava", "Bella", "Rose" };
        private const string Spine = "Bip001/Bip001 Pelvis/Bip001 Spine/";
        private const string Neck = Spine + "Bip001 Spine1/Bip001 Spine2/Bip001 Neck/";
        private static readonly string[] s_BonePaths =
        {
            Neck + "Bip001 Head",
            Neck + "Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand",
            Neck + "Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand",
            Spine + "Bip001 L Thigh/Bip001 L Calf/Bip001 L Foot",
            Spine + "Bip001 R Thigh/Bip001 R Calf/Bip001 R Foot",
        };
        // Body parts are dress items: item id, then the renderers it holds.
        private static readonly string[][] s_BodyParts =
        {
            new[] { "head", "head", "eyeball", "eyelash", "eyebrow", "eyeline" },
            new[] { "body", "body", "body_neck" },
            new[] { "arm", "arm", "hand" },
            new[] { "leg", "leg" },
        };

        public string ConfigID { get; private set; }
        public CCCharacterAnimation Animation { get; private set; }
        public TallenorRoleDress Dress { get; private set; }
        public TallenorRoleBody Body { get; private set; }
        public TallenorRoleShadow Shadow { get; private set; }

        public static TallenorRoleEntity Create(string configId, string roleName, Transform parent)
        {
            GameObject go = new GameObject(roleName);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            TallenorRoleEntity role = go.AddComponent<TallenorRoleEntity>();
            role.Build(configId);
            return role;
        }

        public static bool IsGirlConfig(string configId)
        {
            return Array.Exists(s_GirlConfigIDs, id => string.Equals(id, configId, StringComparison.OrdinalIgnoreCase));
        }

        private void Build(string configId)
        {
            ConfigID = configId;
            GameObject model = new GameObject(IsGirlConfig(configId) ? "player_0" : "boy_bone_0");
            model.transform.SetParent(transform, false);
            foreach (string path in s_BonePaths)
            {
                Transform parent = model.transform;
                foreach (string bone in path.Split('/'))
                {
                    Transform child = parent.Find(bone);
                    if (child == null)
                    {
                        child = new GameObject(bone).transform;
                        child.SetParent(parent, false);
                    }
                    parent = child;
                }
            }
            Dress = new TallenorRoleDress(model.transform);
            foreach (string[] part in s_BodyParts)
            {
                string[] renderers = new string[part.Length - 1];
                Array.Copy(part, 1, renderers, 0, renderers.Length);
                Dress.AddDressItem(part[0], null, renderers);
            }
            Body = new TallenorRoleBody(Dress);

            GameObject shadow = new GameObject("shadow");
            shadow.transform.SetParent(transform, false);
            shadow.AddComponent<MeshRenderer>();
            Shadow = shadow.AddComponent<TallenorRoleShadow>();
            Shadow.target = model.transform.Find("Bip001");

            Animation = gameObject.AddComponent<CCCharacterAnimation>();
            Animation.animator = model.AddComponent<Animator>();
        }

        /// <summary>
        /// True for the items every role is made with (head, body, arm, leg).
        /// </summary>
        public bool IsBodyPart(string itemId)
        {
            return Array.Exists(s_BodyParts, part => part[0] == itemId);
        }
    }
}
