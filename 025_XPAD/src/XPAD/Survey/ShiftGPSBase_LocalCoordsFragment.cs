/*
 * Displays the local coordinates and codes of the GPS point currently picked in the host
 * activity's ShiftGPSBaseActivity screen. OnCreateView inflates the layout, finds a label input
 * and three distance inputs, and sets their captions, distance unit and decimal digits from the
 * document's LineStore settings. It then calls RefreshPointValues, which reads the point at the
 * index selected in ParamFragment.PointCombo from hostActivity.GpsPoints and writes its
 * coordinates into the inputs. The host activity can call RefreshPointValues again at any time,
 * but it does nothing until OnCreateView has assigned the input fields.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Java.Security;
using Android.Hardware;
using Android.Support.V4.View;
using Java.Lang;
using Android.Preferences;
using System.Timers;
using MIRITIA.Collaborative;


namespace XPAD.Survey
{
    #region Fragments

    public class ShiftGPSBase_LocalCoordsFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Set by the one-argument constructor, or filled in OnCreateView when Android re-created
        /// the fragment through the parameterless constructor.
        /// </summary>
        internal ShiftGPSBaseActivity hostActivity;
        internal MIRITIA.Components.UI.PanelLabelInput labelInput;
        /// <summary>
        /// Holds East or North depending on CoordOrderXY; secondDistanceInput always holds the
        /// other axis.
        /// </summary>
        internal MIRITIA.Components.UI.PanelDistanceInput firstDistanceInput;
        internal MIRITIA.Components.UI.PanelDistanceInput secondDistanceInput;
        internal MIRITIA.Components.UI.PanelDistanceInput elevationInput;
        /// <summary>
        /// Parameterless constructor lets Android re-create the fragment; in that case hostActivity
        /// is taken from the host activity in OnCreateView.
        /// </summary>
        public ShiftGPSBase_LocalCoordsFragment() { }
        public ShiftGPSBase_LocalCoordsFragment(ShiftGPSBaseActivity activity)
        {
            hostActivity = activity;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnPause()
        {
            base.OnPause();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The ??= keeps an activity given to the constructor; the cast throws if the fragment
            // is hosted by any other activity type.
            hostActivity ??= (ShiftGPSBaseActivity)Activity;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.shiftGPSBaseLocalCoords, container, false);
            labelInput = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.Survey_S_PP_Codes);
            firstDistanceInput  = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Survey_S_PP_XRight);
            secondDistanceInput  = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Survey_S_PP_YUp);
            elevationInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Survey_S_PP_ZDown); // PanelElevation

            labelInput.Caption = Resources.GetString(Resource.String.MIRITIA_CODES);
            // With CoordOrderXY true the first input is captioned East and the second North;
            // otherwise the two are swapped, and RefreshPointValues fills X and Y in the same
            // order.
            if (hostActivity.Document.LineStore.Coordinates.CoordOrderXY)
            {
                firstDistanceInput.Caption = hostActivity.Document.LineStore.Coordinates.EastName;
                secondDistanceInput.Caption = hostActivity.Document.LineStore.Coordinates.NorthName;
            }
            else
            {
                firstDistanceInput.Caption = hostActivity.Document.LineStore.Coordinates.NorthName;
                secondDistanceInput.Caption = hostActivity.Document.LineStore.Coordinates.EastName;
            }
            elevationInput.Caption = hostActivity.Document.LineStore.Coordinates.ElevName;
            //set distance type
            firstDistanceInput.EditComponent.DistanceType = hostActivity.Document.LineStore.UnitSettings.DistanceUnit;
            ((DoubleEdit)firstDistanceInput.EditComponent).DecDigits = (int)hostActivity.Document.LineStore.PrecisionSettings.CoordDecimals;
            // All three inputs share the document's distance unit, so values are shown in the same
            // unit.
            secondDistanceInput.EditComponent.DistanceType = hostActivity.Document.LineStore.UnitSettings.DistanceUnit;
            ((DoubleEdit)secondDistanceInput.EditComponent).DecDigits = (int)hostActivity.Document.LineStore.PrecisionSettings.CoordDecimals;
            // The elevation input uses ElevDecimals, while both horizontal inputs use
            // CoordDecimals.
            elevationInput.EditComponent.DistanceType = hostActivity.Document.LineStore.UnitSettings.DistanceUnit;
            ((DoubleEdit)elevationInput.EditComponent).DecDigits = (int)hostActivity.Document.LineStore.PrecisionSettings.ElevDecimals;

            
            // Runs after DistanceType and DecDigits are set, so the first values shown already use
            // the document's unit and precision.
            RefreshPointValues();
            return view;
        }
        /// <summary>
        /// Copies the coordinates of the point selected in ParamFragment's PointCombo into the
        /// three inputs; the null checks make it a no-op when called before OnCreateView has found
        /// them.
        /// </summary>
        internal void RefreshPointValues()
        {
            if (firstDistanceInput != null )
            {
                if (secondDistanceInput != null && elevationInput != null)
                    {

                    // Values are only written when the number of GPS points exceeds the count read
                    // from ConstantTable; otherwise the inputs keep whatever they showed before.
                    if (hostActivity.GpsPoints.Count > Surveying.ConstantTable.GetInt(50520))
                        {
                        // X and Y are written in the same axis order as the captions, so each
                        // value appears under its matching East or North label.
                        if (hostActivity.Document.LineStore.Coordinates.CoordOrderXY)
                            {
                                ((DoubleEdit)firstDistanceInput.EditComponent).Value = hostActivity.GpsPoints[hostActivity.ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointPosition.X;
                                ((DoubleEdit)secondDistanceInput.EditComponent).Value = hostActivity.GpsPoints[hostActivity.ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointPosition.Y;
                            }
                            else
                            {
                                ((DoubleEdit)firstDistanceInput.EditComponent).Value = hostActivity.GpsPoints[hostActivity.ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointPosition.Y;
                                ((DoubleEdit)secondDistanceInput.EditComponent).Value = hostActivity.GpsPoints[hostActivity.ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointPosition.X;
                            }
                            // A point may have no elevation; in that case the text is cleared so
                            // an elevation from a previously selected point is not left showing.
                            if (hostActivity.GpsPoints[hostActivity.ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointPosition.Z.IsValue)
                                ((DoubleEdit)elevationInput.EditComponent).Value = hostActivity.GpsPoints[hostActivity.ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointPosition.Z.Value;
                            else
                                elevationInput.EditComponent.Text = "";
                        }

                    }
                }
            }
        }

    #endregion
}
