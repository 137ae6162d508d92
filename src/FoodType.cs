/*
 * Lists the dishes that can be prepared, with None as the zero default.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;


public enum FoodType
{
	None,
	Oatmeal,
	Salad,
	Banana,

	Pizza,
	Chocolate,
}
