/*
 * Builds the system page of the GPSStartBase activity. On it, a switch shows or hides a point
 * picker and three coordinate inputs: first, second and elevation. Init seeds the switch state
 * from GpsStore.Enabled, sets an empty point name and creates a new XYZPoint. OnPause copies the
 * panels back into those fields. OnCreateView inflates the layout and sets units, decimals and
 * captions by coordinate order. It then hooks the switch and point events and calls RestoreInputs,
 * which pushes the stored fields back into the panels, so entries last while the view is destroyed
 * and created again. Picking or typing a point refills the coordinates from that point.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Telephony;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using Surveying;

using AndroidAppContext = Android.Content.Context;

namespace XPAD.Survey
{
	public class GPSStartBase_SystemFragment : Android.Support.V4.App.Fragment
	{

		public View view;

		internal GPSStartBase ParentActivity;   // activity creata;

		private CommandLineInvoker document;
		private PanelLabelInput labelPanel;
		internal PanelSwitchInput visibilitySwitch;
		internal PanelTopoPointInput topoPointPanel;
		internal PanelDistanceInput firstDistancePanel;
		internal PanelDistanceInput secondDistancePanel;
		internal PanelDistanceInput elevationPanel;

		/// <summary>
		/// These hold the inputs between OnPause and RestoreInputs, so the values outlive the
		/// panels.
		/// </summary>
		bool switchChecked;
		string pointName;
		MIRITIA.Core.XYZPoint position;

		public GPSStartBase_SystemFragment()
		{
		}
		public GPSStartBase_SystemFragment(GPSStartBase activity)
		{
			Init(activity);
		}

		/// <summary>
		/// ParentActivity and document are set here, by the constructor that takes the activity or,
		/// after the parameterless one, by OnCreateView; OnCreateView and RestoreInputs both read
		/// them.
		/// </summary>
		void Init(GPSStartBase activity)
		{
			ParentActivity = activity;
			document = ParentActivity.Document;

			// inizializzazione parametri in ingresso
			switchChecked = (document.GpsStore.Enabled ? 1 : 0) == ResourceIds.GetInt(260977);
			pointName = "";
			position = new MIRITIA.Core.XYZPoint();

		}

		public override void OnPause()
		{
			base.OnPause();
			// This reads the panels, so OnCreateView must have populated them first.
			pointName = topoPointPanel.EditComponent.Text;

			// Both branches copy the first panel into X and the second into Y. RestoreInputs
			// writes them back in the same order, so the panel values round-trip whichever order
			// is set.
			if (ParentActivity.Document.LineStore.CoordinateOptions.CoordOrderXY)
			{
				position.X = firstDistancePanel.EditComponent.Value;
				position.Y = secondDistancePanel.EditComponent.Value;
			}
			else
			{
				position.X = firstDistancePanel.EditComponent.Value;
				position.Y = secondDistancePanel.EditComponent.Value;
			}

			// The Z presence flag comes from a resource value, and its value always comes from the
			// elevation panel.
			position.Z.IsValue = ResourceIds.GetInt(260845) != 0;
			position.Z.Value = elevationPanel.EditComponent.Value;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (ParentActivity == null)
				Init((GPSStartBase)Activity);
			view = inflater.Inflate(ResourceIds.GetInt(260849), container, (ResourceIds.GetInt(260853) != 0));

			labelPanel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(260857));
			visibilitySwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(260861));

			topoPointPanel = view.FindViewById<PanelTopoPointInput>(ResourceIds.GetInt(260865));
			firstDistancePanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260869));
			secondDistancePanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260873));
			elevationPanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260877));

			// inizializzazione parametri comuni a tutti i vari VIEWS
			firstDistancePanel.EditComponent.DistanceType = document.LineStore.DistanceUnits2.DistanceType;
			{
				firstDistancePanel.EditComponent.DecDigits = (int)document.LineStore.Precision.CoordDecimals;
			}
			secondDistancePanel.EditComponent.DistanceType = document.LineStore.DistanceUnits2.DistanceType;
			{
				secondDistancePanel.EditComponent.DecDigits = (int)document.LineStore.Precision.CoordDecimals;
			}
			elevationPanel.EditComponent.DistanceType = document.LineStore.DistanceUnits2.DistanceType;
			{
				elevationPanel.EditComponent.DecDigits = (int)document.LineStore.Precision.HeightDecimals;
			}

			labelPanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260881)];
			visibilitySwitch.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260885)];
			topoPointPanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260889)];

			// When CoordOrderXY is false, the first panel is captioned North and the second East.
			// When it is true, the order is swapped.
			if (document.LineStore.CoordinateOptions.CoordOrderXY)
			{
				firstDistancePanel.Caption = document.LineStore.CoordinateOptions.EastName;
				secondDistancePanel.Caption = document.LineStore.CoordinateOptions.NorthName;
			}
			else
			{
				firstDistancePanel.Caption = document.LineStore.CoordinateOptions.NorthName;
				secondDistancePanel.Caption = document.LineStore.CoordinateOptions.EastName;
			}
			elevationPanel.Caption = document.LineStore.CoordinateOptions.ElevName;

			visibilitySwitch.SwitchComponent.OnChangedValue += OnSwitchChanged;
			topoPointPanel.EditComponent.AfterTextChanged += OnPointTextChanged;
			topoPointPanel.OnSelectedPoint += OnPointSelected;

			// This runs after the handlers are attached, filling the panels found above from the
			// stored fields.
			RestoreInputs();

			return view;
		}


		internal void RestoreInputs()
		{
			visibilitySwitch.SwitchComponent.Checked = switchChecked;
			topoPointPanel.EditComponent.Text = pointName;

			// Enabled states from resource entries are applied only when a point is already
			// selected. Otherwise the panels keep their current state. The values below are
			// restored in either case.
			if (topoPointPanel.PointSelected != null)
			{
				firstDistancePanel.EditComponent.Enabled = ResourceIds.GetInt(260893) != 0;
				secondDistancePanel.EditComponent.Enabled = ResourceIds.GetInt(260897) != 0;
				elevationPanel.EditComponent.Enabled = ResourceIds.GetInt(260901) != 0;
			}
			firstDistancePanel.EditComponent.Value = position.X;
			secondDistancePanel.EditComponent.Value = position.Y;
			elevationPanel.EditComponent.Value = position.Z.Value;

			// Panel visibility follows the restored switch state.
			UpdateVisibility();
		}


		/// <summary>
		/// Each switch state has its own set of five resource entries for the separator and the
		/// four panels.
		/// </summary>
		void UpdateVisibility()
		{
			if (visibilitySwitch.SwitchComponent.Checked)
			{
				visibilitySwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(260905);
				topoPointPanel.Visibility = (ViewStates)ResourceIds.GetInt(260909);
				firstDistancePanel.Visibility = (ViewStates)ResourceIds.GetInt(260913);
				secondDistancePanel.Visibility = (ViewStates)ResourceIds.GetInt(260917);
				elevationPanel.Visibility = (ViewStates)ResourceIds.GetInt(260921);
			}
			else
			{
				visibilitySwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(260925);
				topoPointPanel.Visibility = (ViewStates)ResourceIds.GetInt(260929);
				firstDistancePanel.Visibility = (ViewStates)ResourceIds.GetInt(260933);
				secondDistancePanel.Visibility = (ViewStates)ResourceIds.GetInt(260937);
				elevationPanel.Visibility = (ViewStates)ResourceIds.GetInt(260941);
			}
		}

		void OnSwitchChanged(object sender, System.EventArgs e)
		{
			UpdateVisibility();
		}
		/// <summary>
		/// Every text edit reruns the point handling with null arguments, so the coordinates follow
		/// whatever PointSelected holds after the edit.
		/// </summary>
		void OnPointTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			OnPointSelected(null, null);
		}
		void OnPointSelected(object sender, System.EventArgs e)
		{
			if (topoPointPanel.PointSelected != null)
			{
				// The order matches the captions. For XY order, X goes first and Y second.
				// Otherwise Y goes first and X second.
				if (document.LineStore.CoordinateOptions.CoordOrderXY)
				{
					firstDistancePanel.EditComponent.Value = topoPointPanel.PointSelected.PointPosition.X;
					secondDistancePanel.EditComponent.Value = topoPointPanel.PointSelected.PointPosition.Y;

				}
				else
				{
					firstDistancePanel.EditComponent.Value = topoPointPanel.PointSelected.PointPosition.Y;
					secondDistancePanel.EditComponent.Value = topoPointPanel.PointSelected.PointPosition.X;
				}
				if (topoPointPanel.PointSelected.PointPosition.Z.IsValue)
				{
					elevationPanel.EditComponent.Value = topoPointPanel.PointSelected.PointPosition.Z.Value;
				}
				else
				{
					// A point with no elevation gets a resource-defined value.
					elevationPanel.EditComponent.Value = ResourceIds.GetDouble(260945);
				}
					
				// The enabled states come from separate resource entries for the selected case and
				// the unselected case.
				firstDistancePanel.EditComponent.Enabled = ResourceIds.GetInt(260953) != 0;
				secondDistancePanel.EditComponent.Enabled = ResourceIds.GetInt(260957) != 0;
				elevationPanel.EditComponent.Enabled = ResourceIds.GetInt(260961) != 0;
			}
			else
			{
				firstDistancePanel.EditComponent.Enabled = ResourceIds.GetInt(260965) != 0;
				secondDistancePanel.EditComponent.Enabled = ResourceIds.GetInt(260969) != 0;
				elevationPanel.EditComponent.Enabled = ResourceIds.GetInt(260973) != 0;
			}
		}

	}
}
