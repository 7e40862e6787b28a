/*
 * Lets the user choose a station along the axis held by the owning dlgAxisStakeout activity, set a
 * step interval and choose a cross-section surface. OnCreateView binds the station, interval and
 * surface panels to handlers. Editing the station text converts it through the axis into an origin
 * point, angle and elevation stored on the activity, then extracts a cross section and refills the
 * surface combo. Picking a surface in that combo sets the activity's current surface and redraws.
 * Stepping adds the interval to the station value or subtracts it. Activity must be set before
 * OnCreateView runs, either by the second constructor or by a host of type dlgAxisStakeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using XPAD.Stakeout;
using XPAD.Survey;
using Android.Views;
using Surveying;

namespace XPAD.Roads
{
	public class StationFragment : Fragment
	{
		/// <summary>
		/// Menu ids handled by the switch in OnDialogAction.
		/// </summary>
		private const int ACTION_SURVEY_POSITION = 0;
		private const int ACTION_STATIONS_LIST = 1;
		public View view;
		/// <summary>
		/// Hides Fragment.Activity with the typed host, so its fields such as m_Axis and
		/// CrossSection can be reached without casting.
		/// </summary>
		internal new dlgAxisStakeout Activity;
		internal bool IsPlanMode;
		internal bool IsProfileMode;
		public PanelComboInput m_cbSurface;
		public PanelUpDownStationInput m_edtStation;
		public PanelDistanceButtonInput m_edtInterval;
		Bundle m_saveInstanceState;
		PanelLabelInput m_txtSlope;
		ArrayList m_arrSurfaces;
		
		/// <summary>
		/// Activity stays null here and is resolved in OnCreateView. Both mode flags come from
		/// resource integers, where nonzero means true.
		/// </summary>
		public StationFragment()
		{
			IsPlanMode = ResourceIds.GetInt(24896) != 0;
			IsProfileMode = ResourceIds.GetInt(24900) != 0;
		}
		
		/// <summary>
		/// Reads its mode flags from different resource integers than the parameterless
		/// constructor, and starts m_saveInstanceState as an empty bundle.
		/// </summary>
		public StationFragment(dlgAxisStakeout activity)
		{
			IsPlanMode = ResourceIds.GetInt(24904) != 0;
			IsProfileMode = ResourceIds.GetInt(24908) != 0;
			Activity = activity;
			m_saveInstanceState = new Bundle();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Falls back to the hosting activity when no activity was passed in. Every later line
			// dereferences Activity, so a host of another type fails here.
			if (Activity == null)
				Activity = base.Activity as dlgAxisStakeout;
			view = inflater.Inflate(Resource.Layout.dlgAxisStakeout, container, false);
			m_cbSurface =  view.FindViewById<PanelComboInput>(Resource.Id.dlgAxisStakeout_CbSurface);
			m_edtStation = view.FindViewById<PanelUpDownStationInput>(Resource.Id.dlgAxisStakeout_EdtStation);
			m_edtInterval = view.FindViewById<PanelDistanceButtonInput>(Resource.Id.dlgAxisStakeout_EdtIntervalBut);
			m_txtSlope = view.FindViewById<PanelLabelInput>(Resource.Id.dlgAxisStakeout_TxtDeclive);
			m_txtSlope.Caption = Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_DECLIVE];
			m_cbSurface.Caption = Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_SURFACE];
			// The activity's cross section may still be null, in which case FillSurfaces clears
			// the combo text and the combo stays disabled.
			m_arrSurfaces = new ArrayList();
			FillSurfaces();
			m_cbSurface.Enabled = (m_arrSurfaces.Count > 0);
			m_cbSurface.ComboComponent.ItemSelected += OnSelectedSurfaceChange;
			m_edtStation.Caption = Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_STATION];
			m_edtStation.EditComponent.StationType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit;
			m_edtStation.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			m_edtStation.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
			m_edtStation.EditComponent.AfterTextChanged += OnStationTextChanged;
			m_edtStation.EditComponent.AllowActionButton = true;
			m_edtStation.EditComponent.OnActionButtonClick += OnAvanzaIndietra;
			// The station range is the axis extent. For example, StartStation 100 and Length 250
			// give a range of 100 to 350, and the edit starts at 100.
			m_edtStation.EditComponent.Value = Activity.m_Axis.StartStation;
			m_edtStation.EditComponent.MinValue = Activity.m_Axis.StartStation;
			m_edtStation.EditComponent.CheckMinValue = true;
			m_edtStation.EditComponent.MaxValue = Activity.m_Axis.StartStation + Activity.m_Axis.Length;
			m_edtStation.EditComponent.CheckMaxValue = true;
			m_edtInterval.Caption = Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_INTERVAL];
			m_edtInterval.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			m_edtInterval.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
			m_edtInterval.EditComponent.Gravity = GravityFlags.Center;
			m_edtInterval.EditComponent.OnEditButtonClick += OnIntervalEditClick;
			m_edtInterval.EditComponent.AfterTextChanged += OnIntervalTextChanged;
			// A zero interval would make stepping do nothing, so it defaults to 0.1.
			if (m_edtInterval.EditComponent.Value == 0.0)
			{
				m_edtInterval.EditComponent.Value = 0.1;
			}
			// The step of the up/down control follows the interval, and OnIntervalTextChanged
			// keeps it in step afterwards.
			m_edtStation.EditComponent.StepIncrease = m_edtInterval.EditComponent.Value;
			return view;
		}

		/// <summary>
		/// Offers stepping to the previous or next station; the ids 0 and 1 given here are what
		/// OnStationStepAction receives.
		/// </summary>
		void OnAvanzaIndietra(object sender, EventArgs e)
		{
			List<QuickAction> actions = new List<QuickAction> ();
			actions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.ic_action_previous), Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_GO_UP_STATION], 0));
			actions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.ic_action_next), Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_GO_DOWN_STATION], 1));
			Dialogs.DialogMenuList (Activity, Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_SELECT_ACTION], actions, 
				ResourceIds.GetInt(24788) != 0, 
				ResourceIds.GetInt(24792) != 0, 
				Resources.GetDimensionPixelSize (Resource.Dimension.XDLGMENULIST_HEIGHT), new Dialogs.DialogMenuListItemClick (OnStationStepAction));
		}

		/// <summary>
		/// Ids 0 and 1 come from the QuickActions built in OnAvanzaIndietra. Any other id is
		/// ignored.
		/// </summary>
		private void OnStationStepAction(int nId)
		{
			if (nId == 0)
				DecreaseStation();
			else if (nId == 1)
				IncreaseStation();
		}
		
		
		public override void OnPause()
		{
			
			base.OnPause ();
		}
		
		void OnSelectedSurfaceChange(object sender, EventArgs e)
		{
			// Acts only when a cross section exists. An out-of-range position, such as -1 with
			// nothing selected, sets the surface to null instead of indexing. The drawing is
			// regenerated in either case.
			if (Activity.CrossSection != null)
			{
				if (m_cbSurface.ComboComponent.SelectedItemPosition >= 0 && m_cbSurface.ComboComponent.SelectedItemPosition < Activity.CrossSection.Surfaces.Count)
				{
					Activity.CrossSectionSurface = Activity.CrossSection.Surfaces[m_cbSurface.ComboComponent.SelectedItemPosition];
				}else{
					Activity.CrossSectionSurface = null;
				}
				Activity.Drawing.Regen();
			}
		}
		
		internal void IncreaseStation()
		{
			// Adds the interval as entered, including its sign. For example, station 120 with
			// interval 20 gives 140.
			m_edtStation.EditComponent.Value += m_edtInterval.EditComponent.Value;
		}
		
		internal void DecreaseStation()
		{
			m_edtStation.EditComponent.Value -= m_edtInterval.EditComponent.Value;
		}
		
				
		void OnStationTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			TVALElement pCurElt;
			double xDecl;
			// Converts the station at zero offset into a position. On success it writes
			// OriginPoint and AxisAngle straight into the activity's fields.
			if (Activity.m_Axis.StationOffset2Position(m_edtStation.EditComponent.Value, 0.0, out Activity.OriginPoint, out Activity.AxisAngle, out xDecl))
			{
				Activity.PerpendicularLength.IsValue = true;
				Activity.PerpendicularLength.Value = m_edtStation.EditComponent.Value;
				// The handler is detached while the text is reformatted, so that writing Text does
				// not call this method again recursively.
				m_edtStation.EditComponent.AfterTextChanged -= OnStationTextChanged;
				m_edtStation.EditComponent.Text = Maths.StationToString(m_edtStation.EditComponent.Value, m_edtStation.EditComponent.DistanceType, m_edtStation.EditComponent.StationType, m_edtStation.EditComponent.DecDigits, true);
				m_edtStation.EditComponent.AfterTextChanged += OnStationTextChanged;
				// Converts to topographic radians and adds a quarter turn (0.5π), giving the
				// direction perpendicular to the axis. For example, an angle of 0 becomes π/2.
				Activity.AxisAngle = Maths.RadToTopoRad(Activity.AxisAngle) + 0.5 * Maths.PI;
				// IsValue records whether an elevation was found at this station, and the whole
				// value is passed to ExtractXSection as the fallback.
				Activity.FallbackElevation.IsValue = Activity.m_Axis.Station2Elevation(m_edtStation.EditComponent.Value, out Activity.FallbackElevation.Value, out pCurElt);
				Activity.CrossSection = Activity.m_Axis.ExtractXSection(m_edtStation.EditComponent.Value, Activity.FallbackElevation);
				// The surface list is rebuilt because the cross section has just been replaced.
				FillSurfaces();
				Activity.ZoomToView();
			}
			else
			{
				// When the conversion fails, the length is marked as having no value and the cross
				// section is dropped before redrawing.
				Activity.PerpendicularLength.IsValue = false;
				Activity.PerpendicularLength.Value = Double.MinValue;	// Indica TVALDouble non valorizzato.
				Activity.CrossSection = null;
				Activity.Drawing.Regen();
			}
		}
		
		void FillSurfaces()
		{
			// Names are added in the same order as CrossSection.Surfaces, so a combo position maps
			// directly to a surface index in OnSelectedSurfaceChange.
			m_arrSurfaces.Clear();
			if (Activity.CrossSection != null)
			{
				for(int iSrf = 0; iSrf < Activity.CrossSection.Surfaces.Count; iSrf++)
					m_arrSurfaces.Add(Activity.CrossSection.Surfaces[iSrf].Name);
			}
			if (m_arrSurfaces.Count > 0)
				m_cbSurface.ComboComponent.SetSpinner(Activity.LocalizedStrings[DocumentPopulate.ID_TEXT_SURFACE], m_arrSurfaces, ResourceIds.GetInt(24856));
			else
				m_cbSurface.ComboComponent.Text = "";
			m_cbSurface.Enabled = (m_arrSurfaces.Count > 0);

		}

		internal void OnIntervalEditClick(object sender, EventArgs e)
		{
			// The result of dlgStakeoutInterval returns to the activity under IntervalRequest, not
			// to this fragment.
			Intent intent = new Intent(Activity, typeof(XPAD.Stakeout.dlgStakeoutInterval));
			Activity.StartActivityForResult (intent, (int)Activity.IntervalRequest);
		}
		
		void OnIntervalTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			 // Takes the absolute value, so a negative interval still gives a positive step.
			 m_edtStation.EditComponent.StepIncrease = Math.Abs(m_edtInterval.EditComponent.Value);
 
		}
		
		
		
		void OnDialogAction (int nId)
		{
			Intent intent;
			// Ids other than the two action constants fall through and do nothing.
			switch (nId)
			{
			    case ACTION_SURVEY_POSITION:
				    // A total station is used before GPS. With neither instrument present, nothing
				    // is started.
				    if (MainActivity.AppActivity.TpsInstrument != null)
					{
						intent = new Intent(Activity, typeof(TPSSurveyPos));
					    intent.PutExtra(dlgSurveyPos.SURVEYPOS_STAKEOUT, true);
					    // Asks the survey screen only to get a position, without progress, leveler
					    // or point-code change. The result comes back to the activity under the
					    // TPS request code.
					    intent.PutExtra(dlgSurveyPos.SURVEYPOS_STORE_CMD, dlgSurveyPos.SURVEYPOS_GETONLY);
					    intent.PutExtra(dlgSurveyPos.SURVEYPOS_SHOW_PROGRESS, false);
					    intent.PutExtra(dlgSurveyPos.SURVEYPOS_USE_LEVELER, false);
					    intent.PutExtra(dlgSurveyPos.SURVEYPOS_CHANGE_POINT_CODE, false);
					    intent.PutExtra("AskPosition", Activity.EBubbleEnabled);
					    Activity.StartActivityForResult(intent, dlgStakeoutAxis.XDLG_RILIEVO_TPS_REQUEST_CODE);
					}
				    else if (MainActivity.AppActivity.Gps != null)
					{
							intent = new Intent(Activity, typeof(GPSSurveyPos));
							intent.PutExtra(dlgSurveyPos.SURVEYPOS_CODE, "");
							intent.PutExtra("AskPosition", Activity.EBubbleEnabled);
							intent.PutExtra(dlgSurveyPos.SURVEYPOS_STAKEOUT, ResourceIds.GetInt(24884) != 0);
							intent.PutExtra("AzimutCode", "");
							
							Activity.StartActivityForResult(intent, dlgStakeoutAxis.XDLG_RILIEVO_GPS_REQUEST_CODE);
					}
					break;
				// Passes the axis index, the interval and the current station, so the list can be
				// built from them.
				case ACTION_STATIONS_LIST:
					intent = new Intent(Activity, typeof(dlgStationsList));
					intent.PutExtra (dlgStationsList.PARAM_AXIS_INDEX, Activity.AxisIndex);
					intent.PutExtra (dlgStationsList.PARAM_ROAD_STAKEOUT_INTERVAL, m_edtInterval.EditComponent.Value);
					intent.PutExtra (dlgStationsList.PARAM_ROAD_STAKEOUT_STATION, m_edtStation.EditComponent.Value);
					Activity.StartActivityForResult (intent, dlgStakeoutAxis.XDLG_ELENCO_STATIONS_REQUEST_CODE);
					break;
			}
		}
	}
}
