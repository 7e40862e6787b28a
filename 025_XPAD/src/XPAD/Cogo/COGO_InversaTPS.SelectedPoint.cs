/*
 * Applies a point the user has picked to one of the parameter fragment's point inputs, choosing
 * the input from the reference fragment's selected menu item and from CurrentStep. For each input,
 * SelectPointAfterTextChanged is switched off while the point and its text are set, then switched
 * back on. Multi-point modes advance CurrentStep and call HandleMenuAction after each earlier
 * pick, and reset CurrentStep to 0 after the last one.
 */
using System;

using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Survey;
using XPADImpExp;

namespace XPAD.Cogo
{
    public partial class COGO_InversaTPS : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener,
        ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Menu item 0 fills only the first input, items 1 and 3 fill the first and then the
        /// second, and item 2 fills the first, second and third in turn; any other menu index, or a
        /// CurrentStep outside the handled values, changes nothing.
        /// </summary>
        private void ApplyPointSelection(TTopoPoint p)
        {
            switch (RifFragment.rgMenuItemIndex)
            {
                case 0:
                    // The flag stays false until the point and the edit text are both set, and is
                    // restored to true at the end of this block.
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = false;
                    // The point's name is overwritten with ItemNames[0] upper-cased and trimmed,
                    // so " p12 " becomes "P12", while the edit box shows ItemNames[1]; ItemNames
                    // needs at least two entries.
                    p.PointName = ItemNames[0].ToUpper().Trim();
                    ParamFragment.firstPointInput.PointSelected = p;
                    ((TextView)ParamFragment.firstPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();                    
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    break;
                case 1:
                    if (CurrentStep == 0)
                    {
                        ParamFragment.firstPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.firstPointInput.PointSelected = p;
                        ((TextView)ParamFragment.firstPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                        // Moving to step 1 before calling HandleMenuAction means the next
                        // selection lands in the second input.
                        CurrentStep += 1;
                        HandleMenuAction();
                    }
                    else if (CurrentStep == 1)
                    {
                        ParamFragment.secondPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.secondPointInput.PointSelected = p;
                        ((TextView)ParamFragment.secondPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                        // With two points in this mode, the second pick completes the set and the
                        // step returns to 0, so a later pick replaces the first input again.
                        CurrentStep = 0;
                    }                    
                    break;
                case 2:
                    if (CurrentStep == 0)
                    {
                        ParamFragment.firstPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.firstPointInput.PointSelected = p;
                        ((TextView)ParamFragment.firstPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                        CurrentStep += 1;
                        HandleMenuAction();
                    }
                    else if (CurrentStep == 1)
                    {
                        ParamFragment.secondPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.secondPointInput.PointSelected = p;
                        ((TextView)ParamFragment.secondPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                        // In this three-point mode, step 2 follows, so HandleMenuAction runs again
                        // to ask for the third point.
                        CurrentStep += 1;
                        HandleMenuAction();
                    }
                    else if (CurrentStep == 2)
                    {
                        ParamFragment.thirdPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.thirdPointInput.PointSelected = p;
                        ((TextView)ParamFragment.thirdPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.thirdPointInput.SelectPointAfterTextChanged = true;
                        // The third pick ends the cycle; the step goes back to 0.
                        CurrentStep = 0;
                    }
                    break;
                case 3:
                    if (CurrentStep == 0)
                    {
                        ParamFragment.firstPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.firstPointInput.PointSelected = p;
                        ((TextView)ParamFragment.firstPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                        // Same two-step sequence as menu item 1: after the first point, the step
                        // advances and HandleMenuAction is called again.
                        CurrentStep += 1;
                        HandleMenuAction();
                    }
                    else if (CurrentStep == 1)
                    {
                        ParamFragment.secondPointInput.SelectPointAfterTextChanged = false;
                        p.PointName = ItemNames[0].ToUpper().Trim();
                        ParamFragment.secondPointInput.PointSelected = p;
                        ((TextView)ParamFragment.secondPointInput.EditComponent).Text = ItemNames[1].ToUpper().Trim();
                        ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                        // Resetting after the second point makes the next selection start over
                        // with the first input.
                        CurrentStep = 0;
                    }                    
                    break;
            }
        }
    }
}
