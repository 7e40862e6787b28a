/*
 * Fragment with the inputs for one volume calculation: a caption panel, a start point, a height
 * field and three further point panels. OnCreateView inflates the layout, formats the height field
 * from the document options and copies the start point's Z into the height field whenever a start
 * point is chosen. OnPause saves the height and the four selected points into fields, and
 * ApplyCalculationMode shows the panels a mode needs and writes those saved values back. Both
 * methods use the panel fields, so they need OnCreateView to have run first.
 */
using System;
using Android.OS;
using Android.Views;
using MIRITIA.Components.UI;
using XPAD.Survey;
using XPAD.Surfaces;

namespace XPAD.Surfaces
{
	public class dlgNewVolume_RifFragment : Android.Support.V4.App.Fragment
	{
		public View view;
		/// <summary>
		/// Set by the second constructor, or taken from the host Activity in OnCreateView; it
		/// supplies the document options and the localStrings captions.
		/// </summary>
		dlgNewVolume activity;
		PanelLabelInput panelLabel;
		internal PanelTopoPointInput startPointInput;
		internal PanelDistanceInput distanceInput;
		internal PanelTopoPointInput midPointInput;
		internal PanelTopoPointInput endPointInput;
		internal PanelTopoPointInput farPointInput;
		/// <summary>
		/// The height and the four points below are saved in OnPause and restored by
		/// ApplyCalculationMode; they start as 0 and null.
		/// </summary>
		double topoPointZ;
		TTopoPoint topoPoint;
		TTopoPoint topoTop;
		TTopoPoint topoBottom;
		TTopoPoint topoPerimeter;

		/// <summary>
		/// Leaves activity null, so OnCreateView falls back to casting the host Activity to
		/// dlgNewVolume.
		/// </summary>
		public dlgNewVolume_RifFragment ()
		{
		}

		public dlgNewVolume_RifFragment (dlgNewVolume activity)
		{
			this.activity = activity;
			this.topoPointZ = 0;
            topoPoint = null;
			topoTop = null;
			topoBottom = null;
			topoPerimeter = null;
		}

		public override void OnPause ()
		{
			base.OnPause ();			
			// Each value is read from its panel even when that panel is hidden, so switching modes
			// keeps what was entered for the other modes.
			topoPointZ = distanceInput.EditComponent.Value;
			topoPoint = startPointInput.PointSelected;
			topoTop = midPointInput.PointSelected;
			topoBottom = endPointInput.PointSelected;
			topoPerimeter = farPointInput.PointSelected;						
		}
        		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (activity == null)
				activity = (dlgNewVolume) Activity;
			view = inflater.Inflate (Resource.Layout.dlgnewvolume_rif, container, false);

			panelLabel = (PanelLabelInput) view.FindViewById (Resource.Id.panel_label);			
			startPointInput = (PanelTopoPointInput) view.FindViewById (Resource.Id.panel_point);
			distanceInput = (PanelDistanceInput) view.FindViewById (Resource.Id.panel_pointZ);
			midPointInput = (PanelTopoPointInput) view.FindViewById (Resource.Id.panel_plateauTop);
			endPointInput = (PanelTopoPointInput) view.FindViewById (Resource.Id.panel_plateauBottom);
			farPointInput = (PanelTopoPointInput) view.FindViewById (Resource.Id.panel_perimetralPoint);
			
			// The height field takes the document's default distance type, and its decimal digits
			// from the rounding setting, cast to int.
			distanceInput.EditComponent.DistanceType = activity.document.Options.DistanceDefaultLabel.DistanceType;
			distanceInput.EditComponent.DecDigits = (int) activity.document.Options.RoundingDefaultLabel.RoundDistanceLabels;
			distanceInput.EditComponent.Value = 0;
			// Only the start panel is wired, because only the start point drives the height field.
			startPointInput.OnSelectedPoint += TopoPoint_OnSelectedPoint;

			// Captions come from localStrings indexes 10 to 15, one per panel.
			panelLabel.Caption = activity.localStrings [10];
			startPointInput.Caption = activity.localStrings [11];
			distanceInput.Caption = activity.localStrings [12];
			midPointInput.Caption = activity.localStrings [13];
			endPointInput.Caption = activity.localStrings [14];
			farPointInput.Caption = activity.localStrings [15];
						
			return view;
		}

		/// <summary>
		/// Copies the chosen point's Z into the height field; for example, a point with Z = 12.5
		/// puts 12.5 in the field. With no point, or a point without a Z value, the value is 0 and
		/// the text is blanked, so the field looks empty rather than showing 0.
		/// </summary>
		void TopoPoint_OnSelectedPoint (object sender, EventArgs e)
		{			
			if (startPointInput.PointSelected != null) {
				if (startPointInput.PointSelected.PointPosition.Z.IsValue) {
					distanceInput.EditComponent.Value = startPointInput.PointSelected.PointPosition.Z.Value;
				} else {
					distanceInput.EditComponent.Value = 0;
					distanceInput.EditComponent.Text = "";
				}
				
			} else {
				distanceInput.EditComponent.Value = 0;
				distanceInput.EditComponent.Text = "";
			}			
		}

		/// <summary>
		/// Sets the caption and the panel visibility for the given mode;
		/// TVolumeCalculationMode.Other falls to default and leaves every panel as it was.
		/// </summary>
		internal void ApplyCalculationMode(TVolumeCalculationMode volumeRadioBtnSelected)
		{
			
			switch (volumeRadioBtnSelected) {

			case TVolumeCalculationMode.Level:

				panelLabel.Caption = activity.localStrings [10];
				// Level shows only the distance field, and the saved height is written back into it.
				startPointInput.Visibility = ViewStates.Gone;
				distanceInput.Visibility = ViewStates.Visible;
				midPointInput.Visibility = ViewStates.Gone;
				endPointInput.Visibility = ViewStates.Gone;
				farPointInput.Visibility = ViewStates.Gone;
				distanceInput.Separator_Visibility = ViewStates.Gone;
				distanceInput.EditComponent.Enabled = true;
				distanceInput.EditComponent.Value = topoPointZ;				
				break;

			case TVolumeCalculationMode.LevelScan:

				// LevelScan shows the start point and the height together, so a picked point can
				// fill in the height.
				panelLabel.Caption = activity.localStrings [16];
				startPointInput.Visibility = ViewStates.Visible;
				distanceInput.Visibility = ViewStates.Visible;
				midPointInput.Visibility = ViewStates.Gone;
				endPointInput.Visibility = ViewStates.Gone;
				farPointInput.Visibility = ViewStates.Gone;
				distanceInput.Separator_Visibility = ViewStates.Gone;
				distanceInput.EditComponent.Enabled = true;
				// The point is restored first; setting it may not raise OnSelectedPoint, so
				// the saved height is restored after it.
				startPointInput.PointSelected = topoPoint;
				distanceInput.EditComponent.Value = topoPointZ;
				break;

			case TVolumeCalculationMode.Riffled:

				// Riffled uses none of the input panels.
				panelLabel.Caption = activity.localStrings [17];
				startPointInput.Visibility = ViewStates.Gone;
				distanceInput.Visibility = ViewStates.Gone;
				midPointInput.Visibility = ViewStates.Gone;
				endPointInput.Visibility = ViewStates.Gone;
				farPointInput.Visibility = ViewStates.Gone;
				break;

			case TVolumeCalculationMode.Perimeter:

				// Perimeter hides the start and height panels and restores the three saved points
				// into their panels.
				panelLabel.Caption = activity.localStrings [18];
				startPointInput.Visibility = ViewStates.Gone;
				distanceInput.Visibility = ViewStates.Gone;
				midPointInput.Visibility = ViewStates.Visible;
				endPointInput.Visibility = ViewStates.Visible;
				farPointInput.Visibility = ViewStates.Visible;
				midPointInput.PointSelected = topoTop;
				endPointInput.PointSelected = topoBottom;
				farPointInput.PointSelected = topoPerimeter;
				break;

			default:
				break;
			}
		}
	}
}
