/*
 * Marks whether a hair salon animation is the start or the end one.
 */
using UnityEngine;

public enum HailsalonAnimationType
{
    Start,
    End,
}
