/*
 * Shows and edits the document's coordinate settings: the east, north and elevation names, the
 * axis order and the orientation. OnCreateView inflates the layout, fills captions from
 * parent.Strings and loads the current values from
 * MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames. CheckData then checks the
 * three names, and SaveData writes every field back, saves the settings with the document session
 * and passes the orientation to the document refresher. Both methods read the inputs assigned in
 * OnCreateView, so it must have run before they are called.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using System;
using MIRITIA.Components.UI;
using Android.Views;
using MIRITIA;
using Android.Widget;
using Android.Content.Res;

namespace XPAD.Settings
{
	public class SettingsPageCoordsFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Holds the inflated layout. It is assigned in OnCreateView and is also its return value.
		/// </summary>
		public View view;
		/// <summary>
		/// Supplies the caption and warning strings, the app bar title and the context for the
		/// warning dialogs.
		/// </summary>
		SettingsActivity parent;
		PanelTextInput txtEast, txtNorth, txtElev;
		PanelComboInput cmbOrderXY, cmbOrientation;

		public SettingsPageCoordsFragment() { }

		/// <summary>
		/// Only this constructor sets parent, and OnCreateView reads parent.Strings and the dialogs
		/// use parent, so OnCreateView takes it from the host activity when it is still null.
		/// </summary>
		public SettingsPageCoordsFragment(SettingsActivity ma)
		{
			this.parent = ma;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Use this to return your custom view for this Fragment
			view = inflater.Inflate(Resource.Layout.panel_settings_coords, container, false);
			// With the parameterless constructor, parent is still null here, so the host activity
			// is used. If the host is not a SettingsActivity, the cast yields null and the first
			// use of parent.Strings throws.
			if (parent == null)
				parent = Activity as SettingsActivity;

			// Titolo
			PanelLabelInput lblTitle = (PanelLabelInput) view.FindViewById(Resource.Id.settings_options_caption);
			lblTitle.Caption = parent.Strings[0];
			
			// Label Est
			txtEast = (PanelTextInput) view.FindViewById(Resource.Id.settings_coords_input_east);
			txtEast.Caption = parent.Strings[1];
			((TextView) txtEast.EditComponent).Text = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.EastName;

			// Label Nord
			txtNorth = (PanelTextInput) view.FindViewById(Resource.Id.settings_coords_input_north);
			txtNorth.Caption = parent.Strings[2];
			((TextView) txtNorth.EditComponent).Text = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.NorthName;

			// Label Quota
			txtElev = (PanelTextInput) view.FindViewById(Resource.Id.settings_coords_input_elev);
			txtElev.Caption = parent.Strings[3];
			((TextView) txtElev.EditComponent).Text = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.ElevName;

			// Coordinate order (EN, NE)
			string[] enNe = new string[2] { parent.Strings[4], parent.Strings[5] };
			cmbOrderXY = (PanelComboInput) view.FindViewById(Resource.Id.settings_coords_input_order);
			cmbOrderXY.Caption = parent.Strings[6];
			cmbOrderXY.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
			int coordOrderXY_Selection;
			// True selects index 1, the Strings[5] item, and false selects index 0. SaveData maps
			// the position back the same way, so a stored value survives an unchanged save.
			if(MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordOrderXY)
				coordOrderXY_Selection = 1;
			else
				coordOrderXY_Selection = 0;
			cmbOrderXY.ComboComponent.SetSpinner(cmbOrderXY.Caption, enNe, coordOrderXY_Selection);

			// Coordinate type (geographic, group)
			string[] geoGrp = new string[2] { parent.Strings[7], parent.Strings[8] };
			cmbOrientation = (PanelComboInput) view.FindViewById(Resource.Id.settings_coords_input_type);
			cmbOrientation.Caption = parent.Strings[9];
			cmbOrientation.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
			int coordOrientation_Selection;
			// The stored orientation North selects the second item,
			// and any other value selects the first.
			if(MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation == MIRITIA.Core.CoordinatesOrientation.North)
				coordOrientation_Selection = 1;
			else
				coordOrientation_Selection = 0;
			cmbOrientation.ComboComponent.SetSpinner(cmbOrientation.Caption, geoGrp, coordOrientation_Selection);

			return view;
		}

		public bool CheckData()
		{
			// Trimming makes a name of only spaces count as empty. Checks run east, north,
			// elevation and stop at the first empty field, so a single call shows at most one
			// warning. For example, with east "E" and north "  ", only the Strings[11] warning
			// appears and north gets focus.
			if(((TextView) txtEast.EditComponent).Text.Trim().Length == 0)
			{
				Messages.MessageWarningOK(parent, parent.AppBar.Title, parent.Strings[10]);
				txtEast.EditComponent.RequestFocus();
				return false;
			}
			else if(((TextView) txtNorth.EditComponent).Text.Trim().Length == 0)
			{
				Messages.MessageWarningOK(parent, parent.AppBar.Title, parent.Strings[11]);
				txtNorth.EditComponent.RequestFocus();
				return false;
			}
			else if(((TextView) txtElev.EditComponent).Text.Trim().Length == 0)
			{
				Messages.MessageWarningOK(parent, parent.AppBar.Title, parent.Strings[12]);
				txtElev.EditComponent.RequestFocus();
				return false;
			}
			return true;
		}

		public void SaveData()
		{
			// The text is stored untrimmed, so " E " is saved with its spaces even though
			// CheckData trimmed it for the test.
			MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.EastName = ((TextView) txtEast.EditComponent).Text;
			MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.NorthName = ((TextView) txtNorth.EditComponent).Text;
			MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.ElevName = ((TextView) txtElev.EditComponent).Text;
			MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordOrderXY = cmbOrderXY.ComboComponent.SelectedItemPosition == 1;
			// Position 0 always writes South, while OnCreateView showed position 0 for any stored
			// orientation other than North. Any such value therefore becomes South after a save.
			if(cmbOrientation.ComboComponent.SelectedItemPosition == 0)
				MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation = MIRITIA.Core.CoordinatesOrientation.South;
			else
				MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation = MIRITIA.Core.CoordinatesOrientation.North;
			// Saving comes after all five fields are assigned, so the persisted settings include
			// every edit. The refresher then receives the orientation that was just stored.
			MainActivity.AppActivity.Document.DocumentSettings.Save(MainActivity.AppActivity.Document.Session);
			MainActivity.AppActivity.Document.DocumentRefresher.SetOrientation(MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation);
		}
	}
}
