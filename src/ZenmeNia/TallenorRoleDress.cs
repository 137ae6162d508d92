/*
 * Keeps a role's worn items in a list and builds their objects under one model root. AddDressItem
 * makes a blank model per item with one SkinnedMeshRenderer per renderer name, and RebindModelBone
 * adopts an existing object instead. Both pass the new item to AddItem, which lists it and raises
 * OnRendererChanged per renderer. RemoveDressItem raises it again with false and destroys the
 * models. The body lookups of ITallenorRoleBodyProvider search by name: bones among all transforms
 * under the root, renderers among the items' renderers.
 */
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// What a role wears: its dress items (the body parts are items too), one item per category.
    /// Items load at once here, so the dress is never loading and always ready.
    /// </summary>
    public class TallenorRoleDress : ITallenorRoleBodyProvider
    {
        /// <summary>
        /// Parent of every item model and the only place bones are searched.
        /// </summary>
        private readonly Transform m_ModelRoot;
        /// <summary>
        /// In order of putting on; lookups return the first match.
        /// </summary>
        private readonly List<TallenorDressItemModelSet> m_Items = new List<TallenorDressItemModelSet>();

        /// <summary>
        /// Raised once per renderer: true after the item is listed, false after it is unlisted.
        /// </summary>
        public event Action<SkinnedMeshRenderer, bool> OnRendererChanged;

        public TallenorRoleDress(Transform modelRoot)
        {
            m_ModelRoot = modelRoot;
        }

        public bool DressIsLoading { get { return false; } }
        public bool IsReady { get { return true; } }
        public TallenorDressHolder DressHolder { get { return TallenorDressHolder.Default; } }

        public List<string> DressIds
        {
            // A new list each call, so a caller may iterate it while dressing another role.
            get { return m_Items.ConvertAll(item => item.id); }
        }

        /// <summary>
        /// Puts on the item with one model whose renderers are the given names (the item id when
        /// none are given). An item of the same category is taken off first.
        /// </summary>
        public TallenorDressItemModelSet AddDressItem(string itemId, Action<TallenorDressItemModelSet> onLoaded = null, params string[] rendererNames)
        {
            TallenorDressItemModelSet item = new TallenorDressItemModelSet(itemId);
            // Every worn item of the new item's category goes first, an item with the same id
            // included.
            RemoveDressItem(GetDressIdsByCategory(item.category), null);
            GameObject model = new GameObject(itemId);
            model.transform.SetParent(m_ModelRoot, false);
            item.Models.Add(model);
            // With renderer names "head", "eyeball", the "head" renderer sits on the model itself
            // and "eyeball" on a child object. With no names, one renderer named after the item is
            // put on the model.
            foreach (string rendererName in rendererNames.Length > 0 ? rendererNames : new[] { itemId })
            {
                GameObject part = rendererName == itemId ? model : new GameObject(rendererName);
                part.transform.SetParent(model.transform, false);
                SkinnedMeshRenderer renderer = part.AddComponent<SkinnedMeshRenderer>();
                renderer.sharedMaterial = new Material { name = rendererName };
                // A flat box 1 by 1 by 0.1 centred at the origin.
                renderer.sharedMesh = new Mesh { name = rendererName, bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0.1f)) };
                item.ItemRenderers.Add(renderer);
            }
            // The renderers are all built first, so every one of them raises the event. onLoaded
            // then runs at once, before returning.
            AddItem(item);
            if (onLoaded != null)
            {
                onLoaded(item);
            }
            return item;
        }

        /// <summary>
        /// In list order, so a later id of the same category replaces an earlier one.
        /// </summary>
        public void AddDressItem(List<string> itemIds)
        {
            foreach (string itemId in itemIds)
            {
                AddDressItem(itemId);
            }
        }

        /// <summary>
        /// Unknown ids are skipped. onRemoved runs once at the end, even when nothing was removed.
        /// itemIds must not be null.
        /// </summary>
        public void RemoveDressItem(List<string> itemIds, Action onRemoved)
        {
            foreach (string itemId in itemIds)
            {
                TallenorDressItemModelSet item = m_Items.Find(i => i.id == itemId);
                if (item == null)
                {
                    continue;
                }
                // Unlisted before the events, so handlers no longer find the item.
                m_Items.Remove(item);
                foreach (SkinnedMeshRenderer renderer in item.ItemRenderers)
                {
                    RendererChanged(renderer, false);
                }
                foreach (GameObject model in item.Models)
                {
                    // A model already destroyed is skipped. Destroy takes effect at the end of the
                    // frame.
                    if (model != null)
                    {
                        UnityEngine.Object.Destroy(model);
                    }
                }
            }
            if (onRemoved != null)
            {
                onRemoved();
            }
        }

        /// <summary>
        /// A dress object made elsewhere (a hat prefab ...) is put on the role's skeleton root and
        /// worn as an item named after it.
        /// </summary>
        public void RebindModelBone(GameObject dressObj)
        {
            if (dressObj == null)
            {
                return;
            }
            dressObj.transform.SetParent(m_ModelRoot, false);
            // "Hat(Clone)" becomes item id "Hat". Unlike AddDressItem, no worn item of its
            // category is taken off.
            TallenorDressItemModelSet item = new TallenorDressItemModelSet(dressObj.name.Replace("(Clone)", string.Empty).Trim());
            item.Models.Add(dressObj);
            // Renderers on inactive children count too.
            item.ItemRenderers.AddRange(dressObj.GetComponentsInChildren<SkinnedMeshRenderer>(true));
            AddItem(item);
        }

        private void AddItem(TallenorDressItemModelSet item)
        {
            m_Items.Add(item);
            foreach (SkinnedMeshRenderer renderer in item.ItemRenderers)
            {
                RendererChanged(renderer, true);
            }
        }

        private void RendererChanged(SkinnedMeshRenderer renderer, bool added)
        {
            if (OnRendererChanged != null)
            {
                OnRendererChanged(renderer, added);
            }
        }

        public List<string> GetDressIdsByCategory(string category)
        {
            // Empty, not null, when nothing matches.
            return m_Items.FindAll(i => i.category == category).ConvertAll(i => i.id);
        }

        /// <summary>
        /// The item with that id, else the first of that category, else null.
        /// </summary>
        public TallenorDressItemModelSet GetDressItem(string idOrCategory)
        {
            // An id match wins over a category match.
            return m_Items.Find(i => i.id == idOrCategory) ?? m_Items.Find(i => i.category == idOrCategory);
        }

        /// <summary>
        /// Null when the role wears nothing of that category.
        /// </summary>
        public List<TallenorDressItemModelSet> GetDressItemsByCategory(string category)
        {
            List<TallenorDressItemModelSet> items = m_Items.FindAll(i => i.category == category);
            return items.Count > 0 ? items : null;
        }

        public void SetDressItemsActiveByCategory(string category, bool active)
        {
            m_Items.FindAll(i => i.category == category).ForEach(i => i.IsActive = active);
        }

        public void SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer layer, bool active)
        {
            m_Items.FindAll(i => i.coverLayer == layer).ForEach(i => i.IsActive = active);
        }

        public Transform GetBone(string boneName)
        {
            // The root itself and every descendant, inactive ones included, so a bone inside a
            // dress model can match too. The first name match is returned.
            foreach (Transform t in m_ModelRoot.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == boneName)
                {
                    return t;
                }
            }
            return null;
        }

        public SkinnedMeshRenderer GetRenderer(string rendererName)
        {
            foreach (TallenorDressItemModelSet item in m_Items)
            {
                // Destroyed renderers are skipped. Items are searched in the order they were put
                // on.
                SkinnedMeshRenderer renderer = item.ItemRenderers.Find(r => r != null && r.gameObject.name == rendererName);
                if (renderer != null)
                {
                    return renderer;
                }
            }
            return null;
        }
    }
}
