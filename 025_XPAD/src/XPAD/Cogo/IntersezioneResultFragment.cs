/*
 * Shows the coordinates of a computed intersection point in a fragment hosted by a
 * COGO_Intersezione activity. OnCreateView inflates the layout and binds a label panel and three
 * distance inputs. It sets their units, decimal places, enabled state and captions from the
 * document's Formatting options, then calls RefreshResults. RefreshResults reads the host's
 * selected points source and its computed points, and writes one point's values into the inputs.
 * It uses the bound fields, so it only works after OnCreateView has run.
 */
using MIRITIA.Core;
using MIRITIA.Components.UI;

using Android.OS;
using Android.Views;
using Android.Widget;

using Surveying;

namespace XPAD.Cogo {
    public class IntersezioneResultFragment : Android.Support.V4.App.Fragment {
        
        public View view;

		/// <summary>
		/// Host activity, which supplies the Labels captions, the input fragment and the computed
		/// points and flags read by RefreshResults.
		/// </summary>
		COGO_Intersezione ColumnLabels;

		PanelLabelInput pointIdPanel;
		
		internal PanelDistanceInput FirstCoordInput;
		
		internal PanelDistanceInput SecondCoordInput;
		
		internal PanelDistanceInput ElevationInput;

		/// <summary>
		/// Supplies the Formatting options for units, precision, captions and coordinate order.
		/// </summary>
		CommandLineInvoker AppState;
	
		public IntersezioneResultFragment() {}

		/// <summary>
		/// The parameterless constructor leaves ColumnLabels and AppState null; OnCreateView then
		/// takes them from the host activity.
		/// </summary>
		public IntersezioneResultFragment(COGO_Intersezione activity) {
			ColumnLabels = activity;
			AppState = MainActivity.AppActivity.Document;
		}

		public override void OnDestroy() {
			base.OnDestroy();
		}

		public override void OnResume() {
			base.OnResume();
		}

		public override void OnPause() {
			base.OnPause();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			// A fragment recreated through the parameterless constructor gets its host here; the
			// "as" cast gives null when the host is of another type.
			if (ColumnLabels == null) ColumnLabels = Activity as COGO_Intersezione;
			if (AppState == null) AppState = MainActivity.AppActivity.Document;
			// The attachToRoot argument is true only when the resource value is nonzero.
			view = inflater.Inflate(ResourceIds.GetInt(239540), container, ResourceIds.GetInt(239544) != 0);

			pointIdPanel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(239548));

			FirstCoordInput = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(239552));

			SecondCoordInput = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(239556));

			ElevationInput = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(239560));

			((PanelInput)pointIdPanel).Caption = ColumnLabels.Labels[ResourceIds.GetInt(239564)];

			// All three inputs use the EastUnit distance type. The plane coordinates use
			// DecimalPres decimal places and the elevation uses ElevationPres.
			FirstCoordInput.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.EastUnit;
			((DoubleEdit)FirstCoordInput.EditComponent).DecDigits = (int)AppState.Formatting.Precision.DecimalPres;
			SecondCoordInput.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.EastUnit;
			((DoubleEdit)SecondCoordInput.EditComponent).DecDigits = (int)AppState.Formatting.Precision.DecimalPres;
			ElevationInput.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.EastUnit;
			((DoubleEdit)ElevationInput.EditComponent).DecDigits = (int)AppState.Formatting.Precision.ElevationPres;
			// Blank acceptance and the enabled flags come from resource values; any nonzero value
			// means true.
			ElevationInput.EditComponent.AcceptBlankField = ResourceIds.GetInt(239568) != 0;
			FirstCoordInput.EditComponent.Enabled = ResourceIds.GetInt(239572) != 0;
			SecondCoordInput.EditComponent.Enabled = ResourceIds.GetInt(239576) != 0;
			ElevationInput.EditComponent.Enabled = ResourceIds.GetInt(239580) != 0;
			// RefreshResults checks the same CoordOrderXY flag, so each caption stays over the
			// matching value. With CoordOrderXY true, the first input is captioned EastName and
			// later receives point.X.
			if (AppState.Formatting.CoordinateOptions.CoordOrderXY) {
				((PanelInput)FirstCoordInput).Caption = AppState.Formatting.CoordinateOptions.EastName;
				((PanelInput)SecondCoordInput).Caption = AppState.Formatting.CoordinateOptions.NorthName;
			}
			else {
				((PanelInput)FirstCoordInput).Caption = AppState.Formatting.CoordinateOptions.NorthName;
				((PanelInput)SecondCoordInput).Caption = AppState.Formatting.CoordinateOptions.EastName;
			}
			((PanelInput)ElevationInput).Caption = AppState.Formatting.CoordinateOptions.ElevName;

			// Fills the inputs as soon as the view exists; this needs every field bound above.
			RefreshResults();

			return view;
		}

		internal void RefreshResults(){
			// The combo position picks the branch. Position 0 always takes the first branch, and a
			// position that matches neither branch leaves the inputs unchanged.
			int selectedFunct = ColumnLabels.InputFragment.PointsSource.ComboComponent.SelectedItemPosition;
			if (selectedFunct == 0 || selectedFunct == ResourceIds.GetInt(239584)) {
				// This also changes a caption on the host's own pointIdInput, but only when both
				// flags are set.
				if (ColumnLabels.compute_only_planimetry && ColumnLabels.update_from_target) {
					((PanelInput)ColumnLabels.pointIdInput).Caption = ColumnLabels.Labels[ResourceIds.GetInt(239588)];
				}
				//info point
				XYZPoint point = ColumnLabels.intersectionPoint;
				// When first_is_target is false, both the caption and the source point switch, and
				// intersectionPoint2 is shown instead.
				if (ColumnLabels.first_is_target) { //aggiorno se e solo se il punto e' il nuovo target
					((PanelInput)pointIdPanel).Caption = ColumnLabels.Labels[ResourceIds.GetInt(239592)];
				}
				else {
					((PanelInput)pointIdPanel).Caption = ColumnLabels.Labels[ResourceIds.GetInt(239596)];
					point = ColumnLabels.intersectionPoint2;								//se non e' il punto target, allora prendo il target al contrario
				}
				if (AppState.Formatting.CoordinateOptions.CoordOrderXY) {
					((DoubleEdit)FirstCoordInput.EditComponent).Value = point.X;
					((DoubleEdit)SecondCoordInput.EditComponent).Value = point.Y;
				}
				else {
					((DoubleEdit)FirstCoordInput.EditComponent).Value = point.Y;		//xy o yx
					((DoubleEdit)SecondCoordInput.EditComponent).Value = point.X;
				}
				// Z may have no value; the text is then emptied so that no stale elevation stays
				// shown, which the blank-field setting above allows.
				if (point.Z.IsValue) {
					((DoubleEdit)ElevationInput.EditComponent).Value = point.Z.Value;			//se z valida la metto
				}
				else {
					((TextView)ElevationInput.EditComponent).Text = string.Empty;				//altrimenti la svuoto
				}
			}
			else if (selectedFunct == ResourceIds.GetInt(239600) || selectedFunct == ResourceIds.GetInt(239604)) {
				((PanelInput)pointIdPanel).Caption = ColumnLabels.Labels[ResourceIds.GetInt(239608)];		//setto stringa punto finale
				XYZPoint pnEnd = ColumnLabels.intersectionPoint;	//punto finale
				if (AppState.Formatting.CoordinateOptions.CoordOrderXY) {
					((DoubleEdit)FirstCoordInput.EditComponent).Value = pnEnd.X;
					((DoubleEdit)SecondCoordInput.EditComponent).Value = pnEnd.Y;
				}
				else {
					((DoubleEdit)FirstCoordInput.EditComponent).Value = pnEnd.Y;		//xy or yx
					((DoubleEdit)SecondCoordInput.EditComponent).Value = pnEnd.X;
				}
				if (pnEnd.Z.IsValue) {
					((DoubleEdit)ElevationInput.EditComponent).Value = pnEnd.Z.Value;			//se z valida la metto
				}
				else {
					((TextView)ElevationInput.EditComponent).Text = string.Empty;				//altrimenti la svuoto
				}
			}		
		}

    }
}
