/*
 * Declares toolbar callback signatures: one passes the ToolBar and a double-clicked position, the
 * other a radio item index and the previous index.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using System;
using Math = System.Math;


namespace MIRITIA.Components.UI
{
    public delegate void EventHandler_BarItemDoubleClicked(ToolBar sender, int position);
    public delegate void EventHandler_RadioGroupItemClick(object sender, int itemIndex, int prevItemIndex);
}
