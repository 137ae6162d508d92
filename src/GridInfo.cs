using UnityEngine;

/// <summary>
/// Grid layout struct data.
/// </summary>
public struct GridInfo
{
	/// <summary>
	/// Padding.
	/// </summary>
	public RectOffset padding;
	/// <summary>
	/// CellSize.
	/// </summary>
	public Vector2 cellSize;
	/// <summary>
	/// Spacing.
	/// </summary>
	public Vector2 spacing;
}
