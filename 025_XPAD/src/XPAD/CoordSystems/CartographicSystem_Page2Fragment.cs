/*
 * Edits seven numeric parameters of a cartographic system on the second page of a host activity,
 * which supplies the system being edited, its captions, its mode and the project's unit settings.
 * Init copies Parameters[1] through [7] into private fields. OnCreateView builds the panels and
 * LoadValues pushes those fields into them. OnPause reads the panels back into the same fields
 * through SaveValues. ApplyProjectionVisibility shows or hides the last three panels according to
 * the projection code chosen on the definition page.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;

namespace XPAD.CoordSystems
{
    public class CartographicSystem_Page2Fragment : Android.Support.V4.App.Fragment
    {
        // Positions of this page's captions in the screen's strings, after the four of the
        // definition page.
        static class Strings
        {
            internal const int OriginLatitude = 4, OriginLongitude = 5, OriginDistance = 6, TargetDistance = 7,
                ScaleFactor = 8, TargetLatitude = 9, TargetLongitude = 10, TargetLongitudeProjected = 11,
                TargetLongitudeGeographic = 12;
        }

        /// <summary>
        /// Host activity; every caption, unit setting, edit mode and projection code this page uses
        /// is read through it.
        /// </summary>
        CartographicSystemActivity ccAct;

        internal PanelLatLongInput OriginLatitudeInput;
        internal PanelLatLongInput OriginLongitudeInput;
        internal PanelDistanceInput OriginDistanceInput;
        internal PanelDistanceInput TargetDistanceInput;
        internal PanelDoubleInput ScaleInput;
        internal PanelLatLongInput TargetLatitudeInput;
        internal PanelLatLongInput TargetLongitudeInput;

        /// <summary>
        /// Working copies of the edited system's parameters 1 to 7; the panels are filled from
        /// these and written back into them, so values typed on the page survive the view being
        /// destroyed and rebuilt.
        /// </summary>
        private double ccHemisphereExtent_V1;
        private double ccOutsideExtent_V1;
        private double ccIniParallel_V1;
        private double ccEqCutT_V1;
        private double ccScale_V1;
        private double ccLongOrigin_V1;
        private double ccAux_V1;

        /// <summary>
        /// Android calls this one when it recreates the fragment, which leaves ccAct null until
        /// OnCreateView takes it from the host activity.
        /// </summary>
        public CartographicSystem_Page2Fragment() //needed for Android
        {

        }

        /// <summary>
        /// Takes the host directly, so the parameters are copied before any view exists.
        /// </summary>
        public CartographicSystem_Page2Fragment(CartographicSystemActivity activity) : base()
        {
            Init(activity);
        }

        /// <summary>
        /// EditedSystem.Parameters must have at least eight entries, since indices 1 through 7 are
        /// read; index 0 is not touched here.
        /// </summary>
        private void Init(CartographicSystemActivity activity)
        {
            ccAct = activity;

            ccHemisphereExtent_V1 = ccAct.EditedSystem.Parameters[1];
            ccOutsideExtent_V1 = ccAct.EditedSystem.Parameters[2];
            ccIniParallel_V1 = ccAct.EditedSystem.Parameters[3];
            ccEqCutT_V1 = ccAct.EditedSystem.Parameters[4];
            ccScale_V1 = ccAct.EditedSystem.Parameters[5];
            ccLongOrigin_V1 = ccAct.EditedSystem.Parameters[6];
            ccAux_V1 = ccAct.EditedSystem.Parameters[7];
        }



        /// <summary>
        /// Holds the most recently inflated layout, replaced each time OnCreateView runs.
        /// </summary>
        public Android.Views.View view;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After a recreation through the parameterless constructor, the host is taken from
            // Activity; if the host is not a CartographicSystemActivity the cast yields null and
            // Init fails on the first parameter read.
            if (ccAct == null)
                Init(Activity as CartographicSystemActivity);

            view = inflater.Inflate(Resource.Layout.CartographicSystemPage2, container, false);

            OriginLatitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.SemiMajorExtentPanel);
            OriginLongitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.SemiMinorExtentPanel);
            OriginDistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.InitialParallelPanel);
            TargetDistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.EquatCutTPanel);
            ScaleInput = view.FindViewById<PanelDoubleInput>(Resource.Id.ScalePanel);
            TargetLatitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.LongOriginPanel);
            TargetLongitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.AuxLatitudePanel);

            // Each index selects an entry of the host's string list, for example
            // Strings.OriginLatitude picks ccAct.Strings[4].
            OriginLatitudeInput.Caption = ccAct.Strings[Strings.OriginLatitude];
            OriginLongitudeInput.Caption = ccAct.Strings[Strings.OriginLongitude];
            OriginDistanceInput.Caption = ccAct.Strings[Strings.OriginDistance];
            TargetDistanceInput.Caption = ccAct.Strings[Strings.TargetDistance];
            ScaleInput.Caption = ccAct.Strings[Strings.ScaleFactor];
            TargetLatitudeInput.Caption = ccAct.Strings[Strings.TargetLatitude];
            TargetLongitudeInput.Caption = ccAct.Strings[Strings.TargetLongitude];

            // Every panel is editable only in Edit mode; in any other mode the page shows the
            // values read-only.
            OriginLatitudeInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;
            OriginLongitudeInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;
            OriginDistanceInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;
            TargetDistanceInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;
            ScaleInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;
            TargetLatitudeInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;
            TargetLongitudeInput.EditComponent.Enabled = ccAct.Mode == CartographicSystemActivity.CartographicSystemMode.Edit;


            OriginLatitudeInput.EditComponent.LatitudeInput = false;
            OriginLatitudeInput.EditComponent.AngleType = ccAct.ProjectDocument.Settings.Units.Angle;
            OriginLatitudeInput.EditComponent.DecDigits = ccAct.ProjectDocument.Settings.Decimals.Angle;

            OriginLongitudeInput.EditComponent.LongitudeInput = false;
            OriginLongitudeInput.EditComponent.AngleType = ccAct.ProjectDocument.Settings.Units.Angle;
            OriginLongitudeInput.EditComponent.DecDigits = ccAct.ProjectDocument.Settings.Decimals.Angle;

            OriginDistanceInput.EditComponent.DistanceType = ccAct.ProjectDocument.Settings.Units.Distance;
            OriginDistanceInput.EditComponent.DecDigits = ccAct.ProjectDocument.Settings.Decimals.Distance;

            TargetDistanceInput.EditComponent.DistanceType = ccAct.ProjectDocument.Settings.Units.Distance;
            TargetDistanceInput.EditComponent.DecDigits = ccAct.ProjectDocument.Settings.Decimals.Distance;

            // The scale factor always shows three decimals, independent of the project's decimal
            // settings.
            ScaleInput.EditComponent.DecDigits = 3;

            // These visibilities are provisional, because LoadValues below calls
            // ApplyProjectionVisibility, which may hide the same panels again.
            ScaleInput.Visibility = ViewStates.Visible;
            TargetLatitudeInput.Visibility = ViewStates.Visible;

            TargetLongitudeInput.Visibility = ViewStates.Visible;
            TargetLongitudeInput.EditComponent.AngleType = ccAct.ProjectDocument.Settings.Units.Angle;
            TargetLongitudeInput.EditComponent.DecDigits = ccAct.ProjectDocument.Settings.Decimals.Angle;

            TargetLatitudeInput.EditComponent.AngleType = ccAct.ProjectDocument.Settings.Units.Angle;
            TargetLatitudeInput.EditComponent.DecDigits = ccAct.ProjectDocument.Settings.Decimals.Angle;



            // Runs after units and decimals are set, so values are formatted with the project's
            // settings.
            LoadValues();

            return view;
        }



        public override void OnPause()
        {
            base.OnPause();
            // Saving after the base call captures the panel contents each time the fragment
            // pauses, so a later LoadValues on a new view restores them.
            SaveValues();
        }

        /// <summary>
        /// Only the private fields are updated here; EditedSystem.Parameters is left unchanged by
        /// this class.
        /// </summary>
        void SaveValues()
        {
            // The casts assume the latitude/longitude panels hold an AzimuthEdit and the distance
            // panels a DoubleEdit; any other component type throws InvalidCastException.
            ccHemisphereExtent_V1 = ((AzimuthEdit)OriginLatitudeInput.EditComponent).Value;
            ccOutsideExtent_V1 = ((AzimuthEdit)OriginLongitudeInput.EditComponent).Value;
            ccIniParallel_V1 = ((DoubleEdit)OriginDistanceInput.EditComponent).Value;
            ccEqCutT_V1 = ((DoubleEdit)TargetDistanceInput.EditComponent).Value;
            ccScale_V1 = ScaleInput.EditComponent.Value;
            ccLongOrigin_V1 = ((AzimuthEdit)TargetLatitudeInput.EditComponent).Value;
            ccAux_V1 = ((AzimuthEdit)TargetLongitudeInput.EditComponent).Value;
        }

        void LoadValues()
        {
            ((AzimuthEdit)OriginLatitudeInput.EditComponent).Value = ccHemisphereExtent_V1;
            ((AzimuthEdit)OriginLongitudeInput.EditComponent).Value = ccOutsideExtent_V1;
            ((DoubleEdit)OriginDistanceInput.EditComponent).Value = ccIniParallel_V1;
            ((DoubleEdit)TargetDistanceInput.EditComponent).Value = ccEqCutT_V1;
            // No cast is needed here because the double panel's component exposes Value directly.
            ScaleInput.EditComponent.Value = ccScale_V1;
            ((AzimuthEdit)TargetLatitudeInput.EditComponent).Value = ccLongOrigin_V1;
            ((AzimuthEdit)TargetLongitudeInput.EditComponent).Value = ccAux_V1;

            // Visibility depends on the current projection code, so it is reapplied every time
            // values are loaded into a fresh view.
            ApplyProjectionVisibility();
        }


        /// <summary>
        /// Internal so the definition page's projection choice can be reflected while this page
        /// exists; it reads ccAct.DefinitionPage.ProjectionCodex on each call.
        /// </summary>
        internal void ApplyProjectionVisibility()
        {

            // The panels are assigned only in OnCreateView, so a call before the view is built
            // does nothing.
            if ((ScaleInput != null) && (TargetLatitudeInput != null) && (TargetLongitudeInput != null))
            {

                // Codes are compared with ordinal, case-sensitive string equality; for example
                // "UTM" shows all three panels and gives the target longitude its projected
                // caption.
                if ((ccAct.DefinitionPage.ProjectionCodex == "MERC") ||
                    (ccAct.DefinitionPage.ProjectionCodex == "UTM") ||
                    (ccAct.DefinitionPage.ProjectionCodex == "UPS"))



                {
                    ScaleInput.Visibility = ViewStates.Visible;
                    TargetLatitudeInput.Visibility = ViewStates.Visible;
                    TargetLongitudeInput.Visibility = ViewStates.Visible;

                    TargetLongitudeInput.Caption = ccAct.Strings[Strings.TargetLongitudeProjected];
                }
                else if ((ccAct.DefinitionPage.ProjectionCodex == "LATL") ||
                    (ccAct.DefinitionPage.ProjectionCodex == "ALL"))
                {
                    // For "LATL" or "ALL", scale and target latitude stay visible while target
                    // longitude is hidden, though its caption is still switched to the geographic
                    // string.
                    ScaleInput.Visibility = ViewStates.Visible;
                    TargetLatitudeInput.Visibility = ViewStates.Visible;
                    TargetLongitudeInput.Visibility = ViewStates.Gone;

                    TargetLongitudeInput.Caption = ccAct.Strings[Strings.TargetLongitudeGeographic];
                }
                else
                {
                    // Any other code, including null, hides all three panels and leaves the target
                    // longitude caption as it was.
                    ScaleInput.Visibility = ViewStates.Gone;
                    TargetLatitudeInput.Visibility = ViewStates.Gone;
                    TargetLongitudeInput.Visibility = ViewStates.Gone;
                }



            }




        }

    }
}
