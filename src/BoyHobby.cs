/*
 * Lists the hobbies a boy character can have. Values run from None at 0 to Gardening at 19 with no
 * gaps, so each hobby maps to one integer.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

/// <summary>
/// Hobby条目数据.
/// </summary>
public enum BoyHobby
{
    None = 0,

    Reading = 1,
    Writing = 2,

    Sports = 3,
    Fitness = 4,
    Technology = 5,

    Fashion = 6,
    Cooking = 7,
    Bakery = 8,

    Food = 9,
    Travel = 10,
    Hiking = 11,
    Camping = 12,

    Music = 13,
    Dance = 14,
    Singing = 15,

    Arts = 16,
    Drawing = 17,
    Painting = 18,

    Gardening = 19,
}
