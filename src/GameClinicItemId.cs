using UnityEngine;

// 在这里所有的配置表对应的枚举类型请自己写,这里只是一些公共的枚举

/// <summary>
/// Game clinic item id.
/// </summary>
public enum GameClinicItemId
{
	/// <summary>
	/// The none.
	/// </summary>
	None,
	/// <summary>
	/// The injector.
	/// </summary>
	Injector,
	/// <summary>
	/// The thermometer.
	/// </summary>
	Thermometer,
	/// <summary>
	/// The stethoscope.
	/// </summary>
	Stethoscope,
	/// <summary>
	/// The pill.
	/// </summary>
	Pill,
	/// <summary>
	/// The spray.
	/// </summary>
	Spray,
	/// <summary>
	/// The cotton.
	/// </summary>
	Cotton,

	/// <summary>
	/// The ice bag.
	/// </summary>
	IceBag,
	/// <summary>
	/// The perspective.
	/// </summary>
	Perspective
}
