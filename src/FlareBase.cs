/*
 * Declares three small enums whose values are numbered from zero.
 */
using UnityEngine;

public enum RenderBillBoardType
{
    Normal = 0,
    Horizontal = 1,
    Vertical = 2
}

public enum Axis
{
    X = 0,
    Y = 1,
    XY = 2
}

public enum FlareType
{
    Negative = 0,
    Positive = 1
}
