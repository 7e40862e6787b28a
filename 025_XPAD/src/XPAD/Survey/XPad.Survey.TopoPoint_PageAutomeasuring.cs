/*
 * Provides the page where the user sets the current point's auto-measuring options: whether to
 * restrict the target type (and, for the built-in reflector, the prism type), and whether to apply
 * distance and elevation tolerances. The constructor turns the point's enum values into combo
 * positions and builds the combo item lists. OnCreateView fills the panels and wires switch and
 * combo handlers that show or hide the dependent panels. OnPause copies widget state back into the
 * fields, and GetTargetType and GetPrismType map the live combo positions back to enums, so the
 * item order, the constructor mapping and the getters must stay aligned.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Util;

using MIRITIA.Components.UI;
using MIRITIA.Core;


using MIRITIA.Instruments.TPS;

using Android.Support.V4.App;

namespace XPAD.Survey
{
    public class TopoPoint_PageAutomeasuring : Android.Support.V4.App.Fragment
    {
		public View view; 

		/// <summary>
		/// Set only by the parameterized constructor; the constructor and OnCreateView read
		/// CurrentPoint and Strings from it.
		/// </summary>
		internal TopoPointActivity HostActivity;

		// --------------------------------------------------------------

		internal PanelSwitchInput TargetTypeSwitch;
		internal PanelComboInput TargetTypeCombo;
		internal PanelComboInput PrismTypeCombo;
		internal PanelSwitchInput ToleranceSwitch;
		internal PanelDistanceInput DistanceToleranceInput;
		internal PanelDistanceInput ElevationToleranceInput;

		// --------------------------------------------------------------

		bool AutoMeasuring_UseTargetType;
		/// <summary>
		/// Position in CMBTargetItems, from 0 to 3; it is set by the constructor and refreshed by
		/// OnPause, and OnCreateView uses it as the initial selection.
		/// </summary>
		int TargetType;
		/// <summary>
		/// Position in CMBPrismItems, from 0 to 5, kept the same way as TargetType.
		/// </summary>
		int PrismType;
		bool AutoMeasuring_UseTolerance;
		double DistanceTolerance;
		double ElevationTolerance;

		/// <summary>
		/// The array order fixes which combo position stands for which type, so it must match the
		/// if-chains in the constructor and in both getters.
		/// </summary>
		string[] CMBTargetItems;
		string[] CMBPrismItems;

		// --------------------------------------------------------------

		public TopoPoint_PageAutomeasuring() : base()
		{
		}

		/// <summary>
		/// For example, a point whose TargetType is TT_BUILTIN_SPY gives TargetType 2, which
		/// preselects the third entry of CMBTargetItems.
		/// </summary>
		public TopoPoint_PageAutomeasuring(TopoPointActivity activity) : base()
		{
			HostActivity = activity;

			if (HostActivity.CurrentPoint.TargetType == TPSReflectorType.TT_BUILTIN_REFLECTOR)
			{
				TargetType = 0;
			}
			else if (HostActivity.CurrentPoint.TargetType == TPSReflectorType.TT_BUILTIN_CONTROLLER)
			{
				TargetType = 1;
			}
			else if (HostActivity.CurrentPoint.TargetType == TPSReflectorType.TT_BUILTIN_SPY)
			{
				TargetType = 2;
			}
			else if (HostActivity.CurrentPoint.TargetType == TPSReflectorType.TT_GENERIC_REFLECTOR)
			{
				TargetType = 3;
			}
			else
			{
				// Any reflector type not in the list falls back to position 0, the built-in
				// reflector.
				TargetType = 0;
			}

			if (HostActivity.CurrentPoint.PrismType == TPSPrismType.PT_CIRCULAR_GMP111_0)
			{
				PrismType = 0;
			}
			else if (HostActivity.CurrentPoint.PrismType == TPSPrismType.PT_CIRCULAR_MINI_ROUND)
			{
				PrismType = 1;
			}
			else if (HostActivity.CurrentPoint.PrismType == TPSPrismType.MiniZero)
			{
				PrismType = 2;
			}
			else if (HostActivity.CurrentPoint.PrismType == TPSPrismType.RoundPrism)
			{
				PrismType = 3;
			}
			else if (HostActivity.CurrentPoint.PrismType == TPSPrismType.Custom)
			{
				PrismType = 4;
			}
			else if (HostActivity.CurrentPoint.PrismType == TPSPrismType.Tape)
			{
				PrismType = 5;
			}
			else
			{
				// Unlisted prism types fall back to position 0, matching GetPrismType's own
				// fallback to PT_CIRCULAR_GMP111_0.
				PrismType = 0;
			}

			AutoMeasuring_UseTargetType = HostActivity.CurrentPoint.AutoMeasuring_UseTargetType;
			AutoMeasuring_UseTolerance = HostActivity.CurrentPoint.AutoMeasuring_UseTolerance;

			DistanceTolerance = HostActivity.CurrentPoint.DistanceTolerance;
			ElevationTolerance = HostActivity.CurrentPoint.ElevationTolerance;

			// Same order as the mapping above: reflector, controller, spy, generic.
			CMBTargetItems = new string[4];
			CMBTargetItems[0] = TPSUtilities.GetTargetDesc(TPSReflectorType.TT_BUILTIN_REFLECTOR);
			CMBTargetItems[1] = TPSUtilities.GetTargetDesc(TPSReflectorType.TT_BUILTIN_CONTROLLER);
			CMBTargetItems[2] = TPSUtilities.GetTargetDesc(TPSReflectorType.TT_BUILTIN_SPY);
			CMBTargetItems[3] = TPSUtilities.GetTargetDesc(TPSReflectorType.TT_GENERIC_REFLECTOR);

			// Six prism captions looked up in the host's string table through ConstantTable; index
			// i must be the caption for PrismType i and for the enum that GetPrismType returns at
			// position i.
			CMBPrismItems = new string[6];
			CMBPrismItems[0] = HostActivity.Strings[Surveying.ConstantTable.GetInt(270725)];
			CMBPrismItems[1] = HostActivity.Strings[Surveying.ConstantTable.GetInt(270733)];
			CMBPrismItems[2] = HostActivity.Strings[Surveying.ConstantTable.GetInt(270741)];
			CMBPrismItems[3] = HostActivity.Strings[Surveying.ConstantTable.GetInt(270749)];
			CMBPrismItems[4] = HostActivity.Strings[Surveying.ConstantTable.GetInt(270757)];
			CMBPrismItems[5] = HostActivity.Strings[Surveying.ConstantTable.GetInt(270765)];
		}

		// ------------------------------------------------------------------

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment framework adds the returned view to the
			// container itself.
			view = inflater.Inflate(Resource.Layout.TopoPoint_Survey_PageDevice3, container, false);

			// ----------------------------------------------------

			TargetTypeSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.TopoPagedata13_panelAutomeasuring_Targettype);

			TargetTypeSwitch.SwitchComponent.Checked = AutoMeasuring_UseTargetType;

			TargetTypeSwitch.Caption = HostActivity.Strings[Surveying.ConstantTable.GetInt(270437)];
			TargetTypeSwitch.SwitchComponent.Checked = AutoMeasuring_UseTargetType;

			// This handler shows or hides the target and prism combos whenever the switch flips.
			TargetTypeSwitch.SwitchComponent.OnChangedValue += new EventHandler(OnAutomeasuringTypeChanged);

			// ------------------------------------------------------

			TargetTypeCombo = view.FindViewById<PanelComboInput>(Resource.Id.TopoPagedata13_panelTargetType);
			// The selection starts at TargetType, so a view rebuilt after OnPause shows the last
			// chosen position.
			TargetTypeCombo.ComboComponent.SetSpinner(TargetTypeCombo.Caption, CMBTargetItems, TargetType);
			TargetTypeCombo.Caption = HostActivity.Strings[Surveying.ConstantTable.GetInt(270445)];

			// Only the target combo gets a selection handler; the prism choice is read later
			// through GetPrismType or OnPause.
			TargetTypeCombo.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(OnTargetTypeChanged);

			PrismTypeCombo = view.FindViewById<PanelComboInput>(Resource.Id.TopoPagedata13_panelPrismType);
			PrismTypeCombo.ComboComponent.SetSpinner(TargetTypeCombo.Caption, CMBPrismItems, PrismType);
			PrismTypeCombo.Caption = HostActivity.Strings[Surveying.ConstantTable.GetInt(270453)];

			ToleranceSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.TopoPagedata13_panelUseTolerance);

			ToleranceSwitch.SwitchComponent.Checked = AutoMeasuring_UseTolerance;

			ToleranceSwitch.Caption = HostActivity.Strings[Surveying.ConstantTable.GetInt(270461)];
			ToleranceSwitch.SwitchComponent.Checked = AutoMeasuring_UseTolerance;

			ToleranceSwitch.SwitchComponent.OnChangedValue += new EventHandler(OnAutoMeasuringUseToleranceChanged);
			ToleranceSwitch.Separator_Visibility = ViewStates.Gone;

			DistanceToleranceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.TopoPagedata13_panelDistanceTolerance);

			DistanceToleranceInput.EditComponent.Value = DistanceTolerance;

			DistanceToleranceInput.Caption = HostActivity.Strings[Surveying.ConstantTable.GetInt(270473)];
			// The tolerances are shown in the document's distance unit. The distance field uses
			// the general decimal count and the elevation field uses the elevation-specific count.
			DistanceToleranceInput.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			DistanceToleranceInput.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

			ElevationToleranceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.TopoPagedata13_panelElevationTolerance);

			ElevationToleranceInput.EditComponent.Value = ElevationTolerance;

			ElevationToleranceInput.Caption = HostActivity.Strings[Surveying.ConstantTable.GetInt(270481)];
			ElevationToleranceInput.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			ElevationToleranceInput.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.Elevation;

			DistanceToleranceInput.EditComponent.Value = DistanceTolerance;
			ElevationToleranceInput.EditComponent.Value = ElevationTolerance;

			// Configurar visibilidad
			OnAutomeasuringTypeChanged(null, null);
			// Both handlers are called directly with null arguments. They ignore sender and e, so
			// these calls just set the starting visibility to match the switches.
			OnAutoMeasuringUseToleranceChanged(null, null);

			return view;
		}

		/// <summary>
		/// Position 0 is the built-in reflector, the only target that uses a prism. For example,
		/// choosing position 2 (spy) hides the prism combo.
		/// </summary>
		void OnTargetTypeChanged(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (e.Position == 0)
			{
				PrismTypeCombo.Visibility = ViewStates.Visible;
			}
			else
			{
				PrismTypeCombo.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// The prism combo's visibility here depends on the TargetType field, set at construction
		/// or at the last OnPause, not on the combo's current selection.
		/// </summary>
		void OnAutomeasuringTypeChanged(object sender, EventArgs e)
		{
			if (TargetTypeSwitch.SwitchComponent.Checked)
			{
				TargetTypeCombo.Visibility = ViewStates.Visible;

				if (TargetType == 0)
				{
					PrismTypeCombo.Visibility = ViewStates.Visible;
				}
				else
				{
					PrismTypeCombo.Visibility = ViewStates.Gone;
				}
			}
			else
			{
				TargetTypeCombo.Visibility = ViewStates.Gone;
				PrismTypeCombo.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Turning the switch off hides both tolerance inputs, but their values stay in the widgets
		/// and are still captured by OnPause.
		/// </summary>
		void OnAutoMeasuringUseToleranceChanged(object sender, EventArgs e)
		{
			if (ToleranceSwitch.SwitchComponent.Checked)
			{
				DistanceToleranceInput.Visibility = ViewStates.Visible;
				ElevationToleranceInput.Visibility = ViewStates.Visible;
				ToleranceSwitch.Separator_Visibility = ViewStates.Gone;
			}
			else
			{
				DistanceToleranceInput.Visibility = ViewStates.Gone;
				ElevationToleranceInput.Visibility = ViewStates.Gone;
				ToleranceSwitch.Separator_Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Copies widget state into the fields so that, if OnCreateView runs again, the new panels
		/// are filled with the user's last choices instead of the point's original values.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();

			TargetType = TargetTypeCombo.ComboComponent.SelectedItemPosition;
			PrismType = PrismTypeCombo.ComboComponent.SelectedItemPosition;
			AutoMeasuring_UseTargetType = TargetTypeSwitch.SwitchComponent.Checked;
			AutoMeasuring_UseTolerance = ToleranceSwitch.SwitchComponent.Checked;

			DistanceTolerance = DistanceToleranceInput.EditComponent.Value;
			ElevationTolerance = ElevationToleranceInput.EditComponent.Value;
		}

		/// <summary>
		/// Reads the live combo rather than the TargetType field, so it needs the view to have been
		/// created. Positions 0 to 2 follow CMBTargetItems, and any other position, including 3,
		/// returns TT_GENERIC_REFLECTOR.
		/// </summary>
		public TPSReflectorType GetTargetType()
		{
			if (TargetTypeCombo.ComboComponent.SelectedItemPosition == 0)
			{
				return TPSReflectorType.TT_BUILTIN_REFLECTOR;
			}
			else if (TargetTypeCombo.ComboComponent.SelectedItemPosition == 1)
			{
				return TPSReflectorType.TT_BUILTIN_CONTROLLER;
			}
			else if (TargetTypeCombo.ComboComponent.SelectedItemPosition == 2)
			{
				return TPSReflectorType.TT_BUILTIN_SPY;
			}
			else
			{
				return TPSReflectorType.TT_GENERIC_REFLECTOR;
			}
		}

		/// <summary>
		/// Positions 0 to 5 follow CMBPrismItems; for example, position 4 returns Custom. Any other
		/// value, such as -1 when nothing is selected, returns PT_CIRCULAR_GMP111_0, the same as
		/// position 0.
		/// </summary>
		public TPSPrismType GetPrismType()
		{
			if (PrismTypeCombo.ComboComponent.SelectedItemPosition == 0)
			{
				return TPSPrismType.PT_CIRCULAR_GMP111_0;
			}
			else if (PrismTypeCombo.ComboComponent.SelectedItemPosition == 1)
			{
				return TPSPrismType.PT_CIRCULAR_MINI_ROUND;
			}
			else if (PrismTypeCombo.ComboComponent.SelectedItemPosition == 2)
			{
				return TPSPrismType.MiniZero;
			}
			else if (PrismTypeCombo.ComboComponent.SelectedItemPosition == 3)
			{
				return TPSPrismType.RoundPrism;
			}
			else if (PrismTypeCombo.ComboComponent.SelectedItemPosition == 4)
			{
				return TPSPrismType.Custom;
			}
			else if (PrismTypeCombo.ComboComponent.SelectedItemPosition == 5)
			{
				return TPSPrismType.Tape;
			}
			else
			{
				return TPSPrismType.PT_CIRCULAR_GMP111_0;
			}
		}
	}
}
