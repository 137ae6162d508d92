using System.Xml.Serialization;
using Newtonsoft.Json;
/// <summary>
/// Spa category.
/// </summary>
public enum SpaCategory
{
	/// <summary>
	/// The none.
	/// </summary>
	None = 0,
	/// <summary>
	/// The cleanser.
	/// </summary>
	Cleanser = 1,
	/// <summary>
	/// The mask.
	/// </summary>
	Mask = 2,
	/// <summary>
	/// The pimple.
	/// </summary>
	Pimple = 3,
	/// <summary>
	/// The nosestrip.
	/// </summary>
	Nosestrip = 4,
	/// <summary>
	/// The steam.
	/// </summary>
	Steam = 5,
	/// <summary>
	/// The pouch.
	/// </summary>
	Pouch = 6,
	/// <summary>
	/// The concealer.
	/// </summary>
	Concealer = 7,
	/// <summary>
	/// The perfume.
	/// </summary>
	Perfume = 8,
	/// <summary>
	/// The pimple clean item
	/// </summary>
	PimpleSwab = 20
}
