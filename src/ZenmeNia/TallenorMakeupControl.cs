/*
 * Applies make-up items to the current role's face. TallenorMakeupControl keeps one executor per
 * paint layer, built on first use from the role's renderer for that layer and the material
 * property the make-up data names. SetCategoryData picks the executor and SetItemData then hands
 * it the item, so the category must be set first. An executor either swaps the layer's texture for
 * the item's or paints the item's texture onto a clear canvas through a paint kit. The clear
 * signal resets a category's layer.
 */
using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// How a make-up category goes on the face: by swapping a texture or by painting one, and on
    /// which layer.
    /// </summary>
    public class TallenorMakeupPaintData
    {
        public TallenorMakeupPaintType paintType;
        public TallenorMakeupPaintLayer layer;
    }

    /// <summary>
    /// Puts one category's make-up on the current role: its layer is a texture property of the
    /// role's face (or eye) material, which an item's texture replaces or is painted onto.
    /// </summary>
    public class TallenorMakeupControlExecutor
    {
        /// <summary>
        /// Side of the square canvas a painting executor creates; PaintDirectly also sizes its
        /// brush to it, so one stamp at the centre covers every pixel.
        /// </summary>
        private const int CanvasSize = 512;

        private readonly Material m_Material;
        private readonly string m_Property;
        private readonly TallenorMakeupPaintData m_PaintData;
        /// <summary>
        /// Made for the first painted item and kept, so later items of the layer paint onto the
        /// same canvas; until then Clear does nothing.
        /// </summary>
        private TallenorMakeupPaintKit m_PaintKit;

        public TallenorMakeupItemData ItemData;

        public TallenorMakeupControlExecutor(Material material, string property, TallenorMakeupPaintData paintData)
        {
            m_Material = material;
            m_Property = property;
            m_PaintData = paintData;
        }

        /// <summary>
        /// Puts the current item on at once: its texture over the whole layer.
        /// </summary>
        public void PaintDirectly()
        {
            Texture2D texture = Resources.Load<Texture2D>(ItemData.m_TexturePath);
            if (m_PaintData.paintType == TallenorMakeupPaintType.ChangeTexture)
            {
                // A missing item texture loads as null and leaves the property without a texture.
                m_Material.SetTexture(m_Property, texture);
                return;
            }
            if (m_PaintKit == null)
            {
                m_PaintKit = new TallenorMakeupPaintKit(m_Material, m_Property, CanvasSize, CanvasSize, Color.clear);
            }
            m_PaintKit.IsEraseMode = false;
            // A 512 x 512 brush stamped at UV (0.5, 0.5) is centred on pixel (256, 256) with its
            // left edge at 0, so it covers the canvas exactly; being blended, it lays over what
            // the layer already holds rather than replacing it.
            m_PaintKit.CurrentBrush = new TallenorMakeupBrush(texture, new Vector2(CanvasSize, CanvasSize), Color.white);
            m_PaintKit.Paint(new Vector2(0.5f, 0.5f));
            m_PaintKit.PaintEnd();
        }

        public void Clear()
        {
            if (m_PaintData.paintType == TallenorMakeupPaintType.ChangeTexture)
            {
                m_Material.SetTexture(m_Property, null);
            }
            else if (m_PaintKit != null)
            {
                // Back to the clear fill the canvas started with.
                m_PaintKit.ResetCurrentLayer();
            }
        }
    }

    /// <summary>
    /// The make-up of the current role: one executor per paint layer (categories on one layer share
    /// it), the current category and item, the clear of a category, and the effects of painting.
    /// </summary>
    public class TallenorMakeupControl : GameView
    {
        [Inject]
        public ITallenorMakeupData makeupData { get; set; }
        [Inject]
        public TallenorRoleControl makeupRoleControl { get; set; }
        [Inject]
        public MakeupClearSignal clearSignal { get; set; }

        [SerializeField]
        protected ParticleSystem m_PaintEffect;
        [SerializeField]
        protected ParticleSystem m_FaceEffect;

        protected TallenorMakeupCategoryData m_CurrCategoryData;
        protected TallenorMakeupItemData m_CurrItemData;
        protected TallenorMakeupControlExecutor m_CurrControlExecutor;
        /// <summary>
        /// Keyed by layer, not category: categories on one layer share an executor, which keeps the
        /// paint data of the first category and the material of the role current when it was made.
        /// </summary>
        private readonly Dictionary<TallenorMakeupPaintLayer, TallenorMakeupControlExecutor> m_Executors = new Dictionary<TallenorMakeupPaintLayer, TallenorMakeupControlExecutor>();

        protected override void AddListeners()
        {
            base.AddListeners();
            clearSignal.AddListener(OnClear);
        }

        protected override void RemoveListeners()
        {
            clearSignal.RemoveListener(OnClear);
            base.RemoveListeners();
        }

        public void SetCategoryData(TallenorMakeupCategoryData data)
        {
            m_CurrCategoryData = data;
            m_CurrControlExecutor = GetExecutor(data);
        }

        public void SetItemData(TallenorMakeupItemData data)
        {
            m_CurrItemData = data;
            // Without a category set first, the item is only remembered here and no executor
            // receives it.
            if (m_CurrControlExecutor != null)
            {
                m_CurrControlExecutor.ItemData = data;
            }
        }

        private TallenorMakeupControlExecutor GetExecutor(TallenorMakeupCategoryData data)
        {
            TallenorMakeupControlExecutor executor;
            if (!m_Executors.TryGetValue(data.PaintData.layer, out executor))
            {
                // Renderer.material gives this renderer its own material instance, so the changes
                // stay on this role's renderer.
                Renderer renderer = makeupRoleControl.CurRole.Body.GetRenderer(LayerRenderer(data.PaintData.layer));
                executor = new TallenorMakeupControlExecutor(renderer.material, makeupData.GetMaterialProperty(data.PaintData.layer), data.PaintData);
                m_Executors[data.PaintData.layer] = executor;
            }
            return executor;
        }

        private static TallenorRoleRendererID LayerRenderer(TallenorMakeupPaintLayer layer)
        {
            switch (layer)
            {
                case TallenorMakeupPaintLayer.Eye: return TallenorRoleRendererID.EyeBall;
                case TallenorMakeupPaintLayer.EyeBrow: return TallenorRoleRendererID.EyeBrow;
                case TallenorMakeupPaintLayer.EyeLash: return TallenorRoleRendererID.Eyelash;
                case TallenorMakeupPaintLayer.EyeLine: return TallenorRoleRendererID.EyeLine;
                // Every other layer is painted on the head's renderer.
                default: return TallenorRoleRendererID.Head;
            }
        }

        protected virtual void OnClear(TallenorMakeupCategory _category)
        {
            TallenorMakeupControlExecutor executor;
            // Only layers already used have an executor; clearing a category whose layer was never
            // used does nothing.
            if (m_Executors.TryGetValue(makeupData.GetCategoryData(_category).PaintData.layer, out executor))
            {
                executor.Clear();
            }
        }

        public virtual void PlayPaintEffect()
        {
            m_PaintEffect.Play();
        }

        public virtual void PlayPaintEndEffect()
        {
            // The stroke's particles stop before the face effect starts.
            m_PaintEffect.Stop();
            PlayFaceEffect();
        }

        protected virtual void PlayFaceEffect()
        {
            m_FaceEffect.Play();
        }
    }
}
