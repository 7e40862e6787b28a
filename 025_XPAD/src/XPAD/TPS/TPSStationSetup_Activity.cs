/*
 * Builds the station-setup tab pages and shows the current station on the first of them. The
 * nested pager adapter creates each page fragment lazily and keeps it in a field on the activity,
 * so the activity can reach the live fragments. When the pager restores fragments, InstantiateItem
 * writes them back into those same fields. IsVisible decides, from the activity's current setup
 * mode, which tabs apply. FragmentCurrent reads the station name, instrument height and position
 * from the station context's TpsConfig and formats them with the line store's units and precision.
 * Its bottom bar can zero the elevation after a yes/no prompt, or pass control on to page 1.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Messages;
using Utils = MIRITIA.Core.Utils;


namespace XPAD.TPS
{
	// ////////////////////////////////////////////////////////////
	public partial class TPSStationSetup : BaseTabFormActivity, ToolBar.IOnBarListener,
	ViewPager.IOnPageChangeListener
	{
	
		// ------------------------------------------------------
		public partial class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			// --------------------------------------------------
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				
				// Every listed case assigns result, so the null start is never returned.
				Android.Support.V4.App.Fragment result = null;
				switch(position)
				{
				case 0:
					// The fragment is built once and kept on the activity, so later calls for the
					// same position return that same instance.
					if(activity.CurrentFragment == null)
						activity.CurrentFragment = new FragmentCurrent(activity);
					result = activity.CurrentFragment;
					break;
				case 1:
					if(activity.SelectFragment == null)
						activity.SelectFragment = new FragmentSelect(activity);
					result = activity.SelectFragment;
					break;
				case 2:
					if(activity.PositionFragment == null)
						activity.PositionFragment = new FragmentPosition(activity);
					result = activity.PositionFragment;
					break;
				case 3:
					if(activity.BackSight1PointFragment == null)
						activity.BackSight1PointFragment = new FragmentBS1Point(activity);
					result = activity.BackSight1PointFragment;
					break;
				case 4:
					if(activity.ResultsFragment == null)
						activity.ResultsFragment = new FragmentResults(activity);
					result = activity.ResultsFragment;
					break;
				case 5:
					if(activity.FreeStationFragment == null)
						activity.FreeStationFragment = new FragmentFreeStation(activity);
					result = activity.FreeStationFragment;
					break;
				case 6:
					if(activity.RemoteElevFragment == null)
						activity.RemoteElevFragment = new FragmentRemoteElev(activity);
					result = activity.RemoteElevFragment;
					break;
				case 7:
					if(activity.RemoteElevResultsFragment == null)
						activity.RemoteElevResultsFragment = new FragmentRemoteElevRes(activity);
					result = activity.RemoteElevResultsFragment;
					break;
				case 8:
					if(activity.MultiBsFragment == null)
						activity.MultiBsFragment = new FragmentMultiBS(activity);
					result = activity.MultiBsFragment;
					break;
				default:
					// Positions outside 0 to 8 get a new blank fragment on every call, and it is
					// not stored on the activity.
					result = new Android.Support.V4.App.Fragment();
					break;
				}
				return result;
			}
			// --------------------------------------------------
			// After recreation the pager reuses the restored fragments without calling GetItem,
			// so each one is put back on the activity's field here.
			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				// FragmentPagerAdapter first looks for a fragment it already added for this
				// position and calls GetItem only if none is found.
				Java.Lang.Object item = base.InstantiateItem(container, position);
				// Only one type test can match. A blank default fragment matches none of them, so
				// it leaves every field unchanged.
				if (item is FragmentCurrent) activity.CurrentFragment = (FragmentCurrent)item;
				else if (item is FragmentSelect) activity.SelectFragment = (FragmentSelect)item;
				else if (item is FragmentPosition) activity.PositionFragment = (FragmentPosition)item;
				else if (item is FragmentBS1Point) activity.BackSight1PointFragment = (FragmentBS1Point)item;
				else if (item is FragmentResults) activity.ResultsFragment = (FragmentResults)item;
				else if (item is FragmentFreeStation) activity.FreeStationFragment = (FragmentFreeStation)item;
				else if (item is FragmentRemoteElev) activity.RemoteElevFragment = (FragmentRemoteElev)item;
				else if (item is FragmentRemoteElevRes) activity.RemoteElevResultsFragment = (FragmentRemoteElevRes)item;
				else if (item is FragmentMultiBS) activity.MultiBsFragment = (FragmentMultiBS)item;
				return item;
			}
			// --------------------------------------------------
			public override int Count
			{ get {return activity.pageTitles.Length; } }
			// --------------------------------------------------
			public string GetTitle(int position)
			{return activity.pageTitles[position % activity.pageTitles.Length].ToUpper();}
			// --------------------------------------------------
			public bool IsVisible(int position)
			{
				// Positions not listed below stay visible.
				bool v = true;
				switch(position)
				{
				case 0: v = true; break;
				case 1: v = true; break;
				// The position tab shows only in Traditional setup mode.
				case 2: v = (activity.CurrentESMode.SetupMode == TPSESMode.ESMode.Traditional);
					break;
				// The single-backsight-point page at position 3 is always hidden.
				case 3: v = false; break;
				case 4: v = true; break;
				// Positions 5 and 7 share this test, so the free-station page and its results page
				// appear and disappear together.
				case 5: v = activity.CurrentESMode.IsFreeStationMode(); break;
				// Remote elevation needs both conditions: Traditional mode and not free-station
				// mode.
				case 6: v = (!activity.CurrentESMode.IsFreeStationMode()) &&
					(activity.CurrentESMode.SetupMode == TPSESMode.ESMode.Traditional); break;
				case 7: v = activity.CurrentESMode.IsFreeStationMode(); break;
				// Position 8, the multi-backsight page, follows IsMultiBSMode.
				case 8: v = activity.CurrentESMode.IsMultiBSMode(); break;
				}
				return v;
			}
		}
	}

	// ////////////////////////////////////////////////////////////
	public class FragmentCurrent : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		private const short dataInput = 0;
		/// <summary>
		/// OnBarItemClicked compares the clicked position with this value to choose the continue
		/// action.
		/// </summary>
		private const short calContinue = 1;
		// --------------------------------------------------
		public View view = null;
		/// <summary>
		/// This stays null when the parameterless constructor is used; OnCreateView then takes the
		/// hosting activity.
		/// </summary>
		private TPSStationSetup _activity = null;
		private BottomBar _toolBar = null;
		private TextView _titleMode = null;
		private PanelTextInput _eName = null;
		private PanelDistanceInput _eiHeight = null;
		/// <summary>
		/// _eY is the first coordinate field and _eX the second. Which axis each one shows depends
		/// on CoordOrderXY, in both OnCreateView and UpdateData.
		/// </summary>
		private PanelDistanceInput _eY = null;
		private PanelDistanceInput _eX = null;
		private PanelDistanceInput _eZ = null;
		// --------------------------------------------------
		public FragmentCurrent() : base() {}
		// --------------------------------------------------
		public FragmentCurrent(TPSStationSetup activity)
		{
			_activity = activity;
		}
		// --------------------------------------------------
		public override void OnPause ()
		{
			base.OnPause();
		}
		// --------------------------------------------------
		public override View OnCreateView(LayoutInflater inflater,
		                                  ViewGroup container, Bundle savedInstanceState)
		{
			// A fragment built through the parameterless constructor has no activity yet, so the
			// hosting activity is read here before any field is used.
			if(_activity == null)
				_activity = Activity as TPSStationSetup;
			// attachToRoot is false because the pager adds the returned view to the container
			// itself.
			view = inflater.Inflate(Resource.Layout.TPS_StationSetup_Current, container, false);
			
			PanelLabelInput tv = view.FindViewById<PanelLabelInput>(Resource.Id.labelName);
			tv.Caption = _activity.Labels[45];
			
			_titleMode = view.FindViewById<TextView>(Resource.Id.labelModeTitle);
			SetTitleMode();
			
			_eName = view.FindViewById<PanelTextInput>(Resource.Id.edtxNameStation);
			// The name and height can't be edited, but they stay enabled so they are drawn as
			// active fields.
			_eName.EditComponent.ReadOnly = true;
			_eName.Enabled = true;
			_eName.Caption = _activity.Labels[8];
			_eiHeight = view.FindViewById<PanelDistanceInput>(Resource.Id.edTxInstHeight);
			_eiHeight.EditComponent.DistanceType = _activity.StationContext.LineStore.Units.Units;;
			_eiHeight.EditComponent.DecDigits = (int)_activity.StationContext.LineStore.Precision.DistanceDecimals;
			_eiHeight.EditComponent.ReadOnly = true;
			_eiHeight.Enabled = true;
			_eiHeight.Caption = _activity.Labels[7];
			// In landscape the height caption is kept on one line.
			if(Utils.IsLandscape(_activity))
				_eiHeight.CaptionSingleLine = true;
			tv = view.FindViewById<PanelLabelInput>(Resource.Id.labelICoords);
			tv.Caption = _activity.Labels[46];
			
			_eY = view.FindViewById<PanelDistanceInput>(Resource.Id.edTxCoordN);
			_eX = view.FindViewById<PanelDistanceInput>(Resource.Id.edTxCoordE);
			_eZ = view.FindViewById<PanelDistanceInput>(Resource.Id.edTxCoordH);
			_eY.EditComponent.DistanceType = _activity.StationContext.LineStore.Units.Units;
			// The two plan coordinates take their decimal digits from the coordinate precision. The
			// elevation and instrument height use the distance precision.
			_eY.EditComponent.DecDigits = (int)_activity.StationContext.LineStore.Precision.CoordDecimals;
			_eY.Enabled = true;
			
			_eX.EditComponent.DistanceType = _activity.StationContext.LineStore.Units.Units;
			_eX.EditComponent.DecDigits = (int)_activity.StationContext.LineStore.Precision.CoordDecimals;
			_eX.Enabled = true;
			
			_eZ.EditComponent.DistanceType = _activity.StationContext.LineStore.Units.Units;;
			_eZ.EditComponent.DecDigits = (int)_activity.StationContext.LineStore.Precision.DistanceDecimals;
			_eZ.Enabled = true;
			
			// Captions follow the same order as the values in UpdateData. With CoordOrderXY true,
			// the first field is labelled EastName and shows StationPos.X. With it false, the
			// first field is labelled NorthName and shows StationPos.Y.
			if(_activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
			{
				_eY.Caption = _activity.StationContext.LineStore.CoordinateOptions.EastName;
				_eX.Caption = _activity.StationContext.LineStore.CoordinateOptions.NorthName;
			}
			else
			{
				_eY.Caption = _activity.StationContext.LineStore.CoordinateOptions.NorthName;
				_eX.Caption = _activity.StationContext.LineStore.CoordinateOptions.EastName;
			}
			
			_eZ.Caption = _activity.StationContext.LineStore.CoordinateOptions.ElevName;
			
			// UpdateData writes into _eName, _eiHeight, _eY, _eX and _eZ, so it must run after all
			// of them are found and set up.
			UpdateData();
			
			// Button 0 zeroes the elevation. Its caption is the label followed by a line break and
			// the elevation name.
			_toolBar = view.FindViewById<BottomBar>(Resource.Id.imgCurrentBar);
			_toolBar.OneRow = true;
			_toolBar.AddButton((BottomBarButton)Resource.Drawable.icoCalibz, _activity.Labels[47] +
			                   StrPack.CrLf + _activity.StationContext.LineStore.CoordinateOptions.ElevName);
			_toolBar.AddSeparator(Resource.Drawable.FileSep, Color.White);
			_toolBar.AddButton((BottomBarButton)Resource.Drawable.icoForward, _activity.Labels[48]);
			
			// Without this registration OnBarItemClicked is never called for this bar.
			_toolBar.RegisterBarListener(this);
			
			return view;
		}
		// --------------------------------------------------
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Clicks from any other toolbar are ignored.
			if(sender == _toolBar)
			{
				if(position == 0)
				{
					// The prompt does not block, so the change happens later in OnHeightMsgClick,
					// and only if Yes is chosen.
					Messages.MessageInformationYesNo(_activity,
					                                 _activity.AppBar.Title, _activity.Labels[49],
					                                 new MessageProc(this.OnHeightMsgClick));
				}
				else if(position == calContinue)
				{
					// Index 1 is the position that GetItem maps to FragmentSelect.
					_activity.RestorePage(1);
				}
			}
		}
		// --------------------------------------------------
		private void OnHeightMsgClick(DialogButton button)
		{
			// Any answer other than Yes leaves both the model and the field unchanged.
			if(button == DialogButton.Yes)
			{
				// The zero goes to DocumentSetup.StationPos, and the field is set directly so it
				// shows 0 at once.
				_activity.DocumentSetup.StationPos.Z.Value = 0.0;
				_eZ.EditComponent.Value = 0.0;
			}
		}
		// --------------------------------------------------
		public void SetCurrentElevation(XDouble dZ)
		{
			// An XDouble without a value clears the field instead of showing 0.
			if(dZ.IsValue)
				_eZ.EditComponent.Value = dZ.Value;
			else
				_eZ.EditComponent.Text = StrPack.EMPTY;
		}
		// --------------------------------------------------
		public void StoreData()
		{}
		// --------------------------------------------------
		public void RestoreData()
		{
			// This needs view, which is set in OnCreateView, so it must not be called before the
			// view exists.
			PanelTextInput tv = view.FindViewById<PanelTextInput>(Resource.Id.edtxNameStation);
			tv.RequestFocus();
		}
		// --------------------------------------------------
		private void SetTitleMode()
		{
			// The first test reads the activity's SetupMode for FreeStation, while every other
			// test reads TpsConfig.SetupMode. Any mode that is not listed falls back to the same
			// label as Traditional.
			if(_activity.StationContext.TpsConfig.SetupMode == TPSESMode.ESMode.Traditional ||
			_activity.SetupMode == TPSESMode.ESMode.FreeStation)
				_titleMode.Text = _activity.Labels[50];
			else if(_activity.StationContext.TpsConfig.SetupMode == TPSESMode.ESMode.SingleBS)
				_titleMode.Text =_activity.Labels[51];
			else if(_activity.StationContext.TpsConfig.SetupMode == TPSESMode.ESMode.SingleBSPoint)
				_titleMode.Text =_activity.Labels[51]
					+ StrPack.CrLf + _activity.StationContext.TpsConfig.BSPointName + StrPack.CLOSEPAR;
			else if(_activity.StationContext.TpsConfig.SetupMode == TPSESMode.ESMode.RemoteElev)
				_titleMode.Text =_activity.Labels[52];
			else if(_activity.StationContext.TpsConfig.SetupMode == TPSESMode.ESMode.MultiBS)
				_titleMode.Text =_activity.Labels[53];
			else
				_titleMode.Text =_activity.Labels[50];
		}
		// --------------------------------------------------
		public void UpdateData()
		{
			// The title is set again here because the setup mode may have changed since the view
			// was created.
			SetTitleMode();
			
			_eName.EditComponent.Text = _activity.StationContext.TpsConfig.StationName;
			_eiHeight.EditComponent.Value = _activity.StationContext.TpsConfig.InstrumHeight;
			// This is the same axis swap as the captions in OnCreateView, so each value lands
			// under its matching label.
			if(_activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
			{
				_eY.EditComponent.Value = _activity.StationContext.TpsConfig.StationPos.X;
				_eX.EditComponent.Value = _activity.StationContext.TpsConfig.StationPos.Y;
			}
			else
			{
				_eY.EditComponent.Value = _activity.StationContext.TpsConfig.StationPos.Y;
				_eX.EditComponent.Value = _activity.StationContext.TpsConfig.StationPos.X;
			}
			// A missing elevation is shown as an empty field rather than 0.
			if(_activity.StationContext.TpsConfig.StationPos.Z.IsValue)
				_eZ.EditComponent.Value = _activity.StationContext.TpsConfig.StationPos.Z.Value;
			else
				_eZ.EditComponent.Text = StrPack.EMPTY;
		}
	}
}
