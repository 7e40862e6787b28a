using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using Math = System.Math;
using static Android.Widget.RadioGroup;
using Android.Graphics.Drawables;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// How the selected tab is marked; None draws no indicator.
    /// </summary>
    public enum IndicatorStyle { None, Triangle, Underline };

    /// <summary>
    /// Supplies per-position tab titles and whether each tab is visible, so a tab can be hidden
    /// without removing its position.
    /// </summary>
    public interface TitleProvider
    {
        //This interface is meant to provide title when used with a viewpager
        string GetTitle(int position);

        bool IsVisible(int position);
    }
}
