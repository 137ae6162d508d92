/*
 * Identifies the three cover photos and the four cover-edit categories.
 */
using System.Xml.Serialization;
using UnityEngine;
using StarkSDKSpace;
using LitJson;
using Game;
using ZenmeNia;

public enum CoverPhotoID
{
    CS_Cover_01,
    CS_Cover_02,
    CS_Cover_03
}
public enum CoverEditCategory
{
    BG,
    Sticker,
    Dec,
    Cover
}
