/*
 * Shows the second page of the TPS coefficient screen: a TPS name, a topographic point picker, two
 * coordinate fields and a read-only scale factor computed from those coordinates. OnCreateView
 * must run before RestoreScaleFactor or any handler, because it inflates the layout and binds
 * every panel. The two coordinate panels are captioned east-then-north or north-then-east
 * according to CoordOrderXY. Every handler maps the panels back to east and north with that same
 * rule. Picking a point fills the coordinate panels from its position, and editing a coordinate
 * recomputes the scale factor through the project.
 */
using Resources2 = Surveying;
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Text;

namespace XPAD.CoordSystems
{
    public class TPSCoeffActivity_Page2Fragment : global::Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;

        TPSCoeffActivity activity;

        MIRITIA.Components.UI.PanelLabelInput PanelTPSName;
        internal XPAD.Survey.PanelTopoPointInput TopoPointInput;
        internal MIRITIA.Components.UI.PanelDistanceInput FirstDistanceInput;
        internal MIRITIA.Components.UI.PanelDistanceInput SecondDistanceInput;
        internal MIRITIA.Components.UI.PanelDoubleInput ScaleFactorInput;
		double currentScaleFactor;

		/// <summary>
		/// Leaves activity and currentScaleFactor unset, while OnCreateView and all handlers read
		/// activity, so pages built here need the activity supplied some other way before use.
		/// </summary>
		public TPSCoeffActivity_Page2Fragment()
        {
        }

        public TPSCoeffActivity_Page2Fragment(TPSCoeffActivity activity)
        {
            this.activity = activity;
            // Captured once from the survey configuration, this value is what RestoreScaleFactor
            // writes back; later configuration changes are not seen by this instance.
            currentScaleFactor = this.activity.Document.SurveyConfig.ScaleFactor.Value;
        }



        public override void OnPause()
        {
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.TPSCoeff_Page2Frag, container, false);

            PanelTPSName = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.lpTPSName);
            TopoPointInput = view.FindViewById<XPAD.Survey.PanelTopoPointInput>(Resource.Id.lpTopoPoint);
            FirstDistanceInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.lpEast);
            SecondDistanceInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.lpNorth);
            ScaleFactorInput = view.FindViewById<MIRITIA.Components.UI.PanelDoubleInput>(Resource.Id.lpScale);


            PanelTPSName.Caption = this.activity.LocalizedStrings[(int)TPSCoeffActivity.TPSParamIndexes.TPSName];
            TopoPointInput.Caption = this.activity.LocalizedStrings[(int)TPSCoeffActivity.TPSParamIndexes.TopoPoint];
            // With CoordOrderXY true the first panel is east and the second north; otherwise the
            // first is north. The handlers below rely on this mapping.
            if (this.activity.Document.LineStore.CoordinateOptions.CoordOrderXY)
            {
                FirstDistanceInput.Caption = this.activity.Document.LineStore.CoordinateOptions.EastName;
                SecondDistanceInput.Caption = this.activity.Document.LineStore.CoordinateOptions.NorthName;
            }
            else
            {
                FirstDistanceInput.Caption = this.activity.Document.LineStore.CoordinateOptions.NorthName;
                SecondDistanceInput.Caption = this.activity.Document.LineStore.CoordinateOptions.EastName;
            }
            ScaleFactorInput.Caption = this.activity.LocalizedStrings[(int)TPSCoeffActivity.TPSParamIndexes.ScaleFactor];
            // Twelve decimals and a disabled editor: the factor is only displayed, filled from the
            // stored value or from the coordinates.
            ScaleFactorInput.EditComponent.DecDigits = 12;
            ScaleFactorInput.EditComponent.Enabled = false;

            FirstDistanceInput.EditComponent.DistanceType = this.activity.Document.LineStore.DistanceUnits2.DistanceType;
            // Coordinate fields follow the document's distance unit and coordinate precision and
            // reject an empty entry.
            FirstDistanceInput.EditComponent.DecDigits = (int)this.activity.Document.LineStore.Precision.CoordDecimals;
            FirstDistanceInput.EditComponent.AcceptBlankField = false;
            SecondDistanceInput.EditComponent.DistanceType = this.activity.Document.LineStore.DistanceUnits2.DistanceType;
            SecondDistanceInput.EditComponent.DecDigits = (int)this.activity.Document.LineStore.Precision.CoordDecimals;
            SecondDistanceInput.EditComponent.AcceptBlankField = false;

            // Runs before any text-changed handler is attached, so the stored factor is shown
            // without a recomputation.
            RestoreScaleFactor();

            TopoPointInput.OnSelectedPoint += PanelTopoPoint_OnSelectedPoint;
            TopoPointInput.EditComponent.AfterTextChanged += PanelTopoPoint_EditCom_AfterTextChanged;

            FirstDistanceInput.EditComponent.AfterTextChanged += StartValues_TextChanged;
            SecondDistanceInput.EditComponent.AfterTextChanged += StartValues_TextChanged;

            return view;
        }

        internal void RestoreScaleFactor()
        {
            ScaleFactorInput.EditComponent.Value = currentScaleFactor; ;
        }

        /// <summary>
        /// Rebuilds east and north from the panels using the caption order. For example, with
        /// CoordOrderXY false, a first panel of 5000 and a second of 1200 give ef = 1200 and nf =
        /// 5000.
        /// </summary>
        private void StartValues_TextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            double ef, nf;
            if (this.activity.Document.LineStore.CoordinateOptions.CoordOrderXY)
            {
                ef = FirstDistanceInput.EditComponent.Value;
                nf = SecondDistanceInput.EditComponent.Value;
            }
            else
            {
                ef = SecondDistanceInput.EditComponent.Value;
                nf = FirstDistanceInput.EditComponent.Value;
            }

            double fatt;
            // When the project cannot produce a factor, the field shows a double read from the
            // shared resource table instead of keeping a stale result.
            bool res = this.activity.Document.GpsStore.Project.CalculateScaleFactor2(ef, nf, out fatt);
            if (res)
                ScaleFactorInput.EditComponent.Value = fatt;
            else
                ScaleFactorInput.EditComponent.Value = Resources2.ResourceIds.GetDouble(283217);
        }

        /// <summary>
        /// Text typed in the point field re-applies the coordinates only while a point is still
        /// selected; the null arguments are not read by the target.
        /// </summary>
        private void PanelTopoPoint_EditCom_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (TopoPointInput.PointSelected != null)
                PanelTopoPoint_OnSelectedPoint(null, null);
        }

        /// <summary>
        /// Copies X into the east-captioned panel and Y into the north-captioned one. With
        /// CoordOrderXY true, X goes to the first panel; otherwise it goes to the second. Nothing
        /// changes when no point is selected.
        /// </summary>
        void PanelTopoPoint_OnSelectedPoint(object sender, EventArgs e)
        {
            if (TopoPointInput.PointSelected != null)
            {
                if (this.activity.Document.LineStore.CoordinateOptions.CoordOrderXY)
                {
                    FirstDistanceInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.X;
                    SecondDistanceInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.Y;
                }
                else
                {
                    FirstDistanceInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.Y;
                    SecondDistanceInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.X; ;
                }
            }
        }
    }
}
