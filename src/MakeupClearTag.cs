/*
 * Face areas a makeup clear can target; Mouth is the zero default.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

public enum MakeupClearTag
{
    Mouth,
    Cheek,
    Eye,
    face,
}
