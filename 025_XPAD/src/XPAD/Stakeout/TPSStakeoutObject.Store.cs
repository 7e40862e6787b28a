/*
 * Stores a staked-out point from the current stakeout state of this activity. When the user
 * confirms, ForceStore either opens a result screen for review or calls SavePoint directly.
 * SavePoint builds a topo point, a TPS fieldbook measurement and a stakeout report record, saves
 * each to the session database and inserts each into the session survey's lists. BuildPointLabels
 * supplies a name and description when none is given. The stakeout button handlers pass the action
 * set for each gesture to doOnBarAction on the UI thread.
 */
#region USING directives

using System.Text;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Runtime;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.TPS;

using Surveying;

using XPAD.Roads;
using XPAD.Survey;

#endregion

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// On Yes, if ConfirmBeforeStore is set, this only opens the result screen and does not
		/// save. Otherwise it saves at once, passing an empty name so that SavePoint builds the
		/// labels itself. Any other button hides the marker.
		/// </summary>
		public void ForceStore(MIRITIA.Messages.DialogButton button)
		{
			if(button == MIRITIA.Messages.DialogButton.Yes)
			{
				if( session.SurveyConfig.ConfirmBeforeStore )
					LaunchResultActivity();
				else
					SavePoint("", "", "", false,  0, 0, 0, 0);
			}
			else
				IsMarkerShown = false;
		}
		
		
		// METODI -------------------------------------------------------
		
		void LaunchResultActivity()
		{
			// Copies the current stakeout values into extras under the keys the StakeoutResult
			// screen reads. Optional values go as a pair: the value plus its IsValue flag.
			Intent result = new Intent(this, typeof(StakeoutResult));
			result.PutExtra("ReportMode", (int)stakeoutMode);
			result.PutExtra("HRec", StartChainage);
			result.PutExtra("SlopeRec", RightSlope.IsValue);
			result.PutExtra("SlopeDist", RightSlope.Value);
			result.PutExtra("StationOnLine_Val", LeftSlope.IsValue);
			result.PutExtra("StationOnLine", LeftSlope.Value);
			result.PutExtra("OffsetOnLine", SlopeRatio);
			result.PutExtra("LandHeight_Val", OffsetPoint.Z.IsValue);
			result.PutExtra("LandHeight", OffsetPoint.Z.Value);
			result.PutExtra("ReferenceH", StartOffset);
			result.PutExtra("StationElev", targetX);
			result.PutExtra("VRec", targetY);
			// Each flag is read from ResourceIds, and any nonzero value becomes true.
			result.PutExtra("FromXYZ", ResourceIds.GetInt(308257) != 0);
			result.PutExtra("IsGPSData", ResourceIds.GetInt(308261) != 0);
			result.PutExtra("StationX", OffsetPoint.X);
			result.PutExtra("StationY", OffsetPoint.Y);
			result.PutExtra("StationZ", OffsetPoint.Z.Value);
			result.PutExtra("StationZ_Value", OffsetPoint.Z.IsValue);
			result.PutExtra("StakedSlope", StationStart);
			result.PutExtra(StringTable.GetString2(36419), arrowSpreadY);
			result.PutExtra("StakedSlopePercentage", slopeValue.Value );
			result.PutExtra("StakedSlopePercentage_Value", slopeValue.IsValue);
			result.PutExtra("StakedOffset", PitchAngle);
			result.PutExtra("StakedStation", RollAngle);
			result.PutExtra("StakedStation_Value", SlopeOffset.IsValue);
			result.PutExtra("StakedStation_StationValue", SlopeOffset.Value);
			
			// The result comes back to this activity tagged with request code 300.
			StartActivityForResult(result, 300);
		}

		/// <summary>
		/// Opens the StorePoint screen filled with a generated name and description, an empty code
		/// and auto-numbering off. Its result comes back with request code 301.
		/// </summary>
		void LaunchStorePoint()
		{
			string pointName;
			string pointDescription;
			
			BuildPointLabels(out pointName, out pointDescription);
			
			Intent storeIntent = new Intent(this, typeof(XPAD.Survey.StorePoint));
			storeIntent.PutExtra("FromLine", ResourceIds.GetInt(308273) != 0);
			storeIntent.PutExtra("GPS3D", ResourceIds.GetInt(308277) != 0);
			storeIntent.PutExtra("PointName", pointName);
			storeIntent.PutExtra("PointCode", "");
			storeIntent.PutExtra("PointDescription", pointDescription);
			storeIntent.PutExtra("AUTONUM", false);
			StartActivityForResult(storeIntent, 301);		
		}


		/// <summary>
		/// The name always comes from session.NextPointNameFromList2. A description is built only
		/// in Polar and DxDy modes, by joining the label texts with ": " before the height label.
		/// For example, "1.20", " N30", "0.05" and " OK" give "1.20 N30: 0.05 OK". All other modes
		/// get an empty string.
		/// </summary>
		void BuildPointLabels(out string storePointName, out string storePointDesc  )
		{
			storePointName = session.NextPointNameFromList2();
			
			if( (stakeoutMode == ObjectStakeoutMode.Polar) || (stakeoutMode == ObjectStakeoutMode.DxDy) )
			{
				StringBuilder description = new StringBuilder();
				description.Append(DistanceLabel.Text);
				description.Append(BearingLabel.Text);
				description.Append(": ");
				description.Append(HeightLabel.Text);
				description.Append(StatusLabel.Text);
				
				storePointDesc = description.ToString();
			}
			else
				storePointDesc = "";
		}

		void SavePoint(	string pointName, string pointCode, string pointDescr, 
		                    bool pointSymbolDefined, int layerMeas,  
		                    short pointSymbol, short pointSymbolColor, float pointSymbolSize )
		{
			// An empty name makes both the name and the description come from BuildPointLabels, so
			// any description the caller passed is replaced. A null name throws on .Length.
			if( pointName.Length == 0 )
				BuildPointLabels(out pointName, out pointDescr);

			TTopoPoint newTopoPoint = new TTopoPoint();
			uint axisID = (uint)ResourceIds.GetInt(308297);
			
			newTopoPoint.PointName = pointName;
			newTopoPoint.PointCode = pointCode;
			newTopoPoint.PointDesc = pointDescr;
			// XYZData follows IsSlopeMode. OffsetPoint is copied in only in slope mode; otherwise
			// the point keeps the position a new TTopoPoint starts with.
			newTopoPoint.XYZData = IsSlopeMode;
			
			if( IsSlopeMode == true )
			    newTopoPoint.PointPosition = OffsetPoint;
			    
			newTopoPoint.GPSData = ResourceIds.GetInt(308301) != 0;

			newTopoPoint.PointType = TPointType.Normal;
			
			// Layer, color and symbol fields are set only when pointSymbolDefined is true.
			// ForceStore passes false, so its zero values are never applied.
			if( pointSymbolDefined == true )
			{
				newTopoPoint.LayerIndex = layerMeas;
				newTopoPoint.ColorIndex = pointSymbolColor;
				newTopoPoint.PointSymbol = pointSymbol;
				newTopoPoint.SymbolSize = pointSymbolSize;
			}

			// The point is written to the database first, then inserted into the in-memory list at
			// the index read from ResourceIds.
			newTopoPoint.SaveWithSound(session.Database);
			session.Survey.TopoPoints.Insert(ResourceIds.GetInt(308313), newTopoPoint);
			// -------------------
			// Fieldbook:
			// -------------------
			FieldbookMeasureTPS topoMeasure = new FieldbookMeasureTPS();
			
			// The fieldbook measurement records the station setup and instrument settings from the
			// session config. It uses Azimuth, CurrentElevation and Chainage as the horizontal
			// angle, vertical angle and slope distance.
			topoMeasure.LayerIndex = session.CadConfig.LayerMeasures;
			topoMeasure.AzimutCorr = session.TpsConfig.CorrectionAngle;
			topoMeasure.Refraction = instrument.TPSProfile.TPSSettings.RefractionSfericity;
			
			topoMeasure.HorizAngle = Azimuth;
			topoMeasure.VertAngle = CurrentElevation;
			topoMeasure.SlopeDist = Chainage;
			
			topoMeasure.InstrumentHeight = session.TpsConfig.InstrumHeight;
			topoMeasure.StationID = session.TpsConfig.StationID;
			topoMeasure.StationName = session.TpsConfig.StationName;
			topoMeasure.StationPos = session.TpsConfig.StationPos;
			
			// These fields are copied from the point just saved, so the fieldbook entry has the
			// same name, code, description and position.
			topoMeasure.PointName = newTopoPoint.PointName;
			topoMeasure.PointCode = newTopoPoint.PointCode;
			topoMeasure.PointDesc = newTopoPoint.PointDesc;
			topoMeasure.PointPos = newTopoPoint.PointPosition;
			topoMeasure.PointID = newTopoPoint.DataFlags;
			// The target height is narrowed to float to fit PrismHeight.
			topoMeasure.PrismHeight = (float)GetTargetHeight();
			
			topoMeasure.ReflectorType = instrument.TPSProfile.TPSSettings.ReflectorType;
			topoMeasure.MeasureMode =	TPSMeasureMode.TPSReducedSD;
			topoMeasure.TPSModelID = (short)(instrument.TPSProfile.IDInstrument);
			
			topoMeasure.TargetModelID = (short)(int)TPSUtilities.GetPrismType( instrument.TPSProfile);
			topoMeasure.PrismConstant = TPSUtilities.TargetConstant( instrument);
			topoMeasure.PrismAimMode = TPSUtilities.PrismAimMode(instrument);
			
			// PPM comes from TraverseCalculator.ComputeGradeTerm. It uses a ResourceIds flag, the
			// refraction setting, the survey's average elevation and its scale factor.
			topoMeasure.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(308321) != 0, instrument.TPSProfile.TPSSettings.RefractionSfericity, session.SurveyConfig.AverageElevation, session.SurveyConfig.ScaleFactor );
			topoMeasure.Save(session.Database);
			session.Survey.Fieldbook.Insert(ResourceIds.GetInt(308325), topoMeasure);

			// The report parameters keep the name of the last stored point.
			session.LineStore.ReportStakeoutParams.mPointName = newTopoPoint.PointName;

			StakeoutData stakeOutData = new StakeoutData();
			
			// Each mode fills the report record differently. In Polar mode and in the final
			// fallback, the report type follows stakeoutType; if no type matches, ReportDataType
			// keeps its initial value.
			if( stakeoutMode == ObjectStakeoutMode.Polar )
			{
				if( stakeoutType == ObjectStakeoutType.Axis )
					stakeOutData.ReportDataType = StakeoutDataType.PointStake;
				else if( stakeoutType == ObjectStakeoutType.Contur )
					stakeOutData.ReportDataType = StakeoutDataType.ProfileStake;
				else if( stakeoutType == ObjectStakeoutType.Road )
					stakeOutData.ReportDataType = StakeoutDataType.RoadStake;
				
				stakeOutData.StakedPoint = newTopoPoint.PointName;
				stakeOutData.StakedPosition = newTopoPoint.PointPosition;
				stakeOutData.StakedOffset = SlopeRatio;
				stakeOutData.StakedStation = LeftSlope.Value;
				
				stakeOutData.TargetPosition = StakeoutPoint;
				stakeOutData.TargetStation =  StartOffset;
				stakeOutData.TargetOffset = targetX;
			}
			else if( stakeoutMode == ObjectStakeoutMode.DxDy )
			{
				stakeOutData.ReportDataType = StakeoutDataType.PointStake;
				
				stakeOutData.StakedPoint = newTopoPoint.PointName;
				stakeOutData.StakedPosition = newTopoPoint.PointPosition;
				stakeOutData.StakedOffset = SlopeRatio;
				stakeOutData.StakedStation = LeftSlope.Value;
				stakeOutData.StakedSlope = slopeValue.Value;
				
				stakeOutData.TargetPosition = StakeoutPoint;
				stakeOutData.TargetStation=  StartOffset;
				stakeOutData.TargetOffset = targetX;
				
				// A positive slopeValue selects StationStart as the target slope, while zero or a
				// negative value selects arrowSpreadY. For example, 2.5 gives StationStart and -1
				// gives arrowSpreadY.
				if( slopeValue.Value > 0)
					stakeOutData.TargetSlope = StationStart;
				else
					stakeOutData.TargetSlope = arrowSpreadY;
			}
			else if( stakeoutMode == ObjectStakeoutMode.ByElevationOnTracking )
			{
				stakeOutData.ReportDataType = StakeoutDataType.ElevationOnTrackingStake;
				
				stakeOutData.StakedPoint = newTopoPoint.PointName;
				stakeOutData.StakedPosition = newTopoPoint.PointPosition;
				stakeOutData.StakedOffset = SlopeRatio;
				stakeOutData.StakedStation = LeftSlope.Value;
				
				stakeOutData.TargetPosition = StakeoutPoint;
				stakeOutData.TargetStation =  StartOffset;
				stakeOutData.TargetOffset = targetX;
				
				// The elevation-on-tracking modes save the report against RoadAxis.RecordId
				// instead of the axis id read from ResourceIds.
				axisID = RoadAxis.RecordId;
			}
			else if( stakeoutMode == ObjectStakeoutMode.ByElevationOnSideTracking )
			{
				stakeOutData.ReportDataType = StakeoutDataType.ElevationOnSideTrackingStake;
				
				stakeOutData.StakedPoint = newTopoPoint.PointName;
				stakeOutData.StakedPosition = newTopoPoint.PointPosition;
				stakeOutData.StakedOffset = SlopeRatio;
				stakeOutData.StakedStation = LeftSlope.Value;
				stakeOutData.StakedSlope = slopeValue.Value;
				
				stakeOutData.TargetPosition = StakeoutPoint;
				stakeOutData.TargetStation =  StartOffset;
				stakeOutData.TargetOffset = targetX;
				
				// The same slopeValue sign test as in DxDy mode selects the target slope here.
				if( slopeValue.Value > 0)
					stakeOutData.TargetSlope = StationStart;
				else
					stakeOutData.TargetSlope = arrowSpreadY;
				
				axisID = RoadAxis.RecordId;
			}
			else
			{
				// This fallback sets only the target position, with no target station or offset.
				if( stakeoutType == ObjectStakeoutType.Axis )
					stakeOutData.ReportDataType = StakeoutDataType.PointStake;
				else if( stakeoutType == ObjectStakeoutType.Contur )
					stakeOutData.ReportDataType = StakeoutDataType.ProfileStake;
				else if( stakeoutType == ObjectStakeoutType.Road )
					stakeOutData.ReportDataType = StakeoutDataType.RoadStake;

				stakeOutData.StakedPoint = newTopoPoint.PointName;
				stakeOutData.StakedPosition = newTopoPoint.PointPosition;
				stakeOutData.StakedOffset = SlopeRatio;
				stakeOutData.StakedStation = LeftSlope.Value;
				
				stakeOutData.TargetPosition = StakeoutPoint;
			}
			
			// The report record is saved with whichever axisID the mode branch left, then added to
			// the in-memory report list.
			stakeOutData.Save(session.Database, axisID);
			session.Survey.StakeoutReport.Insert(ResourceIds.GetInt(308421), stakeOutData);
			
			// After each store, the panel is reset and the marker is hidden.
			SetPanelState(ResourceIds.GetInt(308425));
			IsMarkerShown = false;
			
			// The DirectionDistance and XYZDimsCoordinates modes close the activity with Ok after
			// a single store. Other modes stay open so more points can be staked.
			if( stakeoutMode == ObjectStakeoutMode.DirectionDistance || stakeoutMode == ObjectStakeoutMode.XYZDimsCoordinates )
				{
					SetResult(Android.App.Result.Ok);
				    Finish();
				}
		}

		/// <summary>
		/// The toast is posted through RunOnUiThread, so ShowMessage can be called from any thread.
		/// </summary>
		void ShowMessage(string message)
		{
			RunOnUiThread(delegate
			    { 
					Toast msg = Toast.MakeText(BaseContext, message, ToastLength.Short);
				    msg.Show();
			    });
		}

		/// <summary>
		/// Each gesture handler passes the action code that the pressed button holds for that
		/// gesture.
		/// </summary>
		private void OnStakeoutClick(MIRITIA.XDoButton.XDoButton sender)
		{
			DispatchStakeoutAction( sender.TPS_StakeoutActions.Click );
		}
		
		private void OnStakeoutDoubleClick(MIRITIA.XDoButton.XDoButton sender)
		{
			DispatchStakeoutAction( sender.TPS_StakeoutActions.DoubleClick );
		}
		
		private void OnStakeoutHold(MIRITIA.XDoButton.XDoButton sender)
		{
			DispatchStakeoutAction( sender.TPS_StakeoutActions.Hold );
		}
		
		/// <summary>
		/// Runs the command on the UI thread, because doOnBarAction may touch views and a button
		/// event may not arrive on that thread.
		/// </summary>
		private void DispatchStakeoutAction(int command)
		{
			RunOnUiThread(delegate
			    { 
					doOnBarAction(command);
				});
			
		}
	}
}
