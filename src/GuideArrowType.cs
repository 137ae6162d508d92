/*
 * The four directions a guide arrow can point; Left is the zero default.
 */
using UnityEngine;
using ZenmeNia;
using DG.Tweening;

public enum GuideArrowType
{
    Left,
    Right,
    Up,
    Down
}
