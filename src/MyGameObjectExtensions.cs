using UnityEngine;

public static class MyGameObjectExtensions
{
	/// <summary>
	/// Sets the layer recursively on the object and all of its descendants.
	/// </summary>
	public static void SetLayer(this GameObject _this, int layer)
	{
		_this.layer = layer;
		foreach(Transform trans in _this.transform)
		{
			SetLayer(trans.gameObject,layer);
		}
	}
}
