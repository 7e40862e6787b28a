/*
 * Provides the 3D view's toolbar menus, display options, standard camera views, GPS position
 * marker and blocking text and integer prompts for the CAD activity. Both quick-action bars are
 * built on their first show and kept in fields, and later shows reuse them. Display choices update
 * viewer3D.GLView and also write bits into surveyContext.CadConfig.CADOptions, so the stored
 * options stay in step with what the GL view draws. The two prompt methods open an input panel on
 * the UI thread. The calling thread then waits until inputButtons changes or cadView reports an
 * abort, and reads the answer from the panel.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;

using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;

using Surveying;

namespace XPAD.CAD
{
    public partial class XCad4DActivity: BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Shows the view options bar under the given toolbar. The bar's contents are fixed once it
        /// is built, but one action's title and tag are refreshed from the current CADOptions on
        /// every call.
        /// </summary>
        private void ShowViewQuickActions(ToolBar toolBar)
        {
            QuickAction qa;

            // The bar is created only when arActionBar is null, so the four actions and the
            // listener are added exactly once. Later calls skip straight to the refresh below.
            if (arActionBar == null)
            {
                arActionBar = new QuickActionBar(this, ResourceIds.GetInt(133619) != 0,
                                                 ResourceIds.GetInt(133623) != 0);

                QuickAction qaCircle = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133627)),
                                                       buttonLabels[ResourceIds.GetInt(133631)], (Int64)ResourceIds.GetInt(133635));

                QuickAction qaSquare = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133639)),
                                                       buttonLabels[ResourceIds.GetInt(133643)], (Int64)ResourceIds.GetInt(133647));

                QuickAction qaSeparador = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133651)),
                                                          "", (Int64)ResourceIds.GetInt(133655));

                QuickAction qaHide = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133659)),
                                                     buttonLabels[ResourceIds.GetInt(133663)], (Int64)ResourceIds.GetInt(133667));

                arActionBar.AddQuickAction(qaCircle);
                arActionBar.AddQuickAction(qaSquare);
                arActionBar.AddQuickAction(qaSeparador);
                arActionBar.AddQuickAction(qaHide);

                // Clicks on these actions come back to this activity, which implements
                // IOnQuickActionClickListener.
                arActionBar.SetOnQuickActionClickListener(this);
            }
                                
            // The action looked up here is relabelled before each show, so it offers the opposite
            // of the current setting. If the lookup finds nothing, the bar is shown unchanged.
            qa = arActionBar.GetQuickAction(ResourceIds.GetInt(133671));

            if (qa != null)
            {
                // Tests one bit group of CADOptions. Depending on the result, both the title and
                // the tag switch together, so the id delivered on click matches the label the user
                // sees.
                if (((Int32)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(133675)) == ResourceIds.GetInt(133679))
                {
                    qa.Title = buttonLabels[ResourceIds.GetInt(133683)];
                    qa.Tag = (Int64)ResourceIds.GetInt(133687);
                }

                else
                {
                    qa.Title = buttonLabels[ResourceIds.GetInt(133691)];
                    qa.Tag = (Int64)ResourceIds.GetInt(133695);
                }
            }

            arActionBar.Show(toolBar);
        }

        private void HandleViewOption(Int32 buttonId)
        {
            // Compares buttonId against each looked-up id in turn. The first match acts, and an id
            // matching none of them does nothing.
            if (buttonId == ResourceIds.GetInt(133699))
            {
                viewer3D.GLView.Solid3D = ResourceIds.GetInt(133703) != 0;
                
            }

            else if (buttonId == ResourceIds.GetInt(133707))
            {
                viewer3D.GLView.Solid3D = ResourceIds.GetInt(133711) != 0;
            }
                
            else if (buttonId == ResourceIds.GetInt(133715))
            {
                viewer3D.GLView.SetDisplayGrid(ResourceIds.GetInt(133719) != 0, ResourceIds.GetInt(133723) != 0);
                // Clears bits of the stored options with an AND mask at the same time as the grid
                // display is changed, so a later ShowViewQuickActions labels the toggle from the
                // new state.
                surveyContext.CadConfig.CADOptions = (CADOptions) ((Int32) surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(133727));
            }

            else if (buttonId == ResourceIds.GetInt(133731))
            {
                viewer3D.GLView.SetDisplayGrid(ResourceIds.GetInt(133735) != 0, ResourceIds.GetInt(133739) != 0);
                // Sets the matching bits with OR, which is the counterpart of the mask in the
                // branch above.
                surveyContext.CadConfig.CADOptions = (CADOptions) ((Int32) surveyContext.CadConfig.CADOptions | ResourceIds.GetInt(133743));
            }
                
            else if (buttonId == ResourceIds.GetInt(133747))
            {
                ShowDisplayOptionsDialog();                
            }
        }

        private void ShowDisplayOptionsDialog()
        {
            // Two choices are offered. The dialog receives the current CADOptions as an integer
            // and calls OnDisplayOptionSelected with the chosen id.
            List<QuickAction> optionsList = new List<QuickAction>();

            optionsList.Add(new QuickAction(this.buttonLabels[ResourceIds.GetInt(133751)], (Int64)ResourceIds.GetInt(133755)));
            optionsList.Add(new QuickAction(this.buttonLabels[ResourceIds.GetInt(133759)], (Int64)ResourceIds.GetInt(133763)));
                              
            OptionDialog.DialogOptionMenuList(this, this.buttonLabels[ResourceIds.GetInt(133767)], optionsList, (Int32)surveyContext.CadConfig.CADOptions,
                                              ResourceIds.GetInt(133771) != 0, ResourceIds.GetInt(133775) != 0,
                                              (Int32)this.Resources.GetDimension(ResourceIds.GetInt(133779)),
                                              OnDisplayOptionSelected, ResourceIds.GetInt(133783));
        }    


        private void OnDisplayOptionSelected(Int32 buttonId)
        {
            // Both bit groups are cleared before anything is set, so choices from an earlier
            // selection do not carry over. For example, a bit that was on before stays off if the
            // new choice lacks it.
            surveyContext.CadConfig.CADOptions = (CADOptions)((Int32)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(133787));
            surveyContext.CadConfig.CADOptions = (CADOptions)((Int32)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(133791));
            // The selected button id is read as a CADOptions bit pattern. The two tests below are
            // independent, so one selection can set both groups, one of them or neither.
            CADOptions option = (CADOptions)buttonId;

            if (((Int32)option & ResourceIds.GetInt(133795)) == ResourceIds.GetInt(133799))
            {
                surveyContext.CadConfig.CADOptions = (CADOptions)((Int32)surveyContext.CadConfig.CADOptions | ResourceIds.GetInt(133803));
            }

            if (((Int32)option & ResourceIds.GetInt(133807)) == ResourceIds.GetInt(133811))
            {
                surveyContext.CadConfig.CADOptions = (CADOptions)((Int32)surveyContext.CadConfig.CADOptions | ResourceIds.GetInt(133815));
            }

            // The point style is derived from the stored options after they are updated, not from
            // buttonId, so the GL view reflects exactly what was saved.
            viewer3D.GLView.SetPointsStyle(((Int32)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(133819)) == ResourceIds.GetInt(133823),
                                           ((Int32)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(133827)) == ResourceIds.GetInt(133831),
                                           ResourceIds.GetInt(133835) != 0);

        }

        /// <summary>
        /// Builds the camera-view bar on first use in exportActionBar and shows it under the
        /// toolbar. Unlike ShowViewQuickActions, no action is refreshed before showing.
        /// </summary>
        void ShowStandardViewQuickActions(ToolBar toolBar)
        {
            if (exportActionBar == null)
            {
                exportActionBar = new QuickActionBar(this, ResourceIds.GetInt(133839) != 0,
                                                     ResourceIds.GetInt(133843) != 0);

                QuickAction qaZoom = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133847)),
                                                     buttonLabels[ResourceIds.GetInt(133851)], (long) ResourceIds.GetInt(133855));

                QuickAction qaReset = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133859)),
                                                      buttonLabels[ResourceIds.GetInt(133863)], (long) ResourceIds.GetInt(133867));

                QuickAction qaZoomIn = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133871)),
                                                       buttonLabels[ResourceIds.GetInt(133875)], (long) ResourceIds.GetInt(133879));

                QuickAction qaZoomOut = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133883)),
                                                        buttonLabels[ResourceIds.GetInt(133887)], (long) ResourceIds.GetInt(133891));


                QuickAction qaRotateCW = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133895)),
                                                         buttonLabels[ResourceIds.GetInt(133899)], (long) ResourceIds.GetInt(133903));

                QuickAction qaRotateCCW = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133907)),
                                                          buttonLabels[ResourceIds.GetInt(133911)], (long) ResourceIds.GetInt(133915));

                QuickAction qaRotate90 = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133919)),
                                                         buttonLabels[ResourceIds.GetInt(133923)], (long) ResourceIds.GetInt(133927));

                QuickAction qaRotate180 = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133931)),
                                                         buttonLabels[ResourceIds.GetInt(133935)], (long) ResourceIds.GetInt(133939));

                QuickAction qaRotate270 = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(133943)),
                                                         buttonLabels[ResourceIds.GetInt(133947)], (long) ResourceIds.GetInt(133951));

                exportActionBar.AddQuickAction(qaZoom);
                exportActionBar.AddQuickAction(qaReset);
                exportActionBar.AddQuickAction(qaZoomIn);
                exportActionBar.AddQuickAction(qaZoomOut);
                exportActionBar.AddQuickAction(qaRotateCW);
                exportActionBar.AddQuickAction(qaRotateCCW);
                exportActionBar.AddQuickAction(qaRotate90);
                exportActionBar.AddQuickAction(qaRotate180);
                exportActionBar.AddQuickAction(qaRotate270);

                // Selections from this bar reach the same listener on this activity as the view
                // options bar.
                exportActionBar.SetOnQuickActionClickListener(this);
            }

            exportActionBar.Show(toolBar);
        }

        
        private void HandleStandardView(Int32 buttonId)
        {
            // Each branch sets one preset camera view on the GL view and returns at once. An
            // unmatched id leaves the camera unchanged.
            if (buttonId == ResourceIds.GetInt(133955))
            {
                viewer3D.GLView.TopView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133959)) 
            {
                viewer3D.GLView.FrontView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133963))
            {
                viewer3D.GLView.BackView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133967))
            {
                viewer3D.GLView.LeftView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133971))
            {
                viewer3D.GLView.RightView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133975))
            {
                viewer3D.GLView.SWIsoView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133979))
            {
                viewer3D.GLView.SEIsoView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133983))
            {
                viewer3D.GLView.NEIsoView();
                return;
            }

            if(buttonId == ResourceIds.GetInt(133987))
            {
                viewer3D.GLView.NWIsoView();
                return;
            }
        }

        

        // GPS ****************************************************************************************************
        // Public methods -------------------
        public void UpdateGPSPosition3DView()
        {
            MIRITIA.Core.GPSPosition currentGPSPosition;
            bool isValidPosition;
            MIRITIA.Core.XYZPoint XYZPos;

            // The marker is drawn only when GetPosition succeeds and also reports a valid
            // position. Any other outcome hides it, so a stale position is not left on screen.
            if(gpsReceiver.GPSData.GetPosition(out currentGPSPosition, out isValidPosition, out XYZPos))
            {
                if(isValidPosition)
                {
                    // The heading passed on is the main activity's azimuth plus the stored
                    // GPSXAdjust. For example, an azimuth of 90 with an adjustment of 2.5 gives
                    // 92.5.
                    double Azimuth = MainActivity.AppActivity.GetAzimuth();
                    viewer3D.ShowCurrentPosition(XYZPos.X, XYZPos.Y, XYZPos.Z, Azimuth + 
                                                 surveyContext.GpsStore.GPSXAdjust, ResourceIds.GetInt(133991) != 0, ResourceIds.GetInt(133995) != 0);
                }

                else
                    viewer3D.HideCurrentPosition();
            }

            else
                viewer3D.HideCurrentPosition();
        }

        private Boolean PromptForText(String caption, String text, InputTypes inputType, out String value)
        {
            // The state object carries the caption, initial text, input type and owning activity
            // to the UI thread, where ShowTextInput runs.
            TextInputState state = new TextInputState();
            state.caption = caption;
            state.text = text;
            state.inputType = inputType;
            state.owner = this;

            // inputButtons is reset before the panel appears so that the wait loop below cannot
            // end on an answer left over from an earlier prompt.
            inputButtons = (CADInputButtons)ResourceIds.GetInt(133999);
            UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134003));

            // RunOnUiThread only queues the panel, and this method carries on at once on the
            // calling thread.
            RunOnUiThread(state.ShowTextInput);

            // Clearing any earlier abort stops the loop below from ending immediately.
            cadView.ResetAbort();

            // Spins without sleeping until inputButtons becomes non-zero, which happens outside
            // this method, or until cadView reports an abort. The calling thread is busy for the
            // whole wait.
            while(!cadView.IsAbort)
            {
                if(inputButtons != 0)
                    break;
            }

            // The entered text is read only for this one button value. An abort that leaves
            // inputButtons at zero, or any other button, yields an empty string and the other
            // return value.
            if((Int32)inputButtons == ResourceIds.GetInt(134007))
            {
                value = ((TextView)textInputPanel.EditComponent).Text;
                return ResourceIds.GetInt(134011) != 0;
            }

            else
            {
                value = "";
                return ResourceIds.GetInt(134015) != 0;
            }


        }

        private Boolean PromptForInteger(String caption, Int32 initialValue, Boolean checkMinValue, Int32 minValue,
                                         Boolean checkMaxValue, Int32 maxValue, out Int32 value)
        {
            // Passes the caption, starting value and optional bounds to ShowIntegerInput. Each
            // bound is applied only when its check flag is true.
            IntegerInputState state = new IntegerInputState();
            state.caption = caption;
            state.value = initialValue;
            state.checkMinValue = checkMinValue;
            state.minValue = minValue;
            state.checkMaxValue = checkMaxValue;
            state.maxValue = maxValue;
            state.owner = this;

            // As in PromptForText, inputButtons is reset and the buttons are configured before the
            // panel is queued, and the wait below depends on this.
            inputButtons = (CADInputButtons)ResourceIds.GetInt(134019);
            UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134023));

            RunOnUiThread(state.ShowIntegerInput);

            cadView.ResetAbort();

            // This is the same busy wait as PromptForText, ending on a button press or an abort.
            while(!cadView.IsAbort)
            {
                if(inputButtons != 0)
                    break;
            }

            // On the accepting button the value comes from the panel's editor. Any other outcome
            // returns state.value, which started as initialValue.
            if((Int32)inputButtons == ResourceIds.GetInt(134027))
            {
                value = integerInputPanel.EditComponent.Value;
                return ResourceIds.GetInt(134031) != 0;
            }

            else
            {
                value = state.value;
                return ResourceIds.GetInt(134035) != 0;
            }

        }
    }
}
