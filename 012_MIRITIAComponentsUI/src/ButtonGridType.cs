/*
 * Two-value enum for grid button kind; unset fields read Button.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;



namespace MIRITIA.Components.UI
{
    public enum ButtonGridType
    {
        Button,
        CheckedButton
    }
}
