/*
 * Declares the enums a stakeout panel picks from: input orientation, reference direction, slope
 * measure, panel mode and arrow style. Each enum numbers from zero in declaration order.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;

namespace MIRITIA.Components.UI
{
    public enum PanelInputLayout
    {
        horizontal,
        vertical
    }

    /// <summary>
    /// Each Back member sits three after its base value: North is 0 and NorthBack is 3.
    /// </summary>
    public enum StakeoutReference
    {
        North,
        Sun,
        TPS,
        NorthBack,
        SunBack,
        TPSBack,
        Point
    };

    public enum StakeoutSlope
    {
        Slope, Vertical, Horizontal, Perpendicular
    };

    public enum StakeoutPanelMode
    {
        Point,
        Object,
        Angle,
        ESounderRoute
    }

    /// <summary>
    /// None is 0, so an unset arrow mode field shows no arrow style.
    /// </summary>
    public enum StakeoutArrowMode { None, LeftRight, ForwardBackward, UpDown, RefLineStationFromStart, RefLineStationFromEnd, RefLineOffset, RefLineElevation, LeftGo, RightGo, TopLeft, TopRight, DownLeft, DownRight, SlopePerpRightFill, SlopePerpRightCut, SlopePerpLeftFill, SlopePerpLeftCut
    };
}
