/*
 * Declares two enums naming adjustable camera values and mouse input sources.
 */
using UnityEngine;

public enum TargetEnum
{
    Height,
    Distance,
    PanX,
    PanY,
    Pivot,
}

public enum MouseCodeEnum
{
    None,
    ScrollWheel,
    X,
    Y,
}
