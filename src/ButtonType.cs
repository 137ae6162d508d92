using System;
using UnityEngine;

/// <summary>
/// 按钮类型.
/// </summary>
public enum ButtonType
{
	/// <summary>
	/// 空类型.
	/// </summary>
	None,
	/// <summary>
	/// 一个按钮的类型.
	/// </summary>
	One,
	/// <summary>
	/// 两个按钮的类型.
	/// </summary>
	Double
}
