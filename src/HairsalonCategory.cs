using System.Xml.Serialization;
using Newtonsoft.Json;

/// <summary>
/// Hair category.
/// </summary>
public enum HairsalonCategory
{
	/// <summary>
	/// The none.
	/// </summary>
	None,
	/// <summary>
	/// Scissors.
	/// </summary>
	Scissors,
	/// <summary>
	/// shampoo.
	/// </summary>
	Shampoo,
	/// <summary>
	/// shower.
	/// </summary>
	Shower,
	/// <summary>
	/// direr.
	/// </summary>
	Direr,
	/// <summary>
	/// curler.
	/// </summary>
	Curler,
	/// <summary>
	/// The hair color auto.
	/// </summary>
	HairColorAuto = 7,
	/// <summary>
	/// The hair dress.
	/// </summary>
	HairDress,
	/// <summary>
	/// The hair color.
	/// </summary>
	HairColor,
	/// <summary>
	/// The show right.
	/// </summary>
	ShowRight
}
