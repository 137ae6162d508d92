using UnityEngine;

/// <summary>
/// Interface for drag item animation in moving scene.
/// </summary>
public interface IDragItemAnim
{
	/// <summary>
	/// Play this instance.
	/// </summary>
	void Play();
}
