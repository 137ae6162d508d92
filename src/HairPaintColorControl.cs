using Game;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Dyes the salon customer's hair: strokes lay the colour of the current paint data on the hair's
/// dye texture (PaintingData), whatever the brush's own colour.
/// </summary>
public class HairPaintColorControl : MonoBehaviour
{
    private const int TextureSize = 512;
    private const string PaintProperty = "_PaintTex";

    private TallenorMakeupPaintKit m_PaintKit;
    private SkinnedMeshRenderer m_HairRenderer;
    private MeshCollider m_HairCollider;
    private HairPaintingData m_PaintData;
    private int m_BrushSize = 100;

    public int BrushSize
    {
        get { return m_BrushSize; }
        set
        {
            m_BrushSize = value;
            if (m_PaintKit != null)
            {
                m_PaintKit.CurrentBrush.SetSize(value);
            }
        }
    }

    public TallenorMakeupPaintKit PaintKit
    {
        get { return m_PaintKit; }
    }

    /// <summary>
    /// The dye texture of the hair being dyed.
    /// </summary>
    public Texture2D PaintingData
    {
        get { return m_HairRenderer == null ? null : m_HairRenderer.material.GetTexture(PaintProperty) as Texture2D; }
    }

    /// <summary>
    /// Starts a clean dye texture on the hair renderer of the given style; strokes hit its mesh.
    /// </summary>
    public void Init(SkinnedMeshRenderer hair, int styleIndex)
    {
        m_HairRenderer = hair;
        m_PaintKit = new TallenorMakeupPaintKit(hair.material, PaintProperty, TextureSize, TextureSize, Color.clear);
        m_PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(m_BrushSize, m_BrushSize), Color.gray);
        m_HairCollider = TallenorLoad.GetOrAddComponent<MeshCollider>(hair.gameObject);
        m_HairCollider.sharedMesh = hair.sharedMesh;
        if (m_PaintData != null)
        {
            SetPaintData(m_PaintData);
        }
    }

    public void SetPaintData(HairPaintingData data)
    {
        m_PaintData = data;
        if (m_PaintKit != null)
        {
            Texture2D color = new Texture2D(1, 1);
            color.SetPixel(0, 0, HairSalonData.Instance.GetChangeColorByIndex(data.index));
            m_PaintKit.CurrentPattern = new TallenorMakeupPattern(color, TallenorMakeupPattern.FillMode.CanvasArea);
        }
    }

    /// <summary>
    /// A stroke at a screen point: true when it lands on the hair and paints.
    /// </summary>
    public bool Paint(Vector2 screenPos, float amount)
    {
        RaycastHit hit;
        if (m_PaintKit == null || m_PaintData == null || Camera.main == null
            || !m_HairCollider.Raycast(Camera.main.ScreenPointToRay(screenPos), out hit, 100f))
        {
            return false;
        }
        m_PaintKit.Paint(hit.textureCoord);
        return true;
    }

    public void PaintEnd()
    {
        if (m_PaintKit != null)
        {
            m_PaintKit.PaintEnd();
        }
    }
}
