/*
 * Declares the action bar's layout choices and button identifiers. No member has an explicit
 * value, so each numbers from zero in order: layout_Default is 0 and Calendar is 9.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;

namespace MIRITIA.Components.UI
{
    public enum ActionBarLayout
    {
        layout_Default,
        layout_BackOK,
        layout_New,
        layout_DefaultWithSubtitle
    };

    public enum ActionBarButton
    {
        /// <summary>
        /// None is 0, so an ActionBarButton field left unset reads as None.
        /// </summary>
        None,
        Logo,
        Back,
        Option,
        OK,
        Next,
        Maps,
        List,
        Gallery,
        Calendar
    };

}
