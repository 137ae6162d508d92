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

	public static void SetLocal_X(this Transform _this, float x)
	{
		Vector3 pos = _this.localPosition;
		pos.x = x;
		_this.localPosition = pos;
	}

	public static void SetLocal_Y(this Transform _this, float y)
	{
		Vector3 pos = _this.localPosition;
		pos.y = y;
		_this.localPosition = pos;
	}

	public static void SetLocal_Z(this Transform _this, float z)
	{
		Vector3 pos = _this.localPosition;
		pos.z = z;
		_this.localPosition = pos;
	}

	/// <summary>
	/// The nearest active descendant of that name (TabTale's FindNode), for callers without TabTale.
	/// </summary>
	public static Transform FindNode(this Transform _this, string name)
	{
		return TabTale.TransformExtensions.FindNode(_this, name);
	}

	/// <summary>
	/// Destroys every child (at the end of the frame, as Destroy does).
	/// </summary>
	public static void RemoveAllChildren(this Transform _this)
	{
		foreach(Transform trans in _this)
		{
			Object.Destroy(trans.gameObject);
		}
	}
}
